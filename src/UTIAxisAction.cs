using System;
using System.Windows.Forms;
using DRAVALIN.CommonUtility;
using DRAVALIN.Diagnostics;

namespace DRAVALIN.Device
{
	/// <summary>
	/// Axis motion operations come in three forms each: blocking, IAsyncResult-based, and
	/// callback-based with separate complete and error callbacks.
	/// </summary>
	public interface UTIAxisAction
	{
		/// <summary>
		/// Synchronize MI Position
		/// </summary>
		/// <param name="Position">now position</param>
		/// <returns></returns>
		bool GetPosition(ref decimal Position);

		/// <summary>
		/// Asynchronize MI Position
		/// </summary>
		/// <returns></returns>
		IAsyncResult BeginGetPosition();

		/// <summary>
		/// Asynchronize MI Position
		/// </summary>
		/// <param name="CompeleteCallback">complete callback</param>
		/// <param name="ErrorCallback">error callback</param>
		/// <returns></returns>
		bool BeginGetPosition(AsyncCallback CompeleteCallback, AsyncCallback ErrorCallback);

		/// <summary>
		/// Synchronize MI Move
		/// </summary>
		/// <param name="Position">desired position</param>
		/// <returns></returns>
		bool Move(decimal Position);

		/// <summary>
		/// Asynchronize MI Move
		/// </summary>
		/// <param name="Position">desired position</param>
		/// <returns></returns>
		IAsyncResult BeginMove(decimal Position);

		/// <summary>
		/// Asynchronize MI Move
		/// </summary>
		/// <param name="Position">absolute position</param>
		/// <param name="CompeleteCallback">complete callback</param>
		/// <param name="ErrorCallback">error callback</param>
		/// <returns></returns>
		bool BeginMove(decimal Position, AsyncCallback CompeleteCallback, AsyncCallback ErrorCallback);

		/// <summary>
		/// Synchronize MI Return Update Machine Coordinate (Home First)
		/// </summary>
		/// <returns></returns>
		bool ReturnMachineHome();

		/// <summary>
		/// Asynchronize MI Return Update Machine Coordinate (Home First)
		/// </summary>
		/// <returns></returns>
		IAsyncResult BeginReturnMachineHome();

		/// <summary>
		/// Asynchronize MI Return Update Machine Coordinate (Home First)
		/// </summary>
		/// <param name="CompeleteCallback">complete callback</param>
		/// <param name="ErrorCallback">error callback</param>
		bool BeginReturnMachineHome(AsyncCallback CompeleteCallback, AsyncCallback ErrorCallback);



		/// <summary>
		/// IsAbs selects an absolute target when true and a relative distance when false.
		/// </summary>
		bool DoMove(decimal Position, bool IsAbs);


		/// <summary>
		/// The mode chooses which velocity profile applies, for example the jog or home speeds in
		/// UTAxisVelocity.
		/// </summary>
		void SetVelocity(MoveMode aMode);
		void SetHomeMode(short aMode);
		int SetTimeOut(int aTimeOut);
		void AlarmReset();
		void Stop();
	}
}
