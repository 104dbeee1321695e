/*
 * Shows shared-code notifications as Android toasts of the description alone. A duration over two
 * seconds picks the long length, so 3 s gives Long while exactly 2 s gives Short, and the returned
 * task is already complete with false.
 */
using System;
using System.Threading.Tasks;
using Android.Widget;
using Micro.Galvevia.Droid.Services;
using Micro.Galvevia.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(ToastNotifier))]
namespace Micro.Galvevia.Droid.Services
{
    /// <summary>
    /// Android toasts show only the description and cannot be tapped.
    /// </summary>
    public class ToastNotifier : IToastNotifier
    {
        public Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null)
        {
            Toast.MakeText(Forms.Context, description, duration > TimeSpan.FromSeconds(2) ? ToastLength.Long : ToastLength.Short).Show();
            return Task.FromResult(false);
        }

        public void HideAll()
        {
        }
    }
}
