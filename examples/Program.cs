using System;
using System.IO;
using DRAVALIN.CommonUtility;

namespace DRAVALIN.Device.Example
{
    /// <summary>
    /// Uses the library as an application does: loads a device configuration, initiates the
    /// devices, prints them, shows each device's setup form and, once the forms are closed,
    /// disposes the manager, which saves the file back.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string file = (args.Length > 0) ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices.xml");
            UTDeviceManager manager = new UTDeviceManager();

            Console.WriteLine("Load {0}: {1}", file, manager.LoadFormFile(file));
            Console.WriteLine("Initialize: {0}", manager.Initialize());
            for (int i = 0; i < manager.DeviceCount; i++) {
                UTBaseDevice device = manager.GetDevice(i);
                Console.WriteLine("Device {0} ({1}): {2}, {3}, Active {4}", device.ID, device.PlugInName, device.Name, device.Description, device.Active);

                MotionDevice motion = device as MotionDevice;
                for (int axis = 0; null != motion && axis < motion.AxisNum; axis++) {
                    UTAxisVelocity velocity = motion.Velocity[axis];
                    Console.WriteLine("  Axis {0}: {1}, MaxVel {2} mm/s", axis, velocity.Name, velocity.MaxVel * velocity.PulseResolution);
                }
            }
            for (int i = 0; i < manager.DeviceCount; i++) {
                iSetupForm form = manager.GetDevice(i).GetSetupForm();
                if (null != form) form.ShowDialog(null);
            }
            manager.Dispose();
        }
    }
}
