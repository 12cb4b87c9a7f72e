/*
 * Defines an abstract base for image-capture devices on top of UTBaseDevice. It holds the image
 * geometry (width, height, bits per pixel, row pitch), a file path and a display mode, and exposes
 * them both as string-keyed parameters and as XML attributes through either XmlElement or
 * XElement. Initiate and ReInitiate derive the raw buffer size from row pitch times height, so
 * geometry must be loaded or set before either runs. Camera controls and video mode lists are
 * virtual defaults that do nothing, return 0 or return one entry built from the current fields.
 * Capture, buffer copy and snapshots are abstract, and the callbacks are stored here for
 * subclasses to invoke.
 */
using DRAVALIN.CommonUtility;
using DRAVALIN.Diagnostics;
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;

namespace DRAVALIN.Device
{
	public abstract class UTFrameGrabber : UTBaseDevice
	{
		//for Element
		private const string ELEMENT_SPECIFICATT_WIDTH = "Width";
		/// <summary>
		/// These names, and Width above, are both the XML attribute names and the
		/// GetParameter/SetParameter keys, so renaming one changes the stored format and the
		/// parameter API together.
		/// </summary>
		private const string ELEMENT_SPECIFICATT_HEIGHT = "Height";
		private const string ELEMENT_SPECIFICATT_BITSPERPIXEL = "BitsPerPixel";
		private const string ELEMENT_SPECIFICATT_ROWPITCH = "RowPitch";
		private const string ELEMENT_SPECIFICATT_FILEPATH = "FilePath";
		private const string ELEMENT_SPECIFICATT_DISPLAYMODE = "DisplayMode";

		protected int m_Width;
		protected int m_Height;
		protected int m_BitsPerPixel;
		/// <summary>
		/// Bytes per image row as configured; it is only multiplied by m_Height and is never
		/// derived here from width and bits per pixel.
		/// </summary>
		protected int m_RowPitch;
		protected string m_FilePath;
		/// <summary>
		/// Assigned only in Initiate and ReInitiate, so it stays 0 before them and does not follow
		/// later geometry changes until one of them runs again.
		/// </summary>
		protected ulong m_RawDataSize;
		/// <summary>
		/// Not assigned in the constructor, so it holds the DISPLAYMODE value 0 until loaded or
		/// set.
		/// </summary>
		protected DISPLAYMODE m_DisplayMode;

		/// <summary>
		/// Receives a buffer pointer, its size in bytes and a caller-supplied tag; nothing in this
		/// class invokes it.
		/// </summary>
		public delegate void DelegateOnAcquisition(System.IntPtr pBuffer, ulong aBufferSize, object aTag);
		protected DelegateOnAcquisition m_DelegateOnAcquisition;
		public delegate void DelegateOnDeviceSelected();
		protected DelegateOnDeviceSelected m_DelegateOnDeviceSelected;
		public delegate void DelegateOnImageReady(int Index);
		/// <summary>
		/// Public field, so it can be assigned directly as well as through OnImageReady.
		/// </summary>
		public DelegateOnImageReady m_DelegateOnImageReady;

