// Stand-in for a motion control card: the plug-in's creator, found by UTDeviceManager through its GUID.
using System.Runtime.InteropServices;
using DRAVALIN.Device;

namespace SimMotion
{
    [Guid("76306A34-84D1-4491-A816-E83BEC9F3ECB")]
    public class SimMotionCreator : UTDeviceCreatorInterface
    {
        public UTBaseDevice CreateInstance()
        {
            return new SimMotionDevice();
        }
    }
}
