// Stand-in for BepInEx, the plug-in loader in the game: only what the plug-in uses.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute
    {
        public string GUID { get; } = GUID;
        public string Name { get; } = Name;
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            BepInPlugin info = GetType().GetCustomAttribute<BepInPlugin>();
            Config = new Configuration.ConfigFile(Path.Combine("BepInEx", "config", info.GUID + ".cfg"));
            Logger = new Logging.ManualLogSource(info.Name);
        }

        public Configuration.ConfigFile Config { get; }
        protected Logging.ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile(string path)
    {
        // Reads `key = value` under `[section]`; a missing file or key gives the default.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            object value = defaultValue;
            string current = null;
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : [])
            {
                string[] pair = line.Split('=', 2);
                if (line.Trim().StartsWith('['))
                    current = line.Trim().Trim('[', ']');
                else if (current == section && pair.Length == 2 && pair[0].Trim() == key)
                    value = Convert.ChangeType(pair[1].Trim(), typeof(T));
            }
            // A null AcceptableValues throws here, unlike BepInEx, where it is allowed. This stub
            // also never writes the file, while BepInEx saves bound entries with their defaults.
            return new ConfigEntry<T>((T)configDescription.AcceptableValues.Clamp(value));
        }
    }

    public class ConfigEntry<T>(T value)
    {
        /// <summary>
        /// This is read-only here, whereas BepInEx's ConfigEntry.Value can also be set.
        /// </summary>
        public T Value { get; } = value;
    }

    public class ConfigDescription(string description, AcceptableValueBase acceptableValues)
    {
        public AcceptableValueBase AcceptableValues { get; } = acceptableValues;
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
    }

    public class AcceptableValueRange<T>(T minValue, T maxValue) : AcceptableValueBase where T : IComparable
    {
        public override object Clamp(object value) =>
            minValue.CompareTo(value) > 0 ? minValue : maxValue.CompareTo(value) < 0 ? maxValue : value;
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");
        public void LogWarning(object data) => Console.WriteLine($"[Warning:{sourceName}] {data}");
    }
}
