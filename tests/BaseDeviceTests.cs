/*
 * Tests the behaviour all devices share, through small test devices. It covers loading and saving
 * in two XML forms: XmlElement, with Name and Description as CommonAtt attributes, and XElement,
 * with them as child elements. It also covers parameter access by name, ownership and disposal of
 * child devices, and the optional CardNumber. Each test builds its own devices, so no device state
 * passes between tests.
 */
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace DRAVALIN.Device.Tests
{
    public class BaseDeviceTests
    {
        [Fact]
        public void XmlElementFormKeepsNameAndDescriptionAsAttributes()
        {
            TestIOCard card = new TestIOCard();
            Assert.True(card.LoadFromElement(TestXml.Parse(
                "<Device ID='7' PlugInName='io.dll'><CommonAtt Name='IO' Description='Inputs'/><SpecificAtt Type='1'/></Device>")));
            Assert.Equal(7, card.ID);
            Assert.Equal("io.dll", card.PlugInName);
            Assert.Equal("IO", card.Name);
            Assert.Equal("Inputs", card.Description);

            // Only Name changes, so the save must write the new Name while Description keeps the
            // loaded "Inputs".
            card.SetParameter("Name", "Outputs");
            // The target must already hold a CommonAtt element; when it is absent, SaveToElement
            // gives false (see the failure test below).
            XmlElement target = TestXml.Parse("<Device><CommonAtt/><SpecificAtt/></Device>");
            Assert.True(card.SaveToElement(target));
            Assert.Equal("7", target.GetAttribute("ID"));
            Assert.Equal("io.dll", target.GetAttribute("PlugInName"));
            XmlElement common = (XmlElement)target.SelectSingleNode("CommonAtt");
            Assert.Equal("Outputs", common.GetAttribute("Name"));
            Assert.Equal("Inputs", common.GetAttribute("Description"));
        }

        [Fact]
        public void XElementFormKeepsNameAndDescriptionAsChildElements()
        {
            TestIOCard card = new TestIOCard();
            Assert.True(card.LoadFromElement(XElement.Parse(
                "<Device ID='7' PlugInName='io.dll'><CommonAtt><Name>IO</Name><Description>Inputs</Description></CommonAtt><SpecificAtt Type='1' FilePath=''/></Device>")));
            Assert.Equal("IO", card.Name);

            XElement target = new XElement("Device", new XElement("CommonAtt"), new XElement("SpecificAtt"));
            Assert.True(card.SaveToElement(target));
            Assert.Equal("7", target.Attribute("ID").Value);
            Assert.Equal("IO", target.Element("CommonAtt").Element("Name").Value);
            Assert.Equal("Inputs", target.Element("CommonAtt").Element("Description").Value);

            TestIOCard reloaded = new TestIOCard();
            // Type and FilePath are set by hand before reloading, so this round trip tests only
            // what the save wrote for Name and Description.
            target.Element("SpecificAtt").SetAttributeValue("Type", 1);
            target.Element("SpecificAtt").SetAttributeValue("FilePath", "");
            Assert.True(reloaded.LoadFromElement(target));
            Assert.Equal(card.Name, reloaded.Name);
            Assert.Equal(card.Description, reloaded.Description);
        }

        [Fact]
        public void MissingCommonAttGivesFalseInBothForms()
        {
            // Each malformed input gives false rather than an exception. In the XmlElement form an
            // empty CommonAtt is accepted (see the CardNumber test), but the XElement form needs
            // its Name child.
            Assert.False(new TestIOCard().LoadFromElement(TestXml.Parse("<Device ID='1' PlugInName='io.dll'><SpecificAtt Type='1'/></Device>")));
            Assert.False(new TestIOCard().LoadFromElement(XElement.Parse("<Device ID='1' PlugInName='io.dll'><SpecificAtt Type='1' FilePath=''/></Device>")));
            // A CommonAtt without its Name child fails the LINQ form too.
            Assert.False(new TestIOCard().LoadFromElement(XElement.Parse("<Device ID='1' PlugInName='io.dll'><CommonAtt/><SpecificAtt Type='1' FilePath=''/></Device>")));
            // Saving also needs CommonAtt in the target.
            Assert.False(new TestIOCard().SaveToElement(TestXml.Parse("<Device><SpecificAtt/></Device>")));
            // A root with no PlugInName and no children fails as well.
            Assert.False(new TestIOCard().LoadFromElement(TestXml.Parse("<Other ID='1'/>")));
        }

        [Fact]
        public void ParametersByName()
        {
            TestIOCard card = new TestIOCard();
            Assert.True(card.SetParameter("ID", "12"));
            Assert.True(card.SetParameter("PlugInName", "io.dll"));
            Assert.True(card.SetParameter("Description", "Inputs"));
            object value = null;
            Assert.True(card.GetParameter("ID", ref value));
            // The ID was set as the string "12" but is read back as a boxed int 12, so it is
            // parsed on set; the string "12" would not equal 12.
            Assert.Equal(12, value);
            Assert.True(card.GetParameter("PlugInName", ref value));
            Assert.Equal("io.dll", value);

            // The name lookup is case-sensitive: "name" fails, and a failed GetParameter leaves
            // the ref value as it was.
            value = "kept";
            Assert.False(card.GetParameter("name", ref value));
            Assert.Equal("kept", value);
            Assert.False(card.SetParameter("Unknown", 1));
        }

        [Fact]
        public void ChildDevices()
        {
            TestCamera parent = new TestCamera();
            UTBaseDevice child = new TestCamera();
            UTBaseDevice none = null;
            parent.AddChildDevice(ref child);
            // A null device is ignored, so the count stays at 1.
            parent.AddChildDevice(ref none);
            Assert.Equal(1, parent.GetChildDeviceCount());
            Assert.Same(child, parent.GetChildDevice(0));
            // An index past either end gives null instead of throwing.
            Assert.Null(parent.GetChildDevice(1));
            Assert.Null(parent.GetChildDevice(-1));

            // Disposing the parent deactivates the initiated child and empties the child list.
            // Afterwards AddChildDevice adds nothing, so a disposed parent takes no new children.
            child.Initiate();
            parent.Dispose();
            Assert.False(child.Active);
            Assert.Equal(0, parent.GetChildDeviceCount());
            parent.AddChildDevice(ref child);
            Assert.Equal(0, parent.GetChildDeviceCount());
        }

        [Fact]
        public void EveryKindOfDeviceDisposesItsChildren()
        {
            // The loop covers three test device types and the motion card. For the motion card,
            // disposing must also stop its report timer and still dispose its children.
            foreach (UTBaseDevice parent in new UTBaseDevice[] { new TestIOCard(), new TestReader(), new TestLight(), new SimMotion.SimMotionDevice() }) {
                UTBaseDevice child = new TestCamera();
                parent.AddChildDevice(ref child);
                child.Initiate();
                parent.Initiate();
                parent.Dispose();
                Assert.False(child.Active);
                Assert.False(parent.Active);
                Assert.Equal(0, parent.GetChildDeviceCount());
            }
        }

        [Fact]
        public void IOCardNumberIsOptionalAndReported()
        {
            TestIOCard card = new TestIOCard();
            Assert.True(card.LoadFromElement(TestXml.Parse(
                "<Device ID='1' PlugInName='io.dll'><CommonAtt/><SpecificAtt Type='1' CardNumber='3' FilePath='io.txt'/></Device>")));
            Assert.Equal(3, card.CardNumber);

            // The same card is loaded again without CardNumber, and the value falls to 0 rather
            // than keeping 3.
            Assert.True(card.LoadFromElement(TestXml.Parse(
                "<Device ID='1' PlugInName='io.dll'><CommonAtt/><SpecificAtt Type='1'/></Device>")));
            Assert.Equal(0, card.CardNumber);

            // CardNumber alone is not enough: without Type the load fails.
            Assert.False(card.LoadFromElement(TestXml.Parse(
                "<Device ID='1' PlugInName='io.dll'><CommonAtt/><SpecificAtt CardNumber='3'/></Device>")));

            Assert.True(card.LoadFromElement(XElement.Parse(
                "<Device ID='1' PlugInName='io.dll'><CommonAtt><Name/><Description/></CommonAtt><SpecificAtt Type='1' CardNumber='4' FilePath=''/></Device>")));
            Assert.Equal(4, card.CardNumber);
        }
    }
}
