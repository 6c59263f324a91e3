/*
 * Runs the libraries end to end in one process. It stores and reads a setting, signs in and lists
 * pharmacies against a local backend that serves replies from a folder, then opens, mutes and
 * closes a video session. The backend exists only inside the using block.
 * ServiceConfiguration.BaseAddress must point at it before the first service call, and the video
 * steps after the block make no backend calls.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Backend.Stub;
using DORVINIX.Mobile.Core;
using Mobile.DAL.Common;
using Mobile.SAL.Common.ServiceAccess;

namespace Mobile.Example
{
    /// <summary>
    /// One short run of the libraries as the app would call them: a stored setting, a sign-in and the
    /// patient's pharmacies from the backend stand-in, and a video session on the TokBox stand-in.
    /// </summary>
    public static class Program
    {
        public static async Task Main()
        {
            var settings = new SystemConfiguration();
            settings.Set("server", "127.0.0.1");
            Console.WriteLine("Stored setting: server = {0}", settings.Get("server"));

            using (var backend = new BackendServer(Path.Combine(AppContext.BaseDirectory, "replies")))
            {
                backend.Start();
                // Service addresses are built from this value on every read, so it must be set
                // before LoginService makes its call.
                ServiceConfiguration.BaseAddress = backend.BaseAddress;

                var login = await new LoginService().LogIn("ann.lee", "secret", "1.0", false, null);
                // If UserInfo is null, this line prints an empty id instead of throwing, and the
                // pharmacy call below then receives a null patient id.
                Console.WriteLine("Signed in: {0}, user id {1}", login.Successful, login.UserInfo?.UserIdEncrypted);

                var pharmacies = await new PharmacyService("ann.lee", "secret").GetPatientPharmacies(login.UserInfo?.PatientIdEncrypted);
                Console.WriteLine("Pharmacies ({0}):", pharmacies.Successful ? "ok" : "failed");
                foreach (var pharmacy in pharmacies.Pharmacies)
                {
                    Console.WriteLine("  {0}: {1}, {2}, {3}", pharmacy.PharmacyId, pharmacy.Name, pharmacy.Address1, pharmacy.City);
                }
            }

            // VideoManager is used through its shared Instance, so the handlers attached here stay
            // on that one object.
            var video = VideoManager.Instance;
            video.OnSessionConnected += (s, e) => Console.WriteLine("Video: session connected, user {0}", e.UserId);
            video.OnSessionDisconnected += (s, e) => Console.WriteLine("Video: session disconnected");
            video.SetLocalVideoView("2", new BaseVideoView { UserId = "2" });
            video.InitPlatform(new Context(), "session-1", "api-key", "session-token", null);
            video.MuteAudio();
            Console.WriteLine("Video: muted, publishing audio = {0}", video.PublishingAudio);
            // The session is disconnected before the platform is destroyed, and the last line
            // prints the state VideoManager reports after both steps.
            video.Disconnect();
            video.DestroyPlatform();
            Console.WriteLine("Video: platform destroyed, state {0}", video.VideoState);
        }
    }
}
