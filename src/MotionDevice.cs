/*
 * Provides the abstract base for a multi-axis motion controller card. It keeps per-axis speed,
 * limit and resolution settings in m_Velocity, holds callbacks for position, I/O and axis status,
 * and declares the hardware operations each concrete controller must implement. Settings come in
 * through LoadSpecificAttribute, which reads Axis child elements from either an XmlElement or an
 * XElement. They go back out through UpdateSpecificAttribute, which writes them to those same
 * elements. Loading divides speeds and limits by the axis pulse resolution and saving multiplies
 * them back, so the values in memory and the stored attributes differ by that factor. Dispose
 * releases the arrays and callbacks before handing off to the base device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DRAVALIN.CommonUtility;
using System.Data;
using DRAVALIN.Diagnostics;
using System.Windows.Forms;
using System.Reflection.Emit;

/********************************************************************************
				            MotionDevice.cs
 目    的：实现对一个运动控制器的使用方式，可供继承使用
   改  进：添加报警指示功能
*********************************************************************************/

namespace DRAVALIN.Device
{
	/// <summary>
	/// 运动控制器抽象类
	/// 实现对一个运动控制器的使用方式，通过继承获取预想的具体实现
	/// 集成了BaseDevice的基本功能，采用了XML方式访问属性
	/// </summary>
	public abstract class MotionDevice : UTBaseDevice
	{
		/// <summary>
		/// Zero status code for success, available to derived controllers for comparing driver
		/// return values.
		/// </summary>
		protected static readonly short ERR_NoError = 0;
		
		//get axis status delegate
		public delegate void DelegateOnGetAxisStatus(int aAxisNo, ushort Status);
		
		//get input port status delegate
		public delegate void DelegateOnGetIOStatus(ushort aIDI);
		
		//get position delegate
		public delegate void DelegateOnGetPosition(int aAxisNo, double Position);

		/// <summary>
		/// Bits of the status word that GetAxisStatus returns and OnGetAxisStatus reports. A word
		/// may hold several of them at once.
		/// </summary>
		[Flags]
		public enum EAxisStatus : ushort
		{
			/// <summary>
			/// Bits combine in one status word. For example, 0x0022 has HW_CW_LIMIT (0x0002) and
			/// SERVO_OFF (0x0020) both set, and (status &amp; 0x0020) != 0 detects servo-off
			/// whatever other bits are present.
			/// </summary>
			HW_CW_LIMIT_ERROR = 0x0001,
			HW_CW_LIMIT = 0x0002,
			HW_CCW_LIMIT = 0x0004,
			HW_HOME_LIMIT = 0x0008,
			INPOSION_ERROR = 0x0010,
			SERVO_OFF = 0x0020,
		}
		
		#region Element Names & Protected Members
		//marker attribute
		private const string ELEMENT_SPECIFICATT_AXISNUM = "AxisNum";
		/// <summary>
		/// AxisNum and FilePath are attributes of the device element itself. Both loaders read
		/// them, but neither update method writes them back.
		/// </summary>
		private const string ELEMENT_SPECIFICATT_FILEPATH = "FilePath";
		/// <summary>
		/// Name of each per-axis child element. Every attribute constant below is read from or
		/// written to one of these children, and the child is matched to its array entry by its
		/// Index attribute.
		/// </summary>
		private const string ELEMENT_SPECIFICATT_AXIS = "Axis";
		private const string ELEMENT_SPECIFICATT_INDEX = "Index";
		private const string ELEMENT_SPECIFICATT_AXISNAME = "Name";
		private const string ELEMENT_SPECIFICATT_REALNAME = "RealName";
		/// <summary>
		/// The speed and limit attributes from StartVel through NegativeLimit, except Accel and
		/// Decel, hold physical values in the file and are divided by Resolution on load.
		/// </summary>
		private const string ELEMENT_SPECIFICATT_STARTVEL = "StartVel";
		private const string ELEMENT_SPECIFICATT_MAXVEL = "MaxVel";
		private const string ELEMENT_SPECIFICATT_HOMESTARTVEL = "HomeStartVel";
		private const string ELEMENT_SPECIFICATT_HOMEVEL = "HomeVel";
		private const string ELEMENT_SPECIFICATT_SCANVEL = "ScanVel";
		private const string ELEMENT_SPECIFICATT_JOGSTARTVEL = "JogStartVel";
		private const string ELEMENT_SPECIFICATT_JOGMAXVEL = "JogMaxVel";
		private const string ELEMENT_SPECIFICATT_ACC = "Accel";
		private const string ELEMENT_SPECIFICATT_DEC = "Decel";
		private const string ELEMENT_SPECIFICATT_POSITIVELIMIT = "PositiveLimit";
		private const string ELEMENT_SPECIFICATT_NEGATIVELIMIT = "NegativeLimit";
		/// <summary>
		/// Resolution is the divisor for that conversion. ActualResolution and FASpeed are optional
		/// on load and default to the Resolution value and to 1000.
		/// </summary>
		private const string ELEMENT_SPECIFICATT_RESOLUTION = "Resolution";
		private const string ELEMENT_SPECIFICATT_ACTUALRESOLUTION = "ActualResolution";
		private const string ELEMENT_SPECIFICATT_FASPEED = "FASpeed";

