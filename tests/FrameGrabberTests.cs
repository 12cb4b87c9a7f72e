/*
 * Tests the frame-grabber layer through TestCamera. It covers the required geometry attributes and
 * the raw frame, which is sized only by Initiate. It also covers the video lists the camera
 * reports, the lines failed loads write to Log.log, parameter lookup that falls back to the base
 * device, and DisplayMode surviving a save and reload in both XML forms.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using DRAVALIN.CommonUtility;
using Xunit;

namespace DRAVALIN.Device.Tests
{
    public class FrameGrabberTests
    {
        /// <summary>
        /// RowPitch (648) differs from Width (640), so the raw-size assertion can tell which one is
        /// used.
        /// </summary>
        const string CAMERA = "<Device ID='2' PlugInName='cam.dll'><CommonAtt Name='Top' Description='Top camera'/>"
            + "<SpecificAtt Width='640' Height='480' BitsPerPixel='8' RowPitch='648' FilePath='cam.cfg' DisplayMode='1'/></Device>";

        [Fact]
        public void LoadsGeometryAndSizesTheRawFrameOnInitiate()
        {
            TestCamera camera = new TestCamera();
            Assert.True(camera.LoadFromElement(TestXml.Parse(CAMERA)));
            Assert.Equal(640, camera.Width);
            Assert.Equal(480, camera.Height);
            Assert.Equal(8, camera.BitsPerPixel);
            Assert.Equal("cam.cfg", camera.FilePath);
            Assert.Equal((DISPLAYMODE)1, camera.Mode);
            Assert.Equal(0UL, camera.RawDataSize);

            Assert.True(camera.Initiate());
            Assert.True(camera.Active);
            // After Initiate the size is RowPitch × Height = 648 × 480 = 311040, so the pitch is
            // used, not the width.
            Assert.Equal(648UL * 480UL, camera.RawDataSize);

            // Each list has one entry, built from Description, from Width and Height, and from
            // BitsPerPixel.
            Assert.Equal(new List<string> { "Top camera" }, camera.VideoDevices);
            Assert.Equal(new List<string> { "640 x 480" }, camera.VideoSizes);
            Assert.Equal(new List<string> { "8" }, camera.VideoSubtypes);
        }

        [Fact]
        public void MissingRequiredAttributeGivesFalseAndLogs()
        {
            // Log.log keeps growing across runs, so the test counts lines before and expects
            // exactly one new LOG_ERROR line per failed load. The type sits between tabs in each
            // line.
            int before = TestXml.LogLines("Log").Length;
            Assert.False(new TestCamera().LoadFromElement(TestXml.Parse(CAMERA.Replace("Height='480' ", ""))));
            // Compared with CAMERA, this SpecificAtt lacks only DisplayMode, so the XElement form
            // treats DisplayMode as required.
            Assert.False(new TestCamera().LoadFromElement(XElement.Parse("<Device ID='2' PlugInName='cam.dll'><CommonAtt><Name/><Description/></CommonAtt>"
                + "<SpecificAtt Width='640' Height='480' BitsPerPixel='8' RowPitch='648' FilePath=''/></Device>")));
            string[] lines = TestXml.LogLines("Log");
            Assert.Equal(before + 2, lines.Length);
            Assert.Contains("\tLOG_ERROR\t", lines[before]);
            Assert.Contains("\tLOG_ERROR\t", lines[before + 1]);
        }

        [Fact]
        public void ParametersByNameFallBackToTheBase()
        {
            TestCamera camera = new TestCamera();
            Assert.True(camera.SetParameter("Width", "1024"));
            Assert.True(camera.SetParameter("Name", "Side"));
            object value = null;
            Assert.True(camera.GetParameter("Width", ref value));
            // The string "1024" comes back as an int, so Width is parsed on set.
            Assert.Equal(1024, value);
            // Name is not a camera parameter, so both the set and the get reach the base device.
            Assert.True(camera.GetParameter("Name", ref value));
            Assert.Equal("Side", value);
            Assert.False(camera.GetParameter("Gain", ref value));
        }

        [Fact]
        public void DisplayModeSurvivesSaveAndLoadInBothForms()
        {
            TestCamera camera = new TestCamera();
            Assert.True(camera.LoadFromElement(TestXml.Parse(CAMERA)));
            // The save target is a fresh parse of CAMERA, which holds DisplayMode 1, so reading 2
            // back proves the save overwrote it.
            camera.Mode = (DISPLAYMODE)2;
            XmlElement element = TestXml.Parse(CAMERA);
            Assert.True(camera.SaveToElement(element));
            TestCamera reloaded = new TestCamera();
            Assert.True(reloaded.LoadFromElement(element));
            Assert.Equal((DISPLAYMODE)2, reloaded.Mode);

            // An int passed to SetParameter also changes Mode. The reload from an element that
            // began empty succeeds, which shows the save wrote the attributes the XElement load
            // requires.
            camera.SetParameter("DisplayMode", 3);
            XElement xelement = new XElement("Device", new XElement("CommonAtt"), new XElement("SpecificAtt"));
            Assert.True(camera.SaveToElement(xelement));
            Assert.True(reloaded.LoadFromElement(xelement));
            Assert.Equal((DISPLAYMODE)3, reloaded.Mode);
            Assert.Equal(640, reloaded.Width);
        }
    }
}
