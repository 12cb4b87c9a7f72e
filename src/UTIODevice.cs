/*
 * Defines an abstract base for digital I/O devices on top of UTBaseDevice. It holds input and
 * output node arrays, a device type and a configuration file path, and stores listeners for a
 * single-line change or a whole-array change. Reads and writes by index, address or port and line
 * are virtual defaults that return false or 0 or do nothing, for each device to override. Loading
 * reads Type, an optional CardNumber into the inherited m_CardNumber, and FilePath, while both
 * save hooks write nothing, so these attributes are not written back by this class.
 */
using DRAVALIN.CommonUtility;
using DRAVALIN.Diagnostics;
using System;
using System.Xml;
using System.Xml.Linq;

namespace DRAVALIN.Device
{
	/// <summary>
	/// One I/O line: its current state and two separate label fields, Name and zhTwName.
	/// </summary>
	public struct IONode
	{
		public bool Status;
		public string Name;
		public string zhTwName;
	}

	public abstract class UTIODevice : UTBaseDevice
	{
		//for Element
		const string ELEMENT_SPECIFICATT_TYPE = "Type";
		const string ELEMENT_SPECIFICATT_FILEPATH = "FilePath";
		const string ELEMENT_SPECIFICATT_CARDNUMBER = "CardNumber";

		/// <summary>
		/// Null until a subclass fills them. InputNode and OutputNode hand out these same arrays,
		/// so callers can change elements in place.
		/// </summary>
		protected IONode[] m_InputNode;
		protected IONode[] m_OutputNode;
		protected int m_Type;
		protected string m_FilePath;

		public delegate void DelegateOnIOChange(int Index, bool Status);
		protected DelegateOnIOChange m_DelegateOnIOChange;
		public delegate void DelegateOnIOAllChange(IONode[] Nodes);
		protected DelegateOnIOAllChange m_DelegateOnIOAllChange;
		public IONode[] InputNode { get { return m_InputNode; } }
		public IONode[] OutputNode { get { return m_OutputNode; } }
		public DelegateOnIOChange OnIOChange { set { m_DelegateOnIOChange = value; } }
		public DelegateOnIOAllChange OnAllChange { set { m_DelegateOnIOAllChange = value; } }

		public UTIODevice()
		{
			m_InputNode = null;
			m_OutputNode = null;
			m_Type = 0;
			m_FilePath = "";
			m_DelegateOnIOChange = null;
		}

		/// <summary>
		/// Destruction
		/// </summary>
		public override void Dispose()
		{
			// Elements are cleared before the arrays are released, so any holder of an array taken
			// from InputNode or OutputNode afterwards sees default nodes (false status, null
			// names).
			if (m_InputNode != null)
				Array.Clear(m_InputNode, 0, m_InputNode.Length);
			m_InputNode = null;
			if (m_OutputNode != null)
				Array.Clear(m_OutputNode, 0, m_OutputNode.Length);
			m_OutputNode = null;
			m_DelegateOnIOChange = null;
			base.Dispose();
		}
		~UTIODevice()
		{
			Dispose();
		}
		/// <summary>
		/// Program Initiate
		/// </summary>
		/// <returns></returns>
		public override bool Initiate()
		{
			return base.Initiate();
		}

		/// <summary>
		/// Load Device Infor
		/// </summary>
		/// <param name="pXmlElement"></param>
		/// <returns></returns>
		public override bool LoadFromElement(XmlElement pXmlElement)
		{
			return base.LoadFromElement(pXmlElement);
		}
		/// <summary>
		/// Save Device Infor
		/// </summary>
		/// <param name="pXmlElement"></param>
		/// <returns></returns>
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
		public override CommonUtility.iSetupForm GetSetupForm()
		{
			return null;
		}
		/// <summary>
		/// The default reports success without reading FileName.
		/// </summary>
		public virtual bool LoadIOFromFile(string FileName)
		{
			return true;
		}
		/// <summary>
		/// Defaults for the three addressing schemes; reads return false or 0 and writes and resets
		/// do nothing.
		/// </summary>
		public virtual bool Input(int aIndex) { return false; }
		public virtual uint Input(ushort aAddress) { return 0; }
		public virtual bool Input(int aPort, int aLine) { return false; }
		public virtual void Output(int aIndex, bool aState) { }
		public virtual void Output(ushort aAddress, uint aValue) { }
		public virtual void Output(int aPort, int aLine, int aValue) { }
		public virtual void ReadOutput(ushort aAddress) { }
		public virtual void ReadOutput(int aPort, int aLine) { }
		public virtual void ReadOutput(int aIndex) { }
		public virtual void IOReset() { }
		protected override bool LoadSpecificAttribute(XmlElement pXmlElement)
		{
			bool bRes = false;
			if (null == pXmlElement)
				return bRes;
			try
			{
				// Type is required: a missing attribute gives an empty string, ToInt32 throws, and
				// the load is logged and fails. A missing FilePath simply becomes empty.
				m_Type = System.Convert.ToInt32(pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_TYPE));
				if (pXmlElement.HasAttribute(ELEMENT_SPECIFICATT_CARDNUMBER))
					m_CardNumber = System.Convert.ToInt32(pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_CARDNUMBER));
				else
					m_CardNumber = 0;
				m_FilePath = pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_FILEPATH);
				bRes = true;
			}
			catch (System.Exception ex)
			{
				UtException Error = new UtException(ex.GetBaseException().ToString());
				UtLogHandler.Instance().HandleLog(LOG_TYPE.LOG_ERROR, Error);
			}
			return bRes;
		}
		/// <summary>
		/// Writes nothing and reports success, so a save through this class does not persist Type,
		/// CardNumber or FilePath.
		/// </summary>
		protected override bool UpdateSpecificAttribute(XmlElement pXmlElement)
		{
			return true;
		}
		protected override bool LoadSpecificAttribute(XElement pXElement)
		{
			bool bRes = false;
			if (null == pXElement)
				return bRes;
			try
			{
				// The XElement loader requires FilePath, while the XmlElement loader tolerates its
				// absence. CardNumber is optional in both and defaults to 0.
				m_Type = Convert.ToInt32(pXElement.Attribute(ELEMENT_SPECIFICATT_TYPE).Value);
				if (null != pXElement.Attribute(ELEMENT_SPECIFICATT_CARDNUMBER))
					m_CardNumber = Convert.ToInt32(pXElement.Attribute(ELEMENT_SPECIFICATT_CARDNUMBER).Value);
				else
					m_CardNumber = 0;
				m_FilePath = (pXElement.Attribute(ELEMENT_SPECIFICATT_FILEPATH).Value);
				bRes = true;
			}
			catch (Exception ex)
			{
				UtException Error = new UtException(ex.GetBaseException().ToString());
				UtLogHandler.Instance().HandleLog(LOG_TYPE.LOG_ERROR, Error);
			}
			return bRes;
		}
		protected override bool UpdateSpecificAttribute(XElement pXElement)
		{
			return true;
		}
	}
}
