using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Locale
{
    /// <summary>
    /// Texts of the game by key, from Resources/Localization.txt ("key=text" a line). A missing key
    /// shows as itself.
    /// </summary>
    public class LocalizationDB
    {
        public static readonly LocalizationDB Instance = new LocalizationDB();

        private readonly Dictionary<string, string> strings = ((TextAsset)Resources.Load("Localization")).text.Split('\n')
            .Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1).Trim());

        public string GetStringByKey(string key)
        {
            string text;
            return strings.TryGetValue(key, out text) ? text : key;
        }
    }
}