        /// <summary>
        /// One entry per axis, indexed by the Index attribute, and AxisNum entries long after a
        /// load. The speed and limit fields hold values already divided by PulseResolution, while
        /// Accel and Decel stay as read.
        /// </summary>
        protected UTAxisVelocity[] m_Velocity;
		/// <summary>
		/// Per-axis position callbacks, indexed like m_Velocity. Nothing in this class allocates
		/// the array, so OnGetPosition registrations are dropped until a derived class sizes it.
		/// </summary>
		protected DelegateOnGetPosition[] m_DelegateOnGetPosition;
		/// <summary>
		/// Single callback slot; each registration replaces the previous one.
		/// </summary>
		protected DelegateOnGetIOStatus m_DelegateOnGetIOStatus;
		protected DelegateOnGetAxisStatus m_DelegateOnGetAxisStatus;
		protected int _lastMessage;
		#endregion Element Names & Protected Members

		#region Protected Variable
		/// <summary>
		/// Set from the AxisNum attribute on load, and it fixes the length of m_Velocity. It stays
		/// 0 before any load.
		/// </summary>
		protected int m_AxisNum;
		protected int m_CardNum;
		/// <summary>
		/// Read from the FilePath attribute on load. This class only stores it.
		/// </summary>
		protected string m_FilePath;
		#endregion Protected Variable

		#region Constructor & Destructor
		/// <summary>
		/// 运控类默认构造函数
		/// </summary>
		public MotionDevice()
            : base()
		{
		}

		/// <summary>
		/// Clears the velocity entries and position callbacks, drops the array and callback
		/// references, then releases the base device. The finalizer runs this as well, so it can
		/// execute after an explicit call; the null checks in this class let that second pass skip
		/// the arrays.
		/// </summary>
		public override void Dispose()
		{
			if(m_Velocity != null)
			{
				Array.Clear(m_Velocity,0,m_Velocity.Length);
			}
			m_Velocity = null;
			if(m_DelegateOnGetPosition != null)
			{
				Array.Clear(m_DelegateOnGetPosition, 0, m_DelegateOnGetPosition.Length);
			}
			m_DelegateOnGetPosition = null;
			m_DelegateOnGetIOStatus = null;
			m_DelegateOnGetAxisStatus = null;
			base.Dispose();
		}

		/// <summary>
		/// Runs Dispose during finalization, so the callbacks and arrays are released even when no
		/// explicit Dispose call was made.
		/// </summary>
		~MotionDevice()
		{
			Dispose();
		}
		#endregion Constructor & Destructor

		#region Public Method
		public override bool Initiate()
		{
			// Only defers to the base device; this class adds no start-up work of its own.
			return base.Initiate();
		}

		/// <summary>
		/// 从XmlElement节点初始化对象属性
		/// </summary>
		/// <param name="pXmlElement">XmlElement节点</param>
		/// <returns>true：成功；false：失败</returns>
		public override bool LoadFromElement(XmlElement pXmlElement)
		{
			// These XML overloads defer to UTBaseDevice. This class's own per-axis parsing lives
			// in the LoadSpecificAttribute and UpdateSpecificAttribute overrides further down.
			return base.LoadFromElement(pXmlElement);
		}

		/// <summary>
		/// 将对象属性保存成XmlElement节点
		/// </summary>
		/// <param name="pXmlElement">XmlElement节点</param>
		/// <returns>true：成功；false：失败</returns>
		public override bool SaveToElement(XmlElement pXmlElement)
		{
			return base.SaveToElement(pXmlElement);
		}

