/*
 * Exercises the device manager over configuration files written by StandIn. The tests cover
 * loading a card with its millimetre settings read as pulses, skipping a device whose plug-in
 * can't load, initiating every device, saving back in millimetres with a child device nested under
 * its parent, and logging a failed save in the finalizer. Each test disposes its managers in
 * finally, and the last test shows that Dispose also writes back the loaded file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using DRAVALIN.CommonUtility;
using Xunit;

namespace DRAVALIN.Device.Tests
{
    public class ManagerTests
    {
        [Fact]
        public void LoadsTheStandInCardWithSpeedsInPulses()
        {
            UTDeviceManager manager = new UTDeviceManager();
            string file = StandIn.Write(StandIn.Card(1, StandIn.PlugIn));
            try {
                Assert.True(manager.LoadFormFile(file));
                Assert.Equal(1, manager.DeviceCount);
                MotionDevice motion = Assert.IsAssignableFrom<MotionDevice>(manager.GetDevice(0));
                Assert.Equal("Stage", motion.Name);
                Assert.Same(manager, motion.Manager);
                Assert.Equal(2, motion.AxisNum);
                // The file gives MaxVel 50 and PositiveLimit 300 in millimetres; at the card's
                // 0.001 mm resolution they read as 50000 and 300000 pulses, while Accel and
                // FASpeed keep their file values.
                Assert.Equal(50000, motion.Velocity[0].MaxVel, 6);
                Assert.Equal(300000, motion.Velocity[0].PositiveLimit, 6);
                Assert.Equal(0.1, motion.Velocity[0].Accel);
                Assert.Equal(500, motion.Velocity[0].FASpeed);
                // An index past the last device gives null rather than throwing.
                Assert.Null(manager.GetDevice(1));

                // Loading again replaces the devices and disposes the old ones.
                Assert.True(manager.LoadFormFile(file));
                Assert.Equal(1, manager.DeviceCount);
                Assert.NotSame(motion, manager.GetDevice(0));
                // The old object's Velocity turning null is how the test sees that it was
                // disposed.
                Assert.Null(motion.Velocity);
            }
            finally {
                manager.Dispose();
            }
        }

        [Fact]
        public void SkipsAndLogsADeviceWhosePlugInIsMissing()
        {
            int before = TestXml.LogLines("Error").Length;
            // Only the file name in the full path changes, so the first card names a library that
            // isn't beside the test binaries.
            string missing = StandIn.PlugIn.Replace("SimMotion.dll", "NoSuchCard.dll");
            UTDeviceManager manager = new UTDeviceManager();
            UTDeviceManager empty = new UTDeviceManager();
            try {
                Assert.True(manager.LoadFormFile(StandIn.Write(StandIn.Card(1, missing), StandIn.Card(2, StandIn.PlugIn))));
                Assert.Equal(1, manager.DeviceCount);
                // The loadable card, ID 2, becomes device 0, so the skipped one leaves no gap in
                // the indices.
                Assert.Equal(2, manager.GetDevice(0).ID);
                Assert.Contains(TestXml.LogLines("Error").Skip(before), line => line.Contains("Can't load plug-in file : " + missing));

                // A file with no Device elements loads nothing, and LoadFormFile reports false.
                Assert.False(empty.LoadFormFile(StandIn.Write()));
                Assert.Equal(0, empty.DeviceCount);
            }
            finally {
                manager.Dispose();
                empty.Dispose();
            }
        }

        [Fact]
        public void FinalizerLogsASaveThatFailsInsteadOfThrowing()
        {
            string file;
            UTDeviceManager manager = StandIn.Load(out file);
            int before = TestXml.LogLines("Error").Length;
            File.Delete(file);
            // A folder now stands at the file's path, so the save the finalizer attempts fails.
            Directory.CreateDirectory(file);

            // Finalize is protected, so it is reached through reflection; SuppressFinalize then
            // keeps the garbage collector from running it a second time.
            typeof(UTDeviceManager).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
            GC.SuppressFinalize(manager);
            // The manager is never disposed in this test, so its device is disposed directly.
            manager.GetDevice(0).Dispose();
            Assert.Contains(TestXml.LogLines("Error").Skip(before), line => line.Contains(file));
        }

        [Fact]
        public void InitializeInitiatesEveryDevice()
        {
            UTDeviceManager manager = new UTDeviceManager();
            try {
                manager.LoadFormFile(StandIn.Write(StandIn.Card(1, StandIn.PlugIn), StandIn.Card(2, StandIn.PlugIn)));
                // A loaded device stays inactive until Initialize runs.
                Assert.False(manager.GetDevice(0).Active);
                Assert.True(manager.Initialize());
                Assert.True(manager.GetDevice(0).Active);
                Assert.True(manager.GetDevice(1).Active);
            }
            finally {
                manager.Dispose();
            }
        }

        [Fact]
        public void SavesMillimetresBackWithChildrenAfterTheirParent()
        {
            string file;
            UTDeviceManager manager = StandIn.Load(out file);
            UTDeviceManager reloaded = new UTDeviceManager();
            try {
                MotionDevice motion = (MotionDevice)manager.GetDevice(0);
                // 60000 pulses at 0.001 mm per pulse is 60 mm, which is the MaxVel the saved files
                // show.
                motion.AxisVelMax(0, 60000);

                XmlElement parentNode = (XmlElement)motion.Element;
                // ImportNode puts the child element into the parent's document, so the child is
                // saved as part of the same file.
                XmlElement childNode = (XmlElement)parentNode.AppendChild(TestXml.Import(parentNode.OwnerDocument, "<Device><CommonAtt/><SpecificAtt/></Device>"));
                UTBaseDevice child = new TestCamera { Element = childNode };
                // The saved copy shows ID as an attribute of the child's Device element and Width
                // on its SpecificAtt.
                child.SetParameter("ID", 9);
                child.SetParameter("Width", 640);
                motion.AddChildDevice(ref child);

                string copy = file.Replace("Devices.xml", "Copy.xml");
                Assert.True(manager.SaveToFile(copy));
                XmlDocument saved = new XmlDocument();
                saved.Load(copy);
                XmlElement axis = (XmlElement)saved.SelectSingleNode("/PlugInDevice/Device/SpecificAtt/Axis[@Index='0']");
                Assert.Equal("60", axis.GetAttribute("MaxVel"));
                Assert.Equal("300", axis.GetAttribute("PositiveLimit"));
                Assert.Equal("500", axis.GetAttribute("FASpeed"));
                // The child is written inside its parent's Device element, after the parent's own
                // attributes.
                XmlElement childSaved = (XmlElement)saved.SelectSingleNode("/PlugInDevice/Device/Device");
                Assert.Equal("9", childSaved.GetAttribute("ID"));
                Assert.Equal("640", ((XmlElement)childSaved.SelectSingleNode("SpecificAtt")).GetAttribute("Width"));

                Assert.True(reloaded.LoadFormFile(copy));
                MotionDevice again = (MotionDevice)reloaded.GetDevice(0);
                // Reloading the copy yields the same pulse values, so saving in millimetres and
                // loading into pulses round-trip.
                Assert.Equal(motion.Velocity, again.Velocity);
            }
            finally {
                manager.Dispose();
                reloaded.Dispose();
            }
            // Dispose saves the loaded file too.
            XmlDocument original = new XmlDocument();
            // The original file was written with MaxVel 50; reading 60 here shows that Dispose
            // saved it.
            original.Load(file);
            Assert.Equal("60", ((XmlElement)original.SelectSingleNode("//Axis[@Index='0']")).GetAttribute("MaxVel"));
        }
    }
}
