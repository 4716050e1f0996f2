// Stand-in for Plugin.Settings (Xam.Plugins.Settings), which no registry here serves: every value
// is kept in one JSON file in the app's data folder, so values survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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
        public static ISettings Current { get; } = new JsonFileSettings();

        private class JsonFileSettings : ISettings
        {
            /// <summary>
            /// The app's data folder, as the platform gives it (the home folder on Linux).
            /// </summary>
            private static string FilePath =>
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "settings.json");

            public T GetValueOrDefault<T>(string key, T defaultValue)
            {
                lock (this)
                {
                    var values = Read();
                    return values.TryGetValue(key, out var value) ? value.ToObject<T>() : defaultValue;
                }
            }

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                lock (this)
                {
                    var values = Read();
                    values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                    File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                    return true;
                }
            }

            private static Dictionary<string, JToken> Read() => File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JToken>();
        }
    }
}
