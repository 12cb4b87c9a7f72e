using DRAVALIN.CommonUtility;

namespace DRAVALIN.Device
{
	public enum PLS_INPMODE
	{
		A_B_1X = 0,		// A-B quadruature mode 1X
		A_B_2X = 1,		// A-B quadruature mode 2X
		A_B_4X = 2,		// A-B quadruature mode 4X
		CW_CCW = 3,		// CW-CCW mode
	}
	public enum PLS_OUTMODE
	{
		OUT_DIR_FE_H = 0,	// FallingEdge, active high
		OUT_DIR_RE_H = 1,	// RisingEdge , active high
		OUT_DIR_FE_L = 2,	// FallingEdge, active low
		OUT_DIR_RE_L = 3,	// RisingEdge , active low
		CW_CCW_FE = 4,		// CW-CCW FallingEdge
		CW_CCW_RE = 5,		// CW-CCW RisingEdge
	}
	public enum MOVE_DIR
	{
		DIR_POSITIVE = 0,
		DIR_NEGATIVE = 1,
	}
	public enum MoveMode
	{
		MOVE = 0,
		HOME = 1,
		JOG =2,
		STOP = 3,
	}
	/// <summary>
	/// Per-axis motion profile. The separate start and max velocities for normal, jog and home
	/// moves are selected through MoveMode.
	/// </summary>
	public struct UTAxisVelocity
	{
		public bool Active;
		public string Name;
		public string RealName;
		public double StartVel;
		public double MaxVel;
		public double Accel;
		public double Decel;
		public double JogStartVel;
		public double JogMaxVel;
		public double HomeStartVel;
		public double HomeMaxVel;
		public double ScanVel;
		public double PulseResolution;
		public double ActualResolution;
		public double PositiveLimit;
		public double NegativeLimit;
		public double FASpeed;
	}

	/// <summary>
	/// The value 1 is unused, so these numbers must not be treated as contiguous indices.
	/// </summary>
	public enum PROPERTY_NAME
	{
		None = -1,
		Gain = 0,               // gain power
		Exposure = 2,           // exposure
		WhiteBalanceRed = 3,   // white balance red
		WhiteBalanceBlue = 4,  // white balance blue
		WhiteBalanceGreen = 5, // white balance green
	}
	public interface UTDeviceCreatorInterface
	{
		UTBaseDevice CreateInstance();
	}
}