		/// <summary>
		/// 从XElement节点初始化对象属性(存储格式：One Association)
		/// </summary>
		/// <param name="pXElement">XElement节点</param>
		/// <returns>true：成功；false：失败</returns>
		public override bool LoadFromElement(XElement pXElement)
		{
			return base.LoadFromElement(pXElement);
		}

		/// <summary>
		/// 将对象属性保存成XElement节点(存储格式：One Association)
		/// </summary>
		/// <param name="pXElement">XElement节点</param>
		/// <returns>true：成功；false：失败</returns>
		public override bool SaveToElement(XElement pXElement)
		{
			return base.SaveToElement(pXElement);
		}

		/// <summary>
		/// 根据参数属性名称获取参数值
		/// </summary>
		/// <param name="aParameter">参数属性名称</param>
		/// <param name="aValue">参数属性值，须初始化</param>
		/// <returns>true：成功；false：失败</returns>
		public override bool GetParameter(String aParameter, ref Object aValue)
		{
			// No motion settings are exposed by name here, so every lookup falls to the base
			// device.
			return base.GetParameter(aParameter, ref aValue);
		}

		/// <summary>
		/// 根据参数属性名称设置参数值
		/// </summary>
		/// <param name="aParameter">参数属性名称</param>
		/// <param name="aValue">参数属性值</param>
		/// <returns>true：成功；false：失败</returns>
		public override bool SetParameter(String aParameter, Object aValue)
		{
			return base.SetParameter(aParameter, aValue);
		}

		public override iSetupForm GetSetupForm()
		{
			// There is no setup form at this level. Callers receive null unless a derived class
			// overrides this.
			return null;
		}

        /// <summary>
        /// 轴数
        /// </summary>
        public virtual int AxisNum
        {
            get { return m_AxisNum; }
        }

        /// <summary>
        /// 各轴加速度数组
        /// </summary>
        public virtual UTAxisVelocity[] Velocity
        {
            // Returns the live array, not a copy. Writes through it change what the next
            // UpdateSpecificAttribute call stores.
            get { return m_Velocity; }
        }

        /// <summary>
        /// 轴起始速度
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="Value">速度值</param>
        public virtual void AxisVelStart(int AxisNo, double Value)
        {
            // Stores Value as given, with no division by PulseResolution, so callers must pass it
            // already in resolution units. With 4 axes, AxisNo 4 or higher does nothing.
            if (m_Velocity != null && m_Velocity.Length > AxisNo)
                m_Velocity[AxisNo].StartVel = Value;
        }

        /// <summary>
        /// 轴最大速度
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="Value">速度值</param>
        public virtual void AxisVelMax(int AxisNo, double Value)
        {
            if (m_Velocity != null && m_Velocity.Length > AxisNo)
                m_Velocity[AxisNo].MaxVel = Value;
        }

        /// <summary>
        /// 轴加速时间
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="Value">速度值</param>
        public virtual void AxisAccelTime(int AxisNo, double Value)
        {
            // Accel and Decel are never scaled by resolution, both here and in the loaders and
            // savers.
            if (m_Velocity != null && m_Velocity.Length > AxisNo)
                m_Velocity[AxisNo].Accel = Value;
        }

        /// <summary>
        /// 轴减速时间
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="Value">速度值</param>
        public virtual void AxisDecelTime(int AxisNo, double Value)
        {
            if (m_Velocity != null && m_Velocity.Length > AxisNo)
                m_Velocity[AxisNo].Decel = Value;
        }

        /// <summary>
        /// JOG起始速度
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="Value">速度值</param>
        public virtual void AxisJogStart(int AxisNo, double Value)
        {
            if (m_Velocity != null && m_Velocity.Length > AxisNo)
                m_Velocity[AxisNo].JogStartVel = Value;
        }

        /// <summary>
        /// JOG最大速度
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="Value">速度值</param>
        public virtual void AxisJogMax(int AxisNo, double Value)
        {
            if (m_Velocity != null && m_Velocity.Length > AxisNo)
                m_Velocity[AxisNo].JogMaxVel = Value;
        }

        /// <summary>
        /// 回原点起始速度
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="Value">速度值</param>
        public virtual void AxisHomeStart(int AxisNo, double Value)
        {
            if (m_Velocity != null && m_Velocity.Length > AxisNo)
                m_Velocity[AxisNo].HomeStartVel = Value;
        }

        /// <summary>
        /// 回原点最大速度
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="Value">速度值</param>
        public virtual void AxisHomeMax(int AxisNo, double Value)
        {
            // HomeMaxVel is persisted under the HomeVel attribute name.
            if (m_Velocity != null && m_Velocity.Length > AxisNo)
                m_Velocity[AxisNo].HomeMaxVel = Value;
        }