		/// <summary>
		/// Initiate
		/// </summary>
		public UTFrameGrabber()
		{
			m_Width = 0;
			m_Height = 0;
			m_BitsPerPixel = 0;
			m_RowPitch = 0;
			m_RawDataSize = 0;
			m_FilePath = "";
			m_DelegateOnAcquisition = null;
			m_DelegateOnDeviceSelected = null;
		}
		/// <summary>
		/// Drops the acquisition and device-selected handlers before base disposal so this device
		/// no longer keeps their targets reachable.
		/// </summary>
		public override void Dispose()
		{
			m_DelegateOnAcquisition = null;
			m_DelegateOnDeviceSelected = null;
			base.Dispose();
		}
		/// <summary>
		/// Calls Dispose from the finalizer, so Dispose can run twice when it was already called
		/// explicitly.
		/// </summary>
		~UTFrameGrabber()
		{
			Dispose();
		}
		public override bool Initiate()
		{
			// Example: RowPitch 2560 and Height 1024 give 2,621,440 bytes. Each factor is cast to
			// ulong before multiplying so large frames cannot overflow int, and an unset pitch or
			// height gives 0.
			m_RawDataSize = (ulong)m_RowPitch * (ulong)m_Height;
			return base.Initiate();
		}
		public override bool ReInitiate()
		{
			// Recomputes the size exactly as Initiate does and then runs base.Initiate, so
			// geometry changed through SetParameter takes effect here.
			m_RawDataSize = (ulong)m_RowPitch * (ulong)m_Height;
			return base.Initiate();
		}
		public override void Close()
		{
			base.Close();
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
		/// <summary>
		/// Keys match by exact, case-sensitive comparison. The six image keys return boxed field
		/// values, DisplayMode as the enum, and any other key falls through to the base.
		/// </summary>
		public override bool GetParameter(string aParameter, ref object aValue)
		{
			if (aParameter == ELEMENT_SPECIFICATT_WIDTH)
			{
				aValue = m_Width;
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_HEIGHT)
			{
				aValue = m_Height;
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_BITSPERPIXEL)
			{
				aValue = m_BitsPerPixel;
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_ROWPITCH)
			{
				aValue = m_RowPitch;
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_FILEPATH)
			{
				aValue = m_FilePath;
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_DISPLAYMODE)
			{
				aValue = m_DisplayMode;
				return true;
			}
			return base.GetParameter(aParameter, ref aValue);
		}
		/// <summary>
		/// Convert accepts numeric types and numeric strings such as "640"; a value it cannot
		/// convert throws instead of returning false. RawDataSize is not recomputed, so ReInitiate
		/// is needed after changing RowPitch or Height.
		/// </summary>
		public override bool SetParameter(string aParameter, object aValue)
		{
			if (aParameter == ELEMENT_SPECIFICATT_WIDTH)
			{
				m_Width = System.Convert.ToInt32(aValue);
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_HEIGHT)
			{
				m_Height = System.Convert.ToInt32(aValue);
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_BITSPERPIXEL)
			{
				m_BitsPerPixel = System.Convert.ToInt32(aValue);
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_ROWPITCH)
			{
				m_RowPitch = System.Convert.ToInt32(aValue);
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_FILEPATH)
			{
				m_FilePath = System.Convert.ToString(aValue);
				return true;
			}
			else if (aParameter == ELEMENT_SPECIFICATT_DISPLAYMODE)
			{
				// Either an enum value or its int is accepted, and an int with no named member is
				// stored unchecked.
				m_DisplayMode = (DISPLAYMODE)System.Convert.ToInt32(aValue);
				return true;
			}
			return base.SetParameter(aParameter, aValue);
		}
		public override CommonUtility.iSetupForm GetSetupForm()
		{
			return null;
		}

		/// <summary>
		/// The default returns null, so callers must handle a device without bitmap support.
		/// </summary>
		public virtual Bitmap GetBitmap()
		{
			return null;
		}
		/// <summary>
		/// Video Device Property
		/// </summary>
		public virtual int VideoDevice
		{
			get { return 0; }
			set { }
		}
		public virtual List<string> VideoDevices
		{
			// Routes through the protected GetVideoDevice so a subclass can supply the list by
			// overriding that method.
			get { return GetVideoDevice(); }
		}
		public virtual void SetVideoDevice(int aIndex) { }
		/// <summary>
		/// Video Size Property
		/// </summary>
		public virtual int VideoSize
		{
			get { return 0; }
			// Only this setter forwards, to SetVideoSize; the getters report index 0, and the
			// VideoDevice and VideoSubtype setters ignore their value.
			set { SetVideoSize(value); }
		}
		public virtual List<string> VideoSizes
		{
			get { return GetVideoSize(); }
		}
		public virtual void SetVideoSize(int aIndex) { }
		/// <summary>
		/// Video Type Property
		/// </summary>
		public virtual int VideoSubtype
		{
			get { return 0; }
			set { }
		}
		public virtual List<string> VideoSubtypes
		{
			get { return GetVideoSubtypes(); }
		}
		public virtual void SetVideoType(int aIndex) { }
		/// <summary>
		/// Cross Hair Property
		/// </summary>
		public virtual bool CrossEnable
		{
			get { return false; }
			set { }
		}
		/// <summary>
		/// Device Property Dialog
		/// </summary>
		public virtual void ShowDialog() { }
		/// <summary>
		/// Device Property Dll
		/// </summary>
		/// <param name="pAttachHandle"></param>
		public virtual void ShowProperty(System.IntPtr pAttachHandle, PROPERTY_NAME Property = PROPERTY_NAME.None) { }
		/// <summary>
		/// Each camera-control setter in this class returns true without doing anything, and each
		/// getter returns 0, so a true result here does not mean the hardware changed.
		/// </summary>
		public virtual bool SetGain(double iValue)
		{
			return true;
		}
		public virtual double GetGain()
		{
			return 0;
		}
		/// <summary>
		/// Key-->Exposure
		/// <para>Value-->new exposure in microseconds</para>
		/// </summary>
		/// <param name="iValue"></param>
		public virtual bool SetExposureTime( double iValue )
		{
			return true;
		}
		public virtual double GetExposureTime()
		{
			return 0;
		}
		public virtual bool SetWhiteBalanceRed(double iValue)
		{
			return true;
		}
		public virtual double GetWhiteBalanceRed()
		{
			return 0;
		}
		public virtual bool SetWhiteBalanceGreen(double iValue)
		{
			return true;
		}
		public virtual double GetWhiteBalanceGreen()
		{
			return 0;
		}
		public virtual bool SetWhiteBalanceBlue(double iValue)
		{
			return true;
		}
		public virtual double GetWhiteBalanceBlue()
		{
			return 0;
		}
		/// <summary>
		/// GetAttribute returns an empty string for a missing attribute, and Convert.ToInt32 throws
		/// on it. A missing numeric attribute therefore aborts the load: fields read before it keep
		/// their new values, the error is logged and false is returned. FilePath alone may be
		/// absent and then becomes empty.
		/// </summary>
		protected override bool LoadSpecificAttribute(XmlElement pXmlElement)
		{
			bool bRes = false;
			if (null == pXmlElement)
				return bRes;
			try
			{
				m_Width = System.Convert.ToInt32(pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_WIDTH));
				m_Height = System.Convert.ToInt32(pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_HEIGHT));
				m_BitsPerPixel = System.Convert.ToInt32(pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_BITSPERPIXEL));
				m_RowPitch = System.Convert.ToInt32(pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_ROWPITCH));
				m_FilePath = pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_FILEPATH);
				m_DisplayMode = (DISPLAYMODE)System.Convert.ToInt32(pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_DISPLAYMODE));
				bRes = true;
			}
			catch (System.Exception ex)
			{
				// GetBaseException unwraps to the innermost exception, so the log shows the root
				// cause.
				UtException Error = new UtException(ex.GetBaseException().ToString());
				UtLogHandler.Instance().HandleLog(LOG_TYPE.LOG_ERROR, Error);
			}
			return bRes;
		}
		/// <summary>
		/// DisplayMode is written as its int, the form both loaders require.
		/// </summary>
		protected override bool UpdateSpecificAttribute(XmlElement pXmlElement)
		{
			bool bRes = false;
			if (null == pXmlElement)
				return bRes;

			// SetAttribute overwrites existing attributes of the same names, and the method
			// returns true once the element is non-null.
			pXmlElement.SetAttribute(ELEMENT_SPECIFICATT_WIDTH, m_Width.ToString());
			pXmlElement.SetAttribute(ELEMENT_SPECIFICATT_HEIGHT, m_Height.ToString());
			pXmlElement.SetAttribute(ELEMENT_SPECIFICATT_BITSPERPIXEL, m_BitsPerPixel.ToString());
			pXmlElement.SetAttribute(ELEMENT_SPECIFICATT_ROWPITCH, m_RowPitch.ToString());
			pXmlElement.SetAttribute(ELEMENT_SPECIFICATT_FILEPATH, m_FilePath);
			pXmlElement.SetAttribute(ELEMENT_SPECIFICATT_DISPLAYMODE, ((int)m_DisplayMode).ToString());
			bRes = true;
			return bRes;
		}

		protected override bool LoadSpecificAttribute(XElement pXElement)
		{
			bool bRes = false;
			if (null == pXElement)
				return bRes;
			try
			{
				// Attribute returns null for a missing name, so .Value throws and the catch below
				// logs it; unlike the XmlElement loader, FilePath is required here as well.
				m_Width = Convert.ToInt32(pXElement.Attribute(ELEMENT_SPECIFICATT_WIDTH).Value);
				m_Height = Convert.ToInt32(pXElement.Attribute(ELEMENT_SPECIFICATT_HEIGHT).Value);
				m_BitsPerPixel = Convert.ToInt32(pXElement.Attribute(ELEMENT_SPECIFICATT_BITSPERPIXEL).Value);
				m_RowPitch = Convert.ToInt32(pXElement.Attribute(ELEMENT_SPECIFICATT_ROWPITCH).Value);
				m_FilePath = (pXElement.Attribute(ELEMENT_SPECIFICATT_FILEPATH).Value);
				m_DisplayMode = (DISPLAYMODE)Convert.ToInt32(pXElement.Attribute(ELEMENT_SPECIFICATT_DISPLAYMODE).Value);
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
			bool bRes = false;
			if (null == pXElement)
				return bRes;

			// SetAttributeValue formats the ints itself; a null m_FilePath would remove the
			// FilePath attribute instead of writing it.
			pXElement.SetAttributeValue(ELEMENT_SPECIFICATT_WIDTH, m_Width);
			pXElement.SetAttributeValue(ELEMENT_SPECIFICATT_HEIGHT, m_Height);
			pXElement.SetAttributeValue(ELEMENT_SPECIFICATT_BITSPERPIXEL, m_BitsPerPixel);
			pXElement.SetAttributeValue(ELEMENT_SPECIFICATT_ROWPITCH, m_RowPitch);
			pXElement.SetAttributeValue(ELEMENT_SPECIFICATT_FILEPATH, m_FilePath);
			pXElement.SetAttributeValue(ELEMENT_SPECIFICATT_DISPLAYMODE, (int)m_DisplayMode);
			bRes = true;
			return bRes;
		}

		/// <summary>
		/// The defaults describe one fixed mode: the device Description, the current size such as
		/// "640 x 480", and the bit depth as text such as "8".
		/// </summary>
		protected virtual List<string> GetVideoDevice()
		{
			return new List<string>() { Description };
		}
		protected virtual List<string> GetVideoSize()
		{
			return new List<string>() { string.Format("{0} x {1}", m_Width, m_Height) };
		}
		protected virtual List<string> GetVideoSubtypes()
		{
			return new List<string>() { m_BitsPerPixel.ToString() };
		}

		/// <summary>
		/// Geometry is read-only here; it changes only through SetParameter or loading.
		/// </summary>
		public int Width
		{
			get { return m_Width; }
		}
		public int Height
		{
			get { return m_Height; }
		}

		public int BitsPerPixel
		{
			get { return m_BitsPerPixel; }
		}

		public int RowPitch
		{
			get { return m_RowPitch; }
		}

		public string FilePath
		{
			get { return m_FilePath; }
		}

		public ulong RawDataSize
		{
			get { return m_RawDataSize; }
		}

		public DISPLAYMODE Mode
		{
			set { m_DisplayMode = value; }
			get { return m_DisplayMode; }
		}
		/// <summary>
		/// These callback properties are write-only. Assigning replaces any earlier handler rather
		/// than adding to it, and null clears it.
		/// </summary>
		public DelegateOnAcquisition OnAcquisition
		{
			set { m_DelegateOnAcquisition = value; }
		}
		public DelegateOnDeviceSelected OnDeviceSelected
		{
            set { m_DelegateOnDeviceSelected = value; }
		}
		public DelegateOnImageReady OnImageReady
		{
			set { m_DelegateOnImageReady = value; }
		}
		public abstract void SetDisplayHandle(System.IntPtr pDisplayHandle);

		public abstract bool StartCapture();

		public abstract bool StopCapture();

		public abstract bool Capture();

		public abstract bool GetBuffer(System.IntPtr hBuffer, ref ulong aBufferSize);

		public abstract bool SnapToFile(string aFileName);
		public abstract bool SnapToFile(string aFileName, System.Drawing.Imaging.ImageFormat aType);
		public abstract bool SnapToFile(string aFileName, System.Drawing.Imaging.ImageFormat aType, int iXSize, int iYSize);
	}
}
