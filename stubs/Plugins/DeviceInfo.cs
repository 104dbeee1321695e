// Stand-in for Xam.Plugin.DeviceInfo (not served by any registry here): plain values of this machine.
using System;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Android
    }
}

namespace Plugin.DeviceInfo
{
    public class CrossDeviceInfo
    {
        public static CrossDeviceInfo Current { get; } = new CrossDeviceInfo();

        public Platform Platform => Platform.Android;

        public string Id => Environment.MachineName;

        public string Model => "stand-in";

        public string Version => Environment.OSVersion.Version.ToString();
    }
}
