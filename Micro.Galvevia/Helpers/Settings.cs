/*
 * Persists app preferences through the cross-platform settings plugin as static properties. Each
 * property reads its own key with a fallback default and writes straight back on set. Every value
 * lives under a separate key, so one setter never touches another entry. The file list is stored
 * as a JSON string that callers serialize and deserialize themselves, while counters, flags and
 * timestamps are stored as their own types.
 */
namespace Micro.Galvevia.Helpers
{
    using Micro.Galvevia.Models;
    using Newtonsoft.Json;
    using Plugin.Settings;
    using Plugin.Settings.Abstractions;
    using System;
    using System.Collections.Generic;

    public static class Settings
    {
        private const string FileListKey = "filelist";
        /// <summary>
        /// Used only to build FileList's fallback, so a first read returns the serialized empty
        /// list "[]" rather than null.
        /// </summary>
        private static readonly List<FileItem> FileListDefault = new List<FileItem>();
        private const string OrderByKey = "orderby";
        /// <summary>
        /// Ordering reads 0 until some value has been written.
        /// </summary>
        private static readonly int OrderByDefault = 0;
        private const string HasAdsKey = "hasads";
        /// <summary>
        /// HasAds reads true until false is stored.
        /// </summary>
        private static readonly bool HasAdsDefault = true;
        private const string UnlimitedKey = "unlimited";
        private static readonly bool UnlimitedDefault = false;
        private const string LastConvertedKey = "lastconverted";
        /// <summary>
        /// DateTime.MinValue stands for a never-set timestamp, so any real date compares as later
        /// than the default.
        /// </summary>
        private static readonly DateTime LastConvertedDefault = DateTime.MinValue;
        private const string LastShowRateAppKey = "lastshowrateapp";
        private static readonly DateTime LastShowRateAppDefault = DateTime.MinValue;
        private const string AppOpenCountKey = "appopencount";
        private static readonly int AppOpenCountDefault = 0;
        private const string CanShowRateAppKey = "canshowrateapp";
        private static readonly bool CanShowRateAppDefault = true;

        /// <summary>
        /// Resolved on every access rather than cached, so each property goes through the plugin's
        /// current instance.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        public static string FileList
        {
            get
            {
                // The default is serialized again on each read of a missing key, giving "[]". The
                // setter stores whatever string it receives and does not check that it is JSON.
                return AppSettings.GetValueOrDefault<string>(FileListKey, JsonConvert.SerializeObject(FileListDefault));
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>(FileListKey, value);
            }
        }

        public static int OrderBy
        {
            get
            {
                return AppSettings.GetValueOrDefault<int>(OrderByKey, OrderByDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue<int>(OrderByKey, value);
            }
        }

        public static bool HasAds
        {
            get
            {
                return AppSettings.GetValueOrDefault<bool>(HasAdsKey, HasAdsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue<bool>(HasAdsKey, value);
            }
        }

        public static bool IsUnlimited
        {
            get
            {
                return AppSettings.GetValueOrDefault<bool>(UnlimitedKey, UnlimitedDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue<bool>(UnlimitedKey, value);
            }
        }

        public static DateTime LastConverted
        {
            get
            {
                return AppSettings.GetValueOrDefault<DateTime>(LastConvertedKey, LastConvertedDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue<DateTime>(LastConvertedKey, value);
            }
        }

        public static DateTime LastShowRateApp
        {
            get
            {
                return AppSettings.GetValueOrDefault<DateTime>(LastShowRateAppKey, LastShowRateAppDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue<DateTime>(LastShowRateAppKey, value);
            }
        }

        public static int AppOpenCount
        {
            get
            {
                // Starts at 0. The property only stores what it is given, so counting up means
                // reading and then writing back the value plus one.
                return AppSettings.GetValueOrDefault<int>(AppOpenCountKey, AppOpenCountDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue<int>(AppOpenCountKey, value);
            }
        }

        public static bool CanShowRateApp
        {
            get
            {
                return AppSettings.GetValueOrDefault<bool>(CanShowRateAppKey, CanShowRateAppDefault);
            }
            // CanShowRateApp reads true until false is stored.
            set
            {
                AppSettings.AddOrUpdateValue<bool>(CanShowRateAppKey, value);
            }
        }
    }
}
