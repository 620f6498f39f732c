// Stand-in for the Xam.Plugin.DeviceInfo package (Plugin.DeviceInfo), which NuGet does not serve
// here: CrossDeviceInfo.Current describes this machine (its machine id, name and OS version) and
// the platform Xamarin.Forms reports.
using System;
using System.IO;

namespace Plugin.DeviceInfo
{
    public enum Platform
    {
        Unknown,
        Android,
        iOS,
        WindowsPhone,
        Windows,
        Tizen,
        macOS
    }

    public static class CrossDeviceInfo
    {
        public static DeviceInfoImplementation Current { get; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation
    {
        /// <summary>The content of /etc/machine-id when readable, else the machine name.</summary>
        public string Id
        {
            get
            {
                try
                {
                    string id = File.ReadAllText("/etc/machine-id").Trim();
                    if (id != "")
                        return id;
                }
                catch (Exception)
                {
                }
                return Environment.MachineName;
            }
        }

        /// <summary>
        /// Xamarin.Forms' RuntimePlatform when it names one of the values, else Unknown (also
        /// before Forms is started, when RuntimePlatform throws).
        /// </summary>
        public Platform Platform
        {
            get
            {
                try
                {
                    string name = Xamarin.Forms.Device.RuntimePlatform;
                    if (name != null && Enum.IsDefined(typeof(Platform), name))
                        return (Platform)Enum.Parse(typeof(Platform), name);
                }
                catch (Exception)
                {
                }
                return Platform.Unknown;
            }
        }

        public string Model
        {
            get { return Environment.MachineName; }
        }

        public string Version
        {
            get { return Environment.OSVersion.Version.ToString(); }
        }
    }
}
