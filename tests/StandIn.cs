using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace DRAVALIN.Device.Tests
{
    /// <summary>
    /// Configuration files that name the stand-in card by full path, as a configuration under Mono
    /// must, and the waits a form test needs.
    /// </summary>
    static class StandIn
    {
        public static readonly string PlugIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimMotion.dll");

        const string AXIS = "<Axis Index='{0}' Name='{1}' RealName='{1}' StartVel='1' MaxVel='{2}' Accel='0.1' Decel='0.1' HomeStartVel='1' HomeVel='10'"
            + " JogStartVel='1' JogMaxVel='20' ScanVel='30' PositiveLimit='{3}' NegativeLimit='-5' Resolution='0.001' FASpeed='500'/>";

        /// <summary>
        /// A two-axis card: X with MaxVel 50 mm/s and travel to 300 mm, Y with 40 mm/s and 200 mm.
        /// </summary>
        public static string Card(int aID, string aPlugIn)
        {
            return string.Format("<Device ID='{0}' PlugInName='{1}'><CommonAtt Name='Stage' Description='Stand-in card'/><SpecificAtt AxisNum='2' FilePath=''>", aID, aPlugIn)
                + string.Format(AXIS, 0, "X", 50, 300) + string.Format(AXIS, 1, "Y", 40, 200) + "</SpecificAtt></Device>";
        }

        /// <summary>
        /// Writes a PlugInDevice file holding the given Device elements into a new folder.
        /// </summary>
        public static string Write(params string[] aDevices)
        {
            string folder = Path.Combine(Path.GetTempPath(), "DeviceTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Devices.xml");
            File.WriteAllText(file, "<PlugInDevice>" + string.Concat(aDevices) + "</PlugInDevice>");
            return file;
        }

        /// <summary>
        /// A manager that has loaded and initiated one stand-in card.
        /// </summary>
        public static UTDeviceManager Load(out string aFile)
        {
            aFile = Write(Card(1, PlugIn));
            UTDeviceManager manager = new UTDeviceManager();
            manager.LoadFormFile(aFile);
            manager.Initialize();
            return manager;
        }

        /// <summary>
        /// Runs the message loop until aDone holds, for at most five seconds.
        /// </summary>
        public static bool Pump(Func<bool> aDone)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!aDone() && DateTime.Now < end) {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return aDone();
        }

        public static T Find<T>(Control aForm, string aName) where T : Control
        {
            return (T)aForm.Controls.Find(aName, true)[0];
        }
    }
}
