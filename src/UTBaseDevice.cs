/*
 * Defines abstract device classes that keep a device's identity (ID, plug-in name, name,
 * description), an active flag and a list of child devices, and read and write that state from a
 * "Device" XML element in both XmlDocument and LINQ to XML form. Loading checks the element name,
 * reads the ID and PlugInName attributes, then passes the CommonAtt child to the shared loader and
 * the SpecificAtt child to an abstract hook; saving follows the same path in reverse. The two XML
 * forms differ: the XmlElement path keeps Name and Description as attributes of CommonAtt, while
 * the XElement path keeps them as child elements. The reader and light subclasses add an open
 * flag, a read buffer and notify callbacks, and their specific hooks always succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

using DRAVALIN.CommonUtility;
using DRAVALIN.Diagnostics;

namespace DRAVALIN.Device
{
    /// <summary>
    /// Subclasses supply the SpecificAtt handling; everything else about identity, activation,
    /// children and XML round-tripping is done here.
    /// </summary>
    public abstract class UTBaseDevice
    {
        public const string ELEMENT_DEVICE = "Device";

        /// <summary>
        /// ID and PlugInName are stored as attributes directly on the Device element.
        /// </summary>
        public const string ELEMENT_ID = "ID";
        public const string ELEMENT_PLUGINNAME = "PlugInName";

        /// <summary>
        /// CommonAtt holds Name and Description, as attributes in the XmlElement format and as
        /// child elements in the XElement format.
        /// </summary>
        public const string ELEMENT_COMMONATT = "CommonAtt";
        public const string ELEMENT_COMMONATT_NAME = "Name";
        public const string ELEMENT_COMMONATT_DESCRIPTION = "Description";

        /// <summary>
        /// The SpecificAtt child is handed unchanged to the subclass hooks, and is null when the
        /// element has none.
        /// </summary>
        public const string ELEMENT_SPECIFICATT = "SpecificAtt";

        #region data members
        private string m_PlugInName;
        private string m_Name;
        private string m_Description;
        private int m_ID;
        /// <summary>
        /// The base class leaves this at 0; only subclasses can assign it, since it is exposed
        /// through a getter alone.
        /// </summary>
        protected int m_CardNumber;
        private bool m_Active = false;
        /// <summary>
        /// Becomes null after Dispose, which is why every child accessor checks it first.
        /// </summary>
        private List<UTBaseDevice> m_ChildDeviceList;
        /// <summary>
        /// Held as a plain object; the base class never reads it and only clears it in Dispose.
        /// </summary>
        protected object m_Element;
        protected UTDeviceManager m_Manager = null;
        #endregion

        #region properties
        /// <summary>
        /// Initiate and ReInitiate set this to true; Close and Dispose set it to false.
        /// </summary>
        public virtual bool Active { get { return m_Active; } set { m_Active = value; } }
        public int ID { get { return m_ID; } }
        public string PlugInName { get { return m_PlugInName; } }
        public string Name { get { return m_Name; } }
        public string Description { get { return m_Description; } }
        public object Element { get { return m_Element; } set { m_Element = value; } }
        public int CardNumber { get { return m_CardNumber; } }
        public UTDeviceManager Manager { get { return m_Manager; } set { m_Manager = value; } }
        #endregion
        /// <summary>
        /// Each hook receives the SpecificAtt child, possibly null, and its result is ANDed into
        /// the load or save result.
        /// </summary>
        protected abstract bool LoadSpecificAttribute(XmlElement pXmlElement);
        protected abstract bool UpdateSpecificAttribute(XmlElement pXmlElement);
        protected abstract bool LoadSpecificAttribute(XElement pXElement);
        protected abstract bool UpdateSpecificAttribute(XElement pXElement);
        #region constructor, destructor, dispose functions
        public UTBaseDevice()
        {
            m_PlugInName = "";
            m_Name = "";
            m_Description = "";
            m_ID = 0;
            m_CardNumber = 0;

            m_Active = false;

            m_ChildDeviceList = new List<UTBaseDevice>();
        }
        /// <summary>
        /// Disposes every child recursively, then drops the list, so later AddChildDevice calls are
        /// ignored and GetChildDeviceCount returns 0.
        /// </summary>
        public virtual void Dispose()
        {
            m_Active = false;
            if(null != m_ChildDeviceList) {
                foreach(UTBaseDevice oDevice in m_ChildDeviceList) {
                    if(null != oDevice) oDevice.Dispose();
                }
                m_ChildDeviceList.Clear();
                m_ChildDeviceList = null;
            }
            m_Element = null;
            m_Manager = null;
        }
        /// <summary>
        /// Subclass finalizers also call Dispose before this one runs, so Dispose can run more than
        /// once; the null check on the child list makes repeat runs skip the child loop.
        /// </summary>
        ~UTBaseDevice()
        {
            Dispose();
        }
        #endregion

        #region public functions
        /// <summary>
        /// Returns 0 once the device has been disposed.
        /// </summary>
        public virtual int GetChildDeviceCount()
        {
            int iDevice = 0;

            if(null != m_ChildDeviceList) {
                iDevice = m_ChildDeviceList.Count;
            }

            return iDevice;
        }
        /// <summary>
        /// Indexes at or past Count return null through the bounds check; a negative index passes
        /// that check but the list throws, and the catch turns it into null, so index -1 on three
        /// children gives null.
        /// </summary>
        public virtual UTBaseDevice GetChildDevice(int aIndex)
        {
            UTBaseDevice device = null;

            if(m_ChildDeviceList != null && aIndex < m_ChildDeviceList.Count) {
                try {
                    device = m_ChildDeviceList[aIndex];
                }
                catch {
                    device = null;
                }
            }

            return device;
        }
        /// <summary>
        /// Null devices are skipped and no duplicate check is made, so one instance added twice is
        /// disposed twice; the ref argument is never reassigned.
        /// </summary>
        public virtual void AddChildDevice(ref UTBaseDevice aDevice)
        {
            if(m_ChildDeviceList != null && null != aDevice) {
                m_ChildDeviceList.Add(aDevice);
            }
        }

        /// <summary>
        /// The base version only marks the device active and always returns true.
        /// </summary>
        public virtual bool Initiate()
        {
            m_Active = true;
            return m_Active;   
        }
        public virtual bool ReInitiate()
        {
            m_Active = true;
            return m_Active;
        }
        public virtual void Close()
        {
            m_Active = false;
        }

        /// <summary>
        /// A different element name or null leaves all fields untouched and returns false.
        /// </summary>
        public virtual bool LoadFromElement(XmlElement pXmlElement)
        {
            bool valid = false;

            if(pXmlElement != null && pXmlElement.Name == ELEMENT_DEVICE) {
                // GetAttribute returns an empty string when ID is absent, and Convert.ToInt32
                // rejects that with a FormatException that this method does not catch.
                m_ID = Convert.ToInt32(pXmlElement.GetAttribute(ELEMENT_ID));
                m_PlugInName = pXmlElement.GetAttribute(ELEMENT_PLUGINNAME);

                // ID and PlugInName are already assigned by this point, so a false result can
                // still leave them changed; the non-short-circuit &= makes the specific load run
                // even when the common load fails.
                valid = LoadCommonAttribute(pXmlElement.SelectSingleNode(ELEMENT_COMMONATT) as XmlElement);
                valid &= LoadSpecificAttribute(pXmlElement.SelectSingleNode(ELEMENT_SPECIFICATT) as XmlElement);
            }

            return valid;
        }
        /// <summary>
        /// The element name is not checked and no CommonAtt or SpecificAtt children are created, so
        /// they must already exist for the common part to report success.
        /// </summary>
        public virtual bool SaveToElement(XmlElement pXmlElement)
        {
            bool valid = false;

            if(null != pXmlElement) {
                pXmlElement.SetAttribute(ELEMENT_ID, m_ID.ToString());
                pXmlElement.SetAttribute(ELEMENT_PLUGINNAME, m_PlugInName);

                valid = UpdateCommonAttribute(pXmlElement.SelectSingleNode(ELEMENT_COMMONATT) as XmlElement);
                valid &= UpdateSpecificAttribute(pXmlElement.SelectSingleNode(ELEMENT_SPECIFICATT) as XmlElement);
            }

            return valid;
        }

        /// <summary>
        /// The XName is compared with the string through an implicit conversion, so a namespaced
        /// Device element does not match and the result is false.
        /// </summary>
        public virtual bool LoadFromElement(XElement pXElement)
        {
            bool valid = false;

            if(pXElement != null && pXElement.Name == ELEMENT_DEVICE) {
                // Attribute returns null when ID or PlugInName is absent, and reading Value then
                // throws a NullReferenceException that is not caught here.
                m_ID = Convert.ToInt32(pXElement.Attribute(ELEMENT_ID).Value);
                m_PlugInName = pXElement.Attribute(ELEMENT_PLUGINNAME).Value;

                // The result is true only if both the common and the specific loads succeed.
                valid = LoadCommonAttribute(pXElement.Element(ELEMENT_COMMONATT));
                valid &= LoadSpecificAttribute(pXElement.Element(ELEMENT_SPECIFICATT));
            }

            return valid;
        }
        public virtual bool SaveToElement(XElement pXElement)
        {
            bool valid = false;

            if(null != pXElement) {
                // SetAttributeValue adds or replaces the attribute, and the int is stored in its
                // string form.
                pXElement.SetAttributeValue(ELEMENT_ID, m_ID);
                pXElement.SetAttributeValue(ELEMENT_PLUGINNAME, m_PlugInName);

                // Element returns null when CommonAtt is missing, so unlike the attributes above
                // it is not created and the result is false.
                valid = UpdateCommonAttribute(pXElement.Element(ELEMENT_COMMONATT));
                valid &= UpdateSpecificAttribute(pXElement.Element(ELEMENT_SPECIFICATT));
            }

            return valid;
        }

        /// <summary>
        /// Keys match the element-name constants exactly and case-sensitively; for any other key
        /// aValue is left as passed in and false is returned, and ID comes back boxed as an int.
        /// </summary>
        public virtual bool GetParameter(string aParameter, ref object aValue)
        {
            bool valid = false;

            if(aParameter == ELEMENT_ID) {
                aValue = m_ID;
                valid = true;
            }
            else if(aParameter == ELEMENT_PLUGINNAME) {
                aValue = m_PlugInName;
                valid = true;
            }
            else if(aParameter == ELEMENT_COMMONATT_NAME) {
                aValue = m_Name;
                valid = true;
            }
            else if(aParameter == ELEMENT_COMMONATT_DESCRIPTION) {
                aValue = m_Description;
                valid = true;
            }

            return valid;
        }
        /// <summary>
        /// A null value becomes 0 for ID and an empty string for the text fields; a non-numeric ID
        /// such as "abc" throws FormatException, while "12" sets the ID to 12.
        /// </summary>
        public virtual bool SetParameter(string aParameter, object aValue)
        {
            bool valid = false;

            if(aParameter == ELEMENT_ID) {
                m_ID = Convert.ToInt32(aValue);
                valid = true;
            }
            else if(aParameter == ELEMENT_PLUGINNAME) {
                m_PlugInName = Convert.ToString(aValue);
                valid = true;
            }
            else if(aParameter == ELEMENT_COMMONATT_NAME) {
                m_Name = Convert.ToString(aValue);
                valid = true;
            }
            else if(aParameter == ELEMENT_COMMONATT_DESCRIPTION) {
                m_Description = Convert.ToString(aValue);
                valid = true;
            }

            return valid;
        }

        /// <summary>
        /// Null means the device offers no setup form.
        /// </summary>
        public virtual iSetupForm GetSetupForm()
        {
            return null;
        }
        #endregion

        #region private functions
        /// <summary>
        /// GetAttribute yields an empty string for a missing attribute, so in practice this
        /// succeeds whenever the element exists; any exception is logged as a warning with the base
        /// exception text.
        /// </summary>
        protected bool LoadCommonAttribute(XmlElement pXmlElement)
        {
            bool valid = false;

            if(null != pXmlElement) {
                try {
                    m_Name = pXmlElement.GetAttribute(ELEMENT_COMMONATT_NAME);
                    m_Description = pXmlElement.GetAttribute(ELEMENT_COMMONATT_DESCRIPTION);

                    valid = true;
                }
                catch(Exception e) {
                    UtLogHandler.Instance().HandleLog(LOG_TYPE.WARNING, new UtException(e.GetBaseException().ToString()), "Log");
                }
            }

            return valid;
        }
        /// <summary>
        /// Fails only when CommonAtt is null; otherwise both attributes are added or overwritten.
        /// </summary>
        protected bool UpdateCommonAttribute(XmlElement pXmlElement)
        {
            bool valid = false;

            if(null != pXmlElement) {
                pXmlElement.SetAttribute(ELEMENT_COMMONATT_NAME, m_Name);
                pXmlElement.SetAttribute(ELEMENT_COMMONATT_DESCRIPTION, m_Description);

                valid = true;
            }

            return valid;
        }

        /// <summary>
        /// A missing Name or Description child makes Element return null and Value throw, which is
        /// caught and logged; if only Description is missing, m_Name has already been updated even
        /// though false is returned.
        /// </summary>
        protected bool LoadCommonAttribute(XElement pXElement)
        {
            bool valid = false;

            if(null != pXElement) {
                try {
                    m_Name = pXElement.Element(ELEMENT_COMMONATT_NAME).Value;
                    m_Description = pXElement.Element(ELEMENT_COMMONATT_DESCRIPTION).Value;

                    valid = true;
                }
                catch(Exception e) {
                    UtLogHandler.Instance().HandleLog(LOG_TYPE.WARNING, new UtException(e.GetBaseException().ToString()), "Log");
                }
            }

            return valid;
        }
        /// <summary>
        /// SetElementValue creates each child element when it is absent and replaces its value
        /// otherwise.
        /// </summary>
        protected bool UpdateCommonAttribute(XElement pXElement)
        {
            bool valid = false;

            if(null != pXElement) {
                pXElement.SetElementValue(ELEMENT_COMMONATT_NAME, m_Name);
                pXElement.SetElementValue(ELEMENT_COMMONATT_DESCRIPTION, m_Description);

                valid = true;
            }

            return valid;
        }
        #endregion
    }

    /// <summary>
    /// Adds a read buffer, an open flag and two notify callbacks; its overrides pass straight to
    /// the base, and because its specific hooks return true the load and save results depend only
    /// on the common section.
    /// </summary>
    public abstract class UTReaderDevice : UTBaseDevice
    {
        #region delegate
        public delegate void DelegateOnNotify(string aMessage);
        #endregion

        #region data members
        /// <summary>
        /// Starts empty; filling it is left to the concrete reader.
        /// </summary>
        protected string m_ReadData;
        /// <summary>
        /// Changed only through the IsOpen setter; Connect and DisConnect do not touch it here.
        /// </summary>
        private bool m_IsOpen;
        #endregion

        #region event members
        protected DelegateOnNotify m_OnResponse;
        protected DelegateOnNotify m_OnShowMessage;
        #endregion

        #region properties
        #region Readonly members
        public virtual string ReadData { get { return m_ReadData; } }

        #endregion
        public virtual bool IsOpen
        {
            get { return m_IsOpen; }
            set { m_IsOpen = value; }
        }
        #region Event properties
        /// <summary>
        /// The callbacks are write-only; assigning null clears one.
        /// </summary>
        public virtual DelegateOnNotify OnResponse { set { m_OnResponse = value; } }
        public virtual DelegateOnNotify OnShowMessage { set { m_OnShowMessage = value; } }
        #endregion
        #endregion

        #region constructor, destructor, dispose functions
        public UTReaderDevice()
        {
            m_ReadData = "";

            m_OnResponse = null;
            m_OnShowMessage = null;
        }
        /// <summary>
        /// Callbacks are cleared before the base disposal so no handler stays referenced once the
        /// device is torn down.
        /// </summary>
        public override void Dispose()
        {
            m_OnResponse = null;
            m_OnShowMessage = null;
            base.Dispose();
        }
        ~UTReaderDevice()
        {
            Dispose();
        }
        #endregion

        #region public function
        public abstract bool Connect();
        public abstract void DisConnect();
        public abstract void Clear();

        /// <summary>
        /// Left to the concrete reader, which interprets the data it has collected.
        /// </summary>
        public abstract void Decode();

        public override bool Initiate()
        {
            return base.Initiate();
        }

        public override bool LoadFromElement(XmlElement pXmlElement)
        {
            return base.LoadFromElement(pXmlElement);
        }
        public override bool SaveToElement(XmlElement pXmlElement)
        {
            return base.SaveToElement(pXmlElement);
        }

        public override bool LoadFromElement(XElement pXElement)
        {
            return base.LoadFromElement(pXElement);
        }
        public override bool SaveToElement(XElement pXElement)
        {
            return base.SaveToElement(pXElement);
        }

        public override bool GetParameter(string aParameter, ref object aValue)
        {
            return base.GetParameter(aParameter, ref aValue);
        }
        public override bool SetParameter(string aParameter, object aValue)
        {
            return base.SetParameter(aParameter, aValue);
        }

        public override iSetupForm GetSetupForm()
        {
            return null;
        }
        #endregion

        #region private function
        /// <summary>
        /// Always succeeds, even for a null or missing SpecificAtt element.
        /// </summary>
        protected override bool LoadSpecificAttribute(XmlElement pXmlElement)
        {
            return true;
        }
        protected override bool UpdateSpecificAttribute(XmlElement pXmlElement)
        {
            return true;
        }
        protected override bool LoadSpecificAttribute(XElement pXElement)
        {
            return true;
        }
        protected override bool UpdateSpecificAttribute(XElement pXElement)
        {
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Holds serial-port settings alongside the same buffer, open flag and callbacks as the reader;
    /// its specific hooks return true without touching XML, so these settings are not read or
    /// written by this class.
    /// </summary>
    public abstract class UTLightDevice : UTBaseDevice
    {
        #region delegate
        public delegate void DelegateOnNotify(string aMessage);
        #endregion

        #region const message
        protected readonly string ELEMENT_SPECIFICATT_COMPORT = "COMPort";
        protected readonly string ELEMENT_SPECIFICATT_BAUDRATE = "BaudRate";
        protected readonly string ELEMENT_SPECIFICATT_PARITY = "Parity";
        protected readonly string ELEMENT_SPECIFICATT_DATABITS = "DataBits";
        protected readonly string ELEMENT_SPECIFICATT_STOPBITS = "StopBits";
        protected readonly string ELEMENT_SPECIFICATT_READTIMEOUT = "ReadTimeout";
        #endregion

        #region data members
        protected string m_PortName;
        protected int m_BaudRate;
        protected int m_Parity;
        protected int m_DataBits;
        protected int m_StopBits;
        protected int m_ReadTimeout;

        protected string m_ReadData;
        private bool m_IsOpen;
        #endregion

        #region event members
        protected DelegateOnNotify m_OnResponse;
        protected DelegateOnNotify m_OnShowMessage;
        #endregion

        #region properties
        public virtual string PortName { get { return m_PortName; } set { m_PortName = value; } }
        public virtual int BaudRate { get { return m_BaudRate; } set { m_BaudRate = value; } }
        /// <summary>
        /// Stored as an int and cast to the enum with no range check, so 2 reads back as
        /// Parity.Even and any out-of-range int is kept as is.
        /// </summary>
        public virtual System.IO.Ports.Parity Parity { get { return (System.IO.Ports.Parity)m_Parity; } set { m_Parity = (int)value; } }
        public virtual int DataBits { get { return m_DataBits; } set { m_DataBits = value; } }
        /// <summary>
        /// The field starts at 0, which casts to StopBits.None until a subclass or caller sets
        /// another value.
        /// </summary>
        public virtual System.IO.Ports.StopBits StopBits { get { return (System.IO.Ports.StopBits)m_StopBits; } set { m_StopBits = (int)value; } }
        public virtual int ReadTimeOut { get { return m_ReadTimeout; } set { m_ReadTimeout = value; } }

        #region Readonly members
        public virtual string ReadData { get { return m_ReadData; } }
        #endregion
        public virtual bool IsOpen
        {
            get { return m_IsOpen; }
            set { m_IsOpen = value; }
        }
        #region Event properties
        public virtual DelegateOnNotify OnResponse { set { m_OnResponse = value; } }
        public virtual DelegateOnNotify OnShowMessage { set { m_OnShowMessage = value; } }
        #endregion
        #endregion

        #region constructor, destructor, dispose functions
        /// <summary>
        /// The port settings keep their default values, null for the name and 0 for the numbers,
        /// until a subclass or caller assigns them.
        /// </summary>
        public UTLightDevice()
        {
            m_ReadData = "";

            m_OnResponse = null;
            m_OnShowMessage = null;
        }
        public override void Dispose()
        {
            m_OnResponse = null;
            m_OnShowMessage = null;
            base.Dispose();
        }
        ~UTLightDevice()
        {
            Dispose();
        }
        #endregion

        #region public function
        public abstract bool Connect();
        public abstract void DisConnect();
        public abstract void Clear();

        /// <summary>
        /// The channel, value and table-index meanings are defined by each concrete light device.
        /// </summary>
        public abstract void PowerOn(bool bOn);
        public abstract void SetLight(int iID, int iChannel, int iValue);
        public abstract void SetLut(int iIndex, int iID, int iChannel, int iValue);

        public abstract void GetLut(int iIndex);

        public override bool Initiate()
        {
            return base.Initiate();
        }
        public override bool LoadFromElement(XmlElement pXmlElement)
        {
            return base.LoadFromElement(pXmlElement);
        }
        public override bool SaveToElement(XmlElement pXmlElement)
        {
            return base.SaveToElement(pXmlElement);
        }

        public override bool LoadFromElement(XElement pXElement)
        {
            return base.LoadFromElement(pXElement);
        }
        public override bool SaveToElement(XElement pXElement)
        {
            return base.SaveToElement(pXElement);
        }

        public override bool GetParameter(string aParameter, ref object aValue)
        {
            return base.GetParameter(aParameter, ref aValue);
        }
        public override bool SetParameter(string aParameter, object aValue)
        {
            return base.SetParameter(aParameter, aValue);
        }

        public override iSetupForm GetSetupForm()
        {
            return null;
        }

        /// <summary>
        /// Does nothing here; a concrete light device may override it.
        /// </summary>
        public virtual void GetVersion()
        {
        }
        /// <summary>
        /// Does nothing here; a concrete light device may override it.
        /// </summary>
        public virtual void SetLightAll(int iValue)
        {
        }
        #endregion

        #region private function
        /// <summary>
        /// Always succeeds, so the serial settings are never read from SpecificAtt by this class.
        /// </summary>
        protected override bool LoadSpecificAttribute(XmlElement pXmlElement)
        {
            return true;
        }
        protected override bool UpdateSpecificAttribute(XmlElement pXmlElement)
        {
            return true;
        }
        protected override bool LoadSpecificAttribute(XElement pXElement)
        {
            return true;
        }
        protected override bool UpdateSpecificAttribute(XElement pXElement)
        {
            return true;
        }
        #endregion
    }
}
