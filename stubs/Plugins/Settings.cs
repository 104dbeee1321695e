// Stand-in for Xam.Plugins.Settings (not served by any registry here): the values persist across
// starts in settings.json under the device storage; each is kept as JSON, so a DateTime keeps its Kind.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);

        bool AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    internal class SettingsImplementation : ISettings
    {
        private static string FilePath => Path.Combine(DeviceStorage.Root, "settings.json");

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            lock (this)
            {
                return Load().TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<T>(json) : defaultValue;
            }
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (this)
            {
                var values = Load();
                values[key] = JsonConvert.SerializeObject(value);
                Directory.CreateDirectory(DeviceStorage.Root);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                return true;
            }
        }

        private static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }
    }
}
