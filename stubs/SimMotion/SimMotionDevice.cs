// Stand-in for a motion control card: it keeps each axis in memory and computes it from the calls
// it gets. Moves are instant; a jog runs at the axis's JogMaxVel until StopMove or a soft limit.
using System;
using System.Threading;
using DRAVALIN.CommonUtility;
using DRAVALIN.Device;
using DRAVALIN.Diagnostics;

namespace SimMotion
{
    /// <summary>
    /// Keeps every axis in arrays sized by Initiate, so axis calls need Initiate first and an
    /// AxisNo from 0 to AxisNum - 1. Moves from the caller and the timer thread's Report share
    /// m_Lock. Each 50 ms tick, Report moves a jogging axis by JogMaxVel × 50 / 1000; for example,
    /// a JogMaxVel of 400 gives 20 per tick. When the soft-limit clamp shortens that step, Report
    /// clears the jog. It then passes every axis's status and position to the registered callbacks.
    /// Dispose, Close, Release and a repeated Initiate stop the timer first. Speed and acceleration
    /// arguments are ignored, and the calls in the last region only return success or zero.
    /// </summary>
    public class SimMotionDevice : MotionDevice
    {
        /// <summary>
        /// Milliseconds between two reports of every axis's status and position.
        /// </summary>
        private const int REPORT_INTERVAL = 50;

        #region data members
        private readonly object m_Lock = new object();
        private readonly object m_TickLock = new object();
        private Timer m_Timer;
        /// <summary>
        /// Per-axis state in pulses, sized by Initiate.
        /// </summary>
        private double[] m_Position;
        private int[] m_Command;
        private int[] m_JogDirection;
        private bool[] m_Servo;
        private bool[] m_SoftLimit;
        private int[] m_PlusLimit;
        private int[] m_MinusLimit;
        #endregion

        #region constructor, dispose
        public override void Dispose()
        {
            StopReports();
            base.Dispose();
        }
        #endregion

        #region public functions
        /// <summary>
        /// Sizes the per-axis state and callbacks, then starts reporting every axis.
        /// </summary>
        public override bool Initiate()
        {
            StopReports();
            m_Position = new double[m_AxisNum];
            m_Command = new int[m_AxisNum];
            m_JogDirection = new int[m_AxisNum];
            m_Servo = new bool[m_AxisNum];
            m_SoftLimit = new bool[m_AxisNum];
            m_PlusLimit = new int[m_AxisNum];
            m_MinusLimit = new int[m_AxisNum];
            m_DelegateOnGetPosition = new DelegateOnGetPosition[m_AxisNum];
            m_Timer = new Timer(Report, null, REPORT_INTERVAL, REPORT_INTERVAL);
            return base.Initiate();
        }
        public override void Close()
        {
            StopReports();
            base.Close();
        }
        public override bool Release()
        {
            StopReports();
            return true;
        }
        public override iSetupForm GetSetupForm()
        {
            MotionSetupForm form = new MotionSetupForm();
            form.SetMotionStage(this);
            return form;
        }

        public override void SetPosition(int AxisNo, double Value) { m_Position[AxisNo] = Value; }
        public override void SetCommand(int AxisNo, int Value) { m_Command[AxisNo] = Value; }
        public override double GetPosition(int AxisNo) { return m_Position[AxisNo]; }
        public override int GetCommand(int AxisNo) { return m_Command[AxisNo]; }
        public override bool MotionDone(int AxisNo) { return 0 == m_JogDirection[AxisNo]; }

        public override void AbsMove(int AxisNo, double Value)
        {
            MoveTo(AxisNo, Value);
        }
        public override void AbsMove(int AxisNo, double Value, double StartVel, double MaxVel, double Acc, double Dec)
        {
            MoveTo(AxisNo, Value);
        }
        public override void RelMove(int AxisNo, double Value)
        {
            MoveTo(AxisNo, m_Position[AxisNo] + Value);
        }
        public override void RelMove(int AxisNo, double Value, double StartVel, double MaxVel, double Acc, double Dec)
        {
            MoveTo(AxisNo, m_Position[AxisNo] + Value);
        }
        public override void Jog(int AxisNo, MOVE_DIR Direction)
        {
            m_JogDirection[AxisNo] = (MOVE_DIR.DIR_POSITIVE == Direction) ? 1 : -1;
        }
        public override void StopMove(int AxisNo)
        {
            m_JogDirection[AxisNo] = 0;
        }

        /// <summary>
        /// Enables the soft limits at the axis's PositiveLimit and NegativeLimit.
        /// </summary>
        public override void EnableSoftLimit(int AxisNo, short Action)
        {
            EnableSoftLimit(AxisNo, (int)m_Velocity[AxisNo].PositiveLimit, (int)m_Velocity[AxisNo].NegativeLimit);
        }
        public override void EnableSoftLimit(int AxisNo, int PlusLimit, int MinusLimit)
        {
            SetSoftLimit(AxisNo, PlusLimit, MinusLimit);
            m_SoftLimit[AxisNo] = true;
        }
        public override void SetSoftLimit(int AxisNo, int PlusLimit, int MinusLimit)
        {
            m_PlusLimit[AxisNo] = PlusLimit;
            m_MinusLimit[AxisNo] = MinusLimit;
        }
        public override void DisableSoftLimit(int AxisNo)
        {
            m_SoftLimit[AxisNo] = false;
        }

