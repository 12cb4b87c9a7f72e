using System.Threading;
using Xunit;

namespace DRAVALIN.Device.Tests
{
    public class MotionDeviceTests
    {
        [Fact]
        public void PulseResolutionIsTakenInMicrometresAndAxesPastTheEndAreIgnored()
        {
            string file;
            UTDeviceManager manager = StandIn.Load(out file);
            try {
                MotionDevice motion = (MotionDevice)manager.GetDevice(0);
                // Resolution is given in micrometres: 2 becomes 0.002 per pulse for axis 1, while
                // axis 0 keeps the file's 0.001.
                motion.AxisPulseResultion(1, 2);
                motion.AxisJogMax(1, 123);
                // Axis 2 is past the end of the two-axis card; these calls change nothing, and
                // Velocity stays two long.
                motion.AxisPulseResultion(2, 5);
                motion.AxisVelMax(2, 5);
                Assert.Equal(0.002, motion.Velocity[1].PulseResolution, 12);
                Assert.Equal(123, motion.Velocity[1].JogMaxVel);
                Assert.Equal(0.001, motion.Velocity[0].PulseResolution, 12);
                Assert.Equal(2, motion.Velocity.Length);
            }
            finally {
                manager.Dispose();
            }
        }

        [Fact]
        public void CallbacksReportPositionIOAndStatus()
        {
            string file;
            UTDeviceManager manager = StandIn.Load(out file);
            try {
                MotionDevice motion = (MotionDevice)manager.GetDevice(0);
                ManualResetEvent atTarget = new ManualResetEvent(false);
                ManualResetEvent servoOff = new ManualResetEvent(false);
                ManualResetEvent io = new ManualResetEvent(false);
                motion.OnGetPosition(1, (axis, position) => { if (1 == axis && 2500 == position) atTarget.Set(); });
                // Registering for axis 5, beyond the card's axes, is accepted without an
                // exception.
                motion.OnGetPosition(5, (axis, position) => { });
                motion.OnGetAxisStatus((axis, status) => {
                    // The status word is a bit set; SERVO_OFF is tested by masking.
                    if (1 == axis && (status & (ushort)MotionDevice.EAxisStatus.SERVO_OFF) != 0) servoOff.Set();
                });
                motion.OnGetIOStatus(word => io.Set());

                motion.AbsMove(1, 2500);
                // Each event is waited on separately, so a missing callback fails its own assert.
                Assert.True(atTarget.WaitOne(5000));
                Assert.True(servoOff.WaitOne(5000));
                Assert.True(io.WaitOne(5000));
            }
            finally {
                manager.Dispose();
            }
        }
    }
}
