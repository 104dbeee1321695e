/*
 * Android's launching activity: on creation it sets up Xamarin.Forms with itself as the context
 * before the shared App is built, and then shows that App.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Micro.Galvevia.Droid
{
    [Activity(Label = "Micro Galvevia", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
