using System;
using System.Threading.Tasks;
using Com.OneSignal;
using Plugin.DeviceInfo;

namespace torderex.edu.lb
{
    public partial class App
    {
        /// <summary>
        /// The phone's start: registers the device with the push service and the school, keeps its
        /// settings row, then opens the app as the saved member (MemberId -1 when signed out) in
        /// the saved language (1 when unset).
        /// </summary>
        public static async Task<App> Start()
        {
            LocalDatabase db = new LocalDatabase(new ConnectionManager().getConnection());
            string deviceid = CrossDeviceInfo.Current.Id;
            var player = new TaskCompletionSource<string>();
            OneSignal.Current.IdsAvailable((playerid, pushtoken) => player.TrySetResult(playerid));
            string playerid = await player.Task;
            await Core.register(deviceid, playerid, extra.Device.platform(), extra.Device.nameversion());
            var settings = db.GetSettings();
            if (settings.Count == 0)
            {
                settings.Add(new Settings { DeviceId = deviceid, PlayerId = playerid, LanguageId = 1, DateCreated = DateTime.Now });
                db.SaveSettings(settings[0]);
            }
            var profiles = db.GetUserProfile();
            UserProfile member = profiles.Count > 0 ? profiles[0] : new UserProfile { MemberId = -1 };
            int lang = settings[0].LanguageId;
            return new App(member, lang == 0 ? 1 : lang);
        }
    }
}
