using Plugin.DeviceInfo;

namespace torderex.edu.lb.extra
{
    /// <summary>
    /// The device's platform and model as the web service records them.
    /// </summary>
    public static class Device
    {
        public static string platform()
        {
            return CrossDeviceInfo.Current.Platform.ToString();
        }

        public static string nameversion()
        {
            return CrossDeviceInfo.Current.Model + "-" + CrossDeviceInfo.Current.Version;
        }
    }
}
