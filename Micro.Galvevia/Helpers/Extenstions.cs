/*
 * Shows a string as a toast. The call is moved to the main thread, where the registered
 * IToastNotifier, if there is one, displays it.
 */
using System;
using Micro.Galvevia.Interfaces;
using Xamarin.Forms;

namespace Micro.Galvevia.Helpers
{
    public static class Extenstions
    {
        /// <summary>
        /// The title defaults to the type name in upper case, for example "INFO", and the duration
        /// is given in seconds.
        /// </summary>
        public static void ToToast(this string message,
            ToastNotificationType type = ToastNotificationType.Info,
            string title = null, float duration = 2.5f) =>
            Device.BeginInvokeOnMainThread(() =>
                DependencyService.Get<IToastNotifier>()?.Notify(type, title ?? type.ToString().ToUpper(), message,
                    TimeSpan.FromSeconds(duration)));
    }
}
