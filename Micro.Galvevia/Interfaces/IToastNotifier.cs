namespace Micro.Galvevia.Interfaces
{
    using System;
    using System.Threading.Tasks;

    public enum ToastNotificationType
    {
        Info,
        Success,
        Error,
        Warning
    }

    public interface IToastNotifier
    {
        /// <summary>
        /// Shows a notification.
        /// </summary>
        /// <returns>True if tapped, false if timeout.</returns>
        /// <param name="title">Title.</param>
        /// <param name="description">Description.</param>
        /// <param name="type">Type.</param>
        /// <param name="duration">Duration.</param>
        /// <param name="context">An object that should be passed to the invoked activity.</param>
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null);

        /// <summary>
        /// Hides all notifications.
        /// </summary>
        void HideAll();
    }
}