        public override int ServoON(int AxisNo, int value)
        {
            m_Servo[AxisNo] = (1 == value);
            return ERR_NoError;
        }

        /// <summary>
        /// Servo off, at or past an enabled soft limit, and at home (position 0).
        /// </summary>
        public override ushort GetAxisStatus(int AxisNo)
        {
            EAxisStatus status = 0;
            double position = m_Position[AxisNo];

            if (!m_Servo[AxisNo]) status |= EAxisStatus.SERVO_OFF;
            if (m_SoftLimit[AxisNo] && position >= m_PlusLimit[AxisNo]) status |= EAxisStatus.HW_CW_LIMIT;
            if (m_SoftLimit[AxisNo] && position <= m_MinusLimit[AxisNo]) status |= EAxisStatus.HW_CCW_LIMIT;
            if (0 == position) status |= EAxisStatus.HW_HOME_LIMIT;

            return (ushort)status;
        }
        #endregion

        #region calls this card does nothing for
        public override bool CardInitial(ref int CardID_InBit, int Manual_ID = 0) { return true; }
        public override int GetLastMessage() { return _lastMessage; }
        public override int PulseOutMode(int AxisNo, PLS_OUTMODE pls_outmode) { return ERR_NoError; }
        public override int PulseInpMode(int AxisNo, PLS_INPMODE pls_iptmode, int pls_logic) { return ERR_NoError; }
        public override int FeedbackSource(int AxisNo, int Src) { return ERR_NoError; }
        public override int GetPosErrCounter(int AxisNo) { return 0; }
        public override double GetPosTarget(int AxisNo) { return 0; }
        public override void ResetPosErrCounter(int AxisNo) { }
        public override void ResetPosTarget(int AxisNo, double Value) { }
        public override void AxisMoveRatio(int AxisNo, double Value) { }
        public override void AxisLimitLogic(int AxisNo, int Value) { }
        public override void AxisLimitMode(int AxisNo, int Value) { }
        public override void AxisSetAlarm(int AxisNo, int alm_logic, int alm_mode) { }
        public override void StartCompareTrigger(int AxisNo, int[] DataArray) { }
        public override void StopCompareTrigger(int AxisNo) { }
        public override int HomeConfig(int AxisNo, int Mode, int Org_logic, int Ez_logic, int Ez_count, int Erc_out) { return ERR_NoError; }
        public override int HomeMove(int AxisNo, MOVE_DIR Dir, double dFASpeed) { return ERR_NoError; }
        public override double GetVelocity(int AxisNo) { return 0; }
        public override int IOOutput(int aPIN, bool value) { return ERR_NoError; }
        public override int GetIOStatus() { return 0; }
        public override void IntCcontrol(int CardID, int value) { }
        public override void MotionIntFactor(int AxisNo, int value) { }
        #endregion

        #region private functions
        /// <summary>
        /// Ends a jog and puts command and position at the target, held inside enabled soft limits.
        /// </summary>
        private void MoveTo(int AxisNo, double Target)
        {
            lock (m_Lock) {
                m_JogDirection[AxisNo] = 0;
                m_Position[AxisNo] = Clamp(AxisNo, Target);
                m_Command[AxisNo] = (int)m_Position[AxisNo];
            }
        }
        private double Clamp(int AxisNo, double Target)
        {
            if (m_SoftLimit[AxisNo]) {
                Target = Math.Min(Math.Max(Target, m_MinusLimit[AxisNo]), m_PlusLimit[AxisNo]);
            }
            return Target;
        }
        private void StopReports()
        {
            if (null != m_Timer) {
                m_Timer.Dispose();
                m_Timer = null;
            }
        }

        /// <summary>
        /// Advances each jog, then reports every axis's status and position and the I/O word to
        /// the registered callbacks. A tick that finds the last one still running is skipped.
        /// </summary>
        private void Report(object aState)
        {
            if (!Monitor.TryEnter(m_TickLock)) return;
            try {
                for (int i = 0; i < m_AxisNum; i++) {
                    lock (m_Lock) {
                        if (0 != m_JogDirection[i]) {
                            double target = m_Position[i] + m_JogDirection[i] * m_Velocity[i].JogMaxVel * REPORT_INTERVAL / 1000;
                            m_Position[i] = Clamp(i, target);
                            m_Command[i] = (int)m_Position[i];
                            if (m_Position[i] != target) m_JogDirection[i] = 0;
                        }
                    }
                    DelegateOnGetAxisStatus onStatus = m_DelegateOnGetAxisStatus;
                    if (null != onStatus) onStatus(i, GetAxisStatus(i));
                    DelegateOnGetPosition[] onPosition = m_DelegateOnGetPosition;
                    if (null != onPosition && null != onPosition[i]) onPosition[i](i, GetPosition(i));
                }
                DelegateOnGetIOStatus onIO = m_DelegateOnGetIOStatus;
                if (null != onIO) onIO((ushort)GetIOStatus());
            }
            catch (Exception ex) {
                UtLogHandler.Instance().HandleLog(LOG_TYPE.ERROR, ex, "Error");
            }
            finally {
                Monitor.Exit(m_TickLock);
            }
        }
        #endregion
    }
}
