// Stand-in for the Com.OneSignal package, which NuGet does not serve here: the push service's
// registration answers at once with a player id that stays the same for this device (a GUID
// from the MD5 of "player:" + CrossDeviceInfo.Current.Id) and an empty push token.
using System;
using System.Security.Cryptography;
using System.Text;
using Plugin.DeviceInfo;

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        /// <summary>Calls back before returning, with (player id, push token).</summary>
        public void IdsAvailable(Action<string, string> callback)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes("player:" + CrossDeviceInfo.Current.Id));
                callback(new Guid(hash).ToString(), "");
            }
        }
    }
}
