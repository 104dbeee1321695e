namespace Micro.Galvevia.Interfaces
{
    using System;

    /// <summary>
    /// This interface gets extended in the platform specific projects to retrieve device level information and actions.
    /// </summary>
    public interface IDevice
    {
        int Brightness { get; set; }

        int BrightnessMode { get; set; }

        /// <summary>
        /// An integer, so implementations must reduce the OS version to one number.
        /// </summary>
        int Version { get; }

        string PackageName { get; }

        void Close();
    }
}
