// Stand-in for the Xam.Plugins.Settings package, which no registry serves here: values are kept in
// settings.json beside the program, so that they outlive a run as a phone's preferences do.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        /// <summary>
        /// The plugin's setters return a bool; these return nothing.
        /// </summary>
        void AddOrUpdateValue(string key, string value);
        void AddOrUpdateValue(string key, int value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings(Path.Combine(AppContext.BaseDirectory, "settings.json"));
    }

    class FileSettings : ISettings
    {
        readonly string _path;
        readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public FileSettings(string path)
        {
            _path = path;
            if (File.Exists(path))
                _values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (_values) return _values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            var value = GetValueOrDefault(key, null);
            return value == null ? defaultValue : int.Parse(value);
        }

        public void AddOrUpdateValue(string key, string value)
        {
            lock (_values)
            {
                _values[key] = value;
                File.WriteAllText(_path, JsonConvert.SerializeObject(_values));
            }
        }

        public void AddOrUpdateValue(string key, int value) => AddOrUpdateValue(key, value.ToString());
    }
}
