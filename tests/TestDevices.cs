/*
 * Minimal concrete subclasses of the library's device bases, whose overrides do nothing or report
 * success, plus XML and log-file helpers for the tests. ManagerTests nests TestCamera as a child
 * device. Parse and Import build elements that can be appended to a given document.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace DRAVALIN.Device.Tests
{
    /// <summary>
    /// The caller's part: the smallest concrete I/O card, camera, code reader and light controller
    /// that the library's bases need.
    /// </summary>
    public class TestIOCard : UTIODevice
    {
    }

    public class TestCamera : UTFrameGrabber
    {
        /// <summary>
        /// Each camera override does nothing or returns true, so a device can be built and saved
        /// without capture hardware.
        /// </summary>
        public override void SetDisplayHandle(IntPtr pDisplayHandle) { }
        public override bool StartCapture() { return true; }
        public override bool StopCapture() { return true; }
        public override bool Capture() { return true; }
        public override bool GetBuffer(IntPtr hBuffer, ref ulong aBufferSize) { return true; }
        public override bool SnapToFile(string aFileName) { return true; }
        public override bool SnapToFile(string aFileName, ImageFormat aType) { return true; }
        public override bool SnapToFile(string aFileName, ImageFormat aType, int iXSize, int iYSize) { return true; }
    }

    public class TestReader : UTReaderDevice
    {
        /// <summary>
        /// Connect reports success, and the other reader overrides do nothing.
        /// </summary>
        public override bool Connect() { return true; }
        public override void DisConnect() { }
        public override void Clear() { }
        public override void Decode() { }
    }

    public class TestLight : UTLightDevice
    {
        /// <summary>
        /// Connect reports success, and the other light overrides do nothing.
        /// </summary>
        public override bool Connect() { return true; }
        public override void DisConnect() { }
        public override void Clear() { }
        public override void PowerOn(bool bOn) { }
        public override void SetLight(int iID, int iChannel, int iValue) { }
        public override void SetLut(int iIndex, int iID, int iChannel, int iValue) { }
        public override void GetLut(int iIndex) { }
    }

    static class TestXml
    {
        public static XmlElement Parse(string aText)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(aText);
            // The element's owner is a new document of its own.
            return doc.DocumentElement;
        }

        public static XmlNode Import(XmlDocument aDocument, string aText)
        {
            // A node from another document can't be appended directly; a deep import copies the
            // element and its descendants into aDocument.
            return aDocument.ImportNode(Parse(aText), true);
        }

        /// <summary>
        /// Lines of a log file in the test's base folder; none when it does not exist.
        /// </summary>
        public static string[] LogLines(string aLogName)
        {
            // Log files are read from the base directory, named by the log name plus ".log".
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, aLogName + ".log");
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }
    }
}