        /// <summary>
        /// 脉冲当量
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="Value">速度值</param>
        public virtual void AxisPulseResultion(int AxisNo, double Value)	// 脉冲当量
        {
            // Value 5 becomes 0.005. Speeds already stored are not rescaled, so the next save
            // multiplies them by the new factor: a stored StartVel of 10000 saved with 0.005
            // writes 50.
            if (m_Velocity != null && m_Velocity.Length > AxisNo)
                m_Velocity[AxisNo].PulseResolution = Value / 1000;  //表示1/1000MM
        }

        /// <summary>
        /// 获取位置委托方法暴露接口
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        public virtual void OnGetPosition(int AxisNo, DelegateOnGetPosition aDelegateOnGetPosition)
        {
            // The callback is stored only when the array exists and AxisNo lies below its length;
            // otherwise it is silently ignored. Passing null clears that axis's slot.
            if (m_DelegateOnGetPosition != null && AxisNo < m_DelegateOnGetPosition.Length)
            {
                m_DelegateOnGetPosition[AxisNo] = aDelegateOnGetPosition;
            }
        }

        /// <summary>
        /// 获取IO的委托方法暴露接口
        /// </summary>
        public virtual void OnGetIOStatus(DelegateOnGetIOStatus aDelegateOnGetIOStatus)
        {
            // Replaces any earlier IO callback; passing null removes it.
            m_DelegateOnGetIOStatus = aDelegateOnGetIOStatus;
        }

        /// <summary>
        /// 获取轴状态的委托方法暴露接口
        /// </summary>
        public virtual void OnGetAxisStatus(DelegateOnGetAxisStatus aDelegateOnGetAxisStatus)
        {
            // Replaces any earlier axis-status callback; passing null removes it.
            m_DelegateOnGetAxisStatus = aDelegateOnGetAxisStatus;
        }
        #endregion Public Method

		#region Card Methods
        /// <summary>
        /// Hardware operations that every concrete controller implements. Nothing in this class
        /// calls any of them.
        /// </summary>
        public abstract bool CardInitial(ref int CardID_InBit, int Manual_ID = 0);
        public abstract bool Release();
        public abstract int GetLastMessage();
        public abstract int PulseOutMode(int AxisNo, PLS_OUTMODE pls_outmode);
        public abstract int PulseInpMode(int AxisNo, PLS_INPMODE pls_iptmode, int pls_logic);
        public abstract int FeedbackSource(int AxisNo, int Src);
        public abstract void SetPosition(int AxisNo, double Value);
        public abstract void SetCommand(int AxisNo, int Value);
        public abstract double GetPosition(int AxisNo);
        public abstract int GetCommand(int AxisNo);
        public abstract int GetPosErrCounter(int AxisNo);
        public abstract double GetPosTarget(int AxisNo);
        public abstract void ResetPosErrCounter(int AxisNo);
        public abstract void ResetPosTarget(int AxisNo, double Value);
        public abstract void EnableSoftLimit(int AxisNo, short Action);
        public abstract void DisableSoftLimit(int AxisNo);
        public abstract void SetSoftLimit(int AxisNo, int PlusLimit, int MinusLimit);
        public abstract void EnableSoftLimit(int AxisNo, int PlusLimit, int MinusLimit);
        public abstract void StopMove(int AxisNo);
        public abstract void Jog(int AxisNo, MOVE_DIR Direction);
        /// <summary>
        /// The short AbsMove and RelMove forms carry no speed profile, so each implementation
        /// chooses the speeds. The long forms pass StartVel, MaxVel, Acc and Dec explicitly.
        /// </summary>
        public abstract void AbsMove(int AxisNo, double Value);
        public abstract void AbsMove(int AxisNo, double Value, double StartVel, double MaxVel, double Acc, double Dec);
        public abstract void RelMove(int AxisNo, double Value);
        public abstract void RelMove(int AxisNo, double Value, double StartVel, double MaxVel, double Acc, double Dec);
        public abstract void AxisMoveRatio(int AxisNo, double Value);
        public abstract bool MotionDone(int AxisNo);
        public abstract void AxisLimitLogic(int AxisNo, int Value);
        public abstract void AxisLimitMode(int AxisNo, int Value);
        public abstract void AxisSetAlarm(int AxisNo, int alm_logic, int alm_mode);
        public abstract void StartCompareTrigger(int AxisNo, int[] DataArray);
        public abstract void StopCompareTrigger(int AxisNo);
        public abstract int HomeConfig(int AxisNo, int Mode, int Org_logic, int Ez_logic, int Ez_count, int Erc_out);
        /// <summary>
        /// An axis entry's FASpeed, which the loaders default to 1000, is the per-axis value of the
        /// same name as this speed argument.
        /// </summary>
        public abstract int HomeMove(int AxisNo, MOVE_DIR Dir, double dFASpeed);
        public abstract double GetVelocity(int AxisNo);

