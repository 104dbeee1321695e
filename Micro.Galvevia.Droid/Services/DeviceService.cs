/*
 * Gives the shared code, through DependencyService, the API level and package name read from the
 * platform; Close casts the Forms context to an Activity and finishes it together with the
 * activities below it in its task.
 */
using Android.App;
using Android.OS;
using Micro.Galvevia.Droid.Services;
using Micro.Galvevia.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(DeviceService))]
namespace Micro.Galvevia.Droid.Services
{
    public class DeviceService : IDevice
    {
        public int Brightness { get; set; }

        public int BrightnessMode { get; set; }

        /// <summary>
        /// The Android API level.
        /// </summary>
        public int Version => (int)Build.VERSION.SdkInt;

        public string PackageName => Android.App.Application.Context.PackageName;

        public void Close()
        {
            ((Activity)Forms.Context).FinishAffinity();
        }
    }
}