        /// <summary>
        /// 获取轴运动状态
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <returns>
        ///      轴状态：
        ///           0         表示电机正常停止或电机动作已退出
        ///           1         表示电机已经确认运动
        /// </returns>
        public abstract ushort GetAxisStatus(int AxisNo);

        /// <summary>
        /// 操作伺服
        /// </summary>
        /// <param name="AxisNo">轴号</param>
        /// <param name="value">1:伺服开 0:伺服关</param>
        /// <returns></returns>
        public abstract int ServoON(int AxisNo, int value);
        public abstract int IOOutput(int aPIN, bool value);
        public abstract int GetIOStatus();
        public abstract void IntCcontrol(int CardID, int value);
        public abstract void MotionIntFactor(int AxisNo, int value);
		#endregion Card Methods

        #region Support XmlElement Methods
        /// <summary>
		/// 通过XmlElement的特定属性加载对象确切属性
		/// </summary>
		/// <param name="pXmlElement">XmlElement节点</param>
		/// <returns>true：成功；false：失败</returns>
        protected override bool LoadSpecificAttribute(XmlElement pXmlElement)
        {
            // Stays false unless the whole load succeeds. Any exception is logged below and leaves
            // it false.
            bool blRet = false;

            if (null != pXmlElement)
            {
                try
                {
                    // Read first because it sizes the new array. A missing or non-numeric value
                    // throws, and the catch below turns that into a failed load.
                    m_AxisNum = Convert.ToInt32(pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_AXISNUM));
                    m_FilePath = pXmlElement.GetAttribute(ELEMENT_SPECIFICATT_FILEPATH);

                    // Selects direct Axis children by name. Their order does not matter, because
                    // each one carries its own Index.
                    XmlNodeList pXmlNodeList = pXmlElement.SelectNodes(ELEMENT_SPECIFICATT_AXIS);
                    // The old array is cleared and replaced by a fresh one with AxisNum entries.
                    // Axes that have no Axis element keep the new array's defaults and are not
                    // marked Active.
                    if (m_Velocity != null)
                    {
                        Array.Clear(m_Velocity, 0, m_Velocity.Length);
                    }
                    m_Velocity = null;
                    if (m_Velocity == null)
                    {
                        m_Velocity = new UTAxisVelocity[m_AxisNum];
                    }
                    for (int i = 0; i < pXmlNodeList.Count; i++)
                    {
                        // Index must lie in 0..AxisNum-1. With AxisNum 4, an Index of 4 throws and
                        // aborts the load, leaving the earlier axes already filled. A missing
                        // required attribute in this block throws and ends the load the same way.
                        int index = Convert.ToInt32(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_INDEX].Value);
                        m_Velocity[index].Active = true;
                        m_Velocity[index].Name = pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_AXISNAME].Value;
                        m_Velocity[index].RealName = pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_REALNAME].Value;
                        m_Velocity[index].StartVel = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_STARTVEL].Value);
                        m_Velocity[index].MaxVel = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_MAXVEL].Value);
                        m_Velocity[index].Accel = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_ACC].Value);
                        m_Velocity[index].Decel = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_DEC].Value);
                        m_Velocity[index].HomeStartVel = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_HOMESTARTVEL].Value);
                        m_Velocity[index].HomeMaxVel = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_HOMEVEL].Value);
                        m_Velocity[index].JogStartVel = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_JOGSTARTVEL].Value);
                        m_Velocity[index].JogMaxVel = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_JOGMAXVEL].Value);
                        m_Velocity[index].ScanVel = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_SCANVEL].Value);
                        m_Velocity[index].PositiveLimit = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_POSITIVELIMIT].Value);
                        m_Velocity[index].NegativeLimit = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_NEGATIVELIMIT].Value);
                        m_Velocity[index].PulseResolution = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_RESOLUTION].Value);
                        // When ActualResolution is absent it copies PulseResolution, so both
                        // fields hold the same divisor.
                        if(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_ACTUALRESOLUTION] != null)
                            m_Velocity[index].ActualResolution = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_ACTUALRESOLUTION].Value);
						else
                            m_Velocity[index].ActualResolution = m_Velocity[index].PulseResolution;
                        // FASpeed is optional and defaults to 1000, as in the XElement loader.
                        if(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_FASPEED] != null)
                            m_Velocity[index].FASpeed = Convert.ToDouble(pXmlNodeList[i].Attributes[ELEMENT_SPECIFICATT_FASPEED].Value);
                        else
                            m_Velocity[index].FASpeed = 1000;
                        // Converts the physical values just read into resolution units: StartVel
                        // 10 with Resolution 0.001 stores 10000. A Resolution of 0 gives infinity
                        // or NaN here rather than an exception.
                        m_Velocity[index].StartVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].MaxVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].HomeStartVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].HomeMaxVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].JogStartVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].JogMaxVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].ScanVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].PositiveLimit /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].NegativeLimit /= m_Velocity[index].PulseResolution;
                    }

                    // Reached only after every Axis element has been parsed.
                    blRet = true;
                }
                catch (Exception e)
                {
                    // Logs the innermost exception. m_Velocity keeps whatever entries were filled
                    // before the failure.
                    UtLogHandler.Instance().HandleLog(LOG_TYPE.LOG_ERROR, new UtException(e.GetBaseException().ToString()));
                }
            }

            return blRet;
        }

        /// <summary>
		/// 通过XmlElement的特定属性更新XmlElement节点
		/// </summary>
		/// <param name="pXmlElement">XmlElement节点</param>
		/// <returns>true：成功；false：失败</returns>
        protected override bool UpdateSpecificAttribute(XmlElement pXmlElement)
        {
            bool blRet = false;

            if (null != pXmlElement)
            {
                // Collected into an array first. Only Axis elements already present are updated;
                // none is added or removed, and Index itself is never rewritten.
                XmlElement[] Axis = pXmlElement.SelectNodes(ELEMENT_SPECIFICATT_AXIS).Cast<XmlElement>().ToArray();

                // With no loaded array the node is left untouched, yet the method still returns
                // true.
                if (null != m_Velocity)
                {
                    foreach (XmlElement pElement in Axis)
                    {
                        // Index must name an existing entry of m_Velocity. There is no try block
                        // here, so a bad or missing Index throws straight to the caller.
                        int index = Convert.ToInt32(pElement.Attributes[ELEMENT_SPECIFICATT_INDEX].Value);

                        // Reverses the loader's division: a stored 10000 times Resolution 0.001
                        // writes back 10.
                        double StartVel = m_Velocity[index].StartVel * m_Velocity[index].PulseResolution;
                        double MaxVel = m_Velocity[index].MaxVel * m_Velocity[index].PulseResolution;
                        double HomeStartVel = m_Velocity[index].HomeStartVel * m_Velocity[index].PulseResolution;
                        double HomeMaxVel = m_Velocity[index].HomeMaxVel * m_Velocity[index].PulseResolution;
                        double JogStartVel = m_Velocity[index].JogStartVel * m_Velocity[index].PulseResolution;
                        double JogMaxVel = m_Velocity[index].JogMaxVel * m_Velocity[index].PulseResolution;
                        double ScanVel = m_Velocity[index].ScanVel * m_Velocity[index].PulseResolution;
                        double PositiveLimit = m_Velocity[index].PositiveLimit * m_Velocity[index].PulseResolution;
                        double NegativeLimit = m_Velocity[index].NegativeLimit * m_Velocity[index].PulseResolution;

                        pElement.SetAttribute(ELEMENT_SPECIFICATT_AXISNAME, m_Velocity[index].Name);
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_REALNAME, m_Velocity[index].RealName);
                        // Each double passes through decimal before ToString, which writes plain
                        // digits such as 0.00001 instead of the 1E-05 that double formatting
                        // gives.
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_STARTVEL, Convert.ToDecimal(StartVel).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_MAXVEL, Convert.ToDecimal(MaxVel).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_HOMESTARTVEL, Convert.ToDecimal(HomeStartVel).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_HOMEVEL, Convert.ToDecimal(HomeMaxVel).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_JOGSTARTVEL, Convert.ToDecimal(JogStartVel).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_JOGMAXVEL, Convert.ToDecimal(JogMaxVel).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_SCANVEL, Convert.ToDecimal(ScanVel).ToString());
                        // Accel and Decel are written unscaled, matching how the loader reads
                        // them.
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_ACC, Convert.ToDecimal(m_Velocity[index].Accel).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_DEC, Convert.ToDecimal(m_Velocity[index].Decel).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_POSITIVELIMIT, Convert.ToDecimal(PositiveLimit).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_NEGATIVELIMIT, Convert.ToDecimal(NegativeLimit).ToString());
                        // Resolution is written as stored, so a value set through
                        // AxisPulseResultion is saved already divided by 1000.
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_RESOLUTION, Convert.ToDecimal(m_Velocity[index].PulseResolution).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_ACTUALRESOLUTION, Convert.ToDecimal(m_Velocity[index].ActualResolution).ToString());
                        pElement.SetAttribute(ELEMENT_SPECIFICATT_FASPEED, Convert.ToDecimal(m_Velocity[index].FASpeed).ToString());
                    }
                }

                blRet = true;
            }

            return blRet;
        }
        #endregion Support XmlElement Methods


        #region Support XElement Methods
        /// <summary>
		/// 通过XElement的特定属性加载对象确切属性
		/// </summary>
		/// <param name="pXElement">XElement节点</param>
		/// <returns>true：成功；false：失败</returns>
        protected override bool LoadSpecificAttribute(XElement pXElement)
        {
            // Same success rule as the XmlElement loader: false unless everything parses.
            bool blRet = false;

            if (null != pXElement)
            {
                try
                {
                    // Attribute returns null when an attribute is absent, so a missing AxisNum or
                    // FilePath throws and is logged. The XmlElement loader instead reads a missing
                    // FilePath as empty text.
                    m_AxisNum = Convert.ToInt32(pXElement.Attribute(ELEMENT_SPECIFICATT_AXISNUM).Value);
                    m_FilePath = pXElement.Attribute(ELEMENT_SPECIFICATT_FILEPATH).Value;

                    if (m_Velocity != null)
                    {
                        Array.Clear(m_Velocity, 0, m_Velocity.Length);
                    }
                    m_Velocity = null;
                    if (m_Velocity == null)
                    {
                        // Same fresh, AxisNum-sized array as the XmlElement path; axes with no
                        // Axis element stay at the defaults.
                        m_Velocity = new UTAxisVelocity[m_AxisNum];
                    }

                    // Elements picks only direct Axis children, the same set the XmlElement loader
                    // selects.
                    IEnumerable<XElement> Axis = pXElement.Elements(ELEMENT_SPECIFICATT_AXIS);
                    foreach (XElement pElement in Axis)
                    {
                        // Same Index range rule. An out-of-range or missing Index throws, is
                        // caught below, and leaves earlier axes filled.
                        int index = Convert.ToInt32(pElement.Attribute(ELEMENT_SPECIFICATT_INDEX).Value);
                        m_Velocity[index].Active = true;
                        m_Velocity[index].Name = pElement.Attribute(ELEMENT_SPECIFICATT_AXISNAME).Value;
                        m_Velocity[index].RealName = pElement.Attribute(ELEMENT_SPECIFICATT_REALNAME).Value;
                        m_Velocity[index].StartVel = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_STARTVEL).Value);
                        m_Velocity[index].MaxVel = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_MAXVEL).Value);
                        m_Velocity[index].Accel = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_ACC).Value);
                        m_Velocity[index].Decel = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_DEC).Value);
                        m_Velocity[index].HomeStartVel = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_HOMESTARTVEL).Value);
                        m_Velocity[index].HomeMaxVel = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_HOMEVEL).Value);
                        m_Velocity[index].JogStartVel = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_JOGSTARTVEL).Value);
                        m_Velocity[index].JogMaxVel = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_JOGMAXVEL).Value);
                        m_Velocity[index].ScanVel = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_SCANVEL).Value);
                        m_Velocity[index].PositiveLimit = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_POSITIVELIMIT).Value);
                        m_Velocity[index].NegativeLimit = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_NEGATIVELIMIT).Value);
                        m_Velocity[index].PulseResolution = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_RESOLUTION).Value);
                        // Missing ActualResolution falls back to PulseResolution, as in the
                        // XmlElement loader.
                        if (pElement.Attribute(ELEMENT_SPECIFICATT_ACTUALRESOLUTION) != null)
                            m_Velocity[index].ActualResolution = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_ACTUALRESOLUTION).Value);
                        else
                            m_Velocity[index].ActualResolution = m_Velocity[index].PulseResolution;
                        // FASpeed is optional in XElement configuration and defaults to 1000.
                        if (pElement.Attribute(ELEMENT_SPECIFICATT_FASPEED) != null)
                            m_Velocity[index].FASpeed = Convert.ToDouble(pElement.Attribute(ELEMENT_SPECIFICATT_FASPEED).Value);
                        else
                            m_Velocity[index].FASpeed = 1000;
                        // Same conversion as the XmlElement loader, so both formats give identical
                        // values in memory for identical attribute text.
                        m_Velocity[index].StartVel /=  m_Velocity[index].PulseResolution;
                        m_Velocity[index].MaxVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].HomeStartVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].HomeMaxVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].JogStartVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].JogMaxVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].ScanVel /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].PositiveLimit /= m_Velocity[index].PulseResolution;
                        m_Velocity[index].NegativeLimit /= m_Velocity[index].PulseResolution;
                    }

                    blRet = true;
                }
                catch (Exception e)
                {
                    // Logs the innermost exception and returns false.
                    UtLogHandler.Instance().HandleLog(LOG_TYPE.LOG_ERROR, new UtException(e.GetBaseException().ToString()));
                }
            }

            return blRet;
        }

        /// <summary>
		/// 通过XElement的特定属性更新XElement节点
		/// </summary>
		/// <param name="pXElement">XElement节点</param>
		/// <returns>true：成功；false：失败</returns>
        protected override bool UpdateSpecificAttribute(XElement pXElement)
        {
            bool blRet = false;

            if (null != pXElement)
            {
                // Only existing Axis children are updated. m_Velocity must already be loaded,
                // because any Axis child makes this loop read from it.
                IEnumerable<XElement> Axis = pXElement.Elements(ELEMENT_SPECIFICATT_AXIS);
                foreach (XElement pElement in Axis)
                {
                    // A bad or missing Index throws to the caller, since this method has no try
                    // block.
                    int index = Convert.ToInt32(pElement.Attribute(ELEMENT_SPECIFICATT_INDEX).Value);

                    // Multiplies back by PulseResolution so the file again holds physical values:
                    // stored 10000 at 0.001 writes 10.
                    double StartVel = m_Velocity[index].StartVel * m_Velocity[index].PulseResolution;
                    double MaxVel = m_Velocity[index].MaxVel * m_Velocity[index].PulseResolution;
                    double HomeStartVel = m_Velocity[index].HomeStartVel * m_Velocity[index].PulseResolution;
                    double HomeMaxVel = m_Velocity[index].HomeMaxVel * m_Velocity[index].PulseResolution;
                    double JogStartVel = m_Velocity[index].JogStartVel * m_Velocity[index].PulseResolution;
                    double JogMaxVel = m_Velocity[index].JogMaxVel * m_Velocity[index].PulseResolution;
                    double ScanVel = m_Velocity[index].ScanVel * m_Velocity[index].PulseResolution;
                    double PositiveLimit = m_Velocity[index].PositiveLimit * m_Velocity[index].PulseResolution;
                    double NegativeLimit = m_Velocity[index].NegativeLimit * m_Velocity[index].PulseResolution;

                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_AXISNAME, m_Velocity[index].Name);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_REALNAME, m_Velocity[index].RealName);
                    // SetAttributeValue formats doubles itself in XML form. The text can therefore
                    // differ from the XmlElement saver's decimal strings for the same value, for
                    // example 1E-05 against 0.00001.
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_STARTVEL, StartVel);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_MAXVEL, MaxVel);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_HOMESTARTVEL, HomeStartVel);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_HOMEVEL, HomeMaxVel);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_JOGSTARTVEL, JogStartVel);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_JOGMAXVEL, JogMaxVel);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_SCANVEL, ScanVel);
                    // Accel and Decel are written unscaled, as in the other saver.
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_ACC, m_Velocity[index].Accel);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_DEC, m_Velocity[index].Decel);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_POSITIVELIMIT, PositiveLimit);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_NEGATIVELIMIT, NegativeLimit);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_RESOLUTION, m_Velocity[index].PulseResolution);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_ACTUALRESOLUTION, m_Velocity[index].ActualResolution);
                    pElement.SetAttributeValue(ELEMENT_SPECIFICATT_FASPEED, m_Velocity[index].FASpeed);
                }

                // Returns true whenever the element is non-null, including when it has no Axis
                // children.
                blRet = true;
            }

            return blRet;
        }
        #endregion Support XElement Methods
    }
}
