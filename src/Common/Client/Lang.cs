using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;
using Newtonsoft.Json.Linq;
using Serilog;

namespace Common.Client
{
    /// <summary>
    /// Texts of the user interface, read from the translation files that ship in the program's
    /// Resources/Lang folder, one a language (en.json, fr.json…). A top-level entry is either a
    /// text (looked up by its key) or a section of texts (looked up by section and key); the
    /// entry "LanguageName" names the language in its own tongue.
    /// </summary>
    public class Lang
    {
        private const string LangFolderName = "Lang";
        private const string DefaultCode = "en";
        private const string LanguageNameKey = "LanguageName";

        private static readonly Lazy<Dictionary<string, Lang>> _availableLangs = new Lazy<Dictionary<string, Lang>>(LoadAll);
        private static string _current = DefaultCode;

        private readonly JObject _texts;

        private Lang(string code, JObject texts)
        {
            Code = code;
            _texts = texts;
            Name = (string)texts[LanguageNameKey] ?? code;
        }

        /// <summary>The language code, the name of its file: "en", "fr".</summary>
        public string Code { get; }

        public string Name { get; }

        /// <summary>The languages that have a translation file, by code, in the order of their codes.</summary>
        public static Dictionary<string, Lang> AvailableLangs => _availableLangs.Value;

        /// <summary>
        /// The code of the language the texts are shown in. A code without a translation file
        /// gives the default texts.
        /// </summary>
        public static string Current
        {
            get => _current;
            set => _current = value ?? DefaultCode;
        }

        /// <summary>The text of key, or the key itself when the translation file has none.</summary>
        public static string Translate(string key)
        {
            return Translate(key, key);
        }

        /// <summary>
        /// The text of key, or of the entry named keyInSection inside the section key. When neither
        /// exists, keyInSection is returned, so it serves as the default text.
        /// </summary>
        public static string Translate(string key, string keyInSection)
        {
            JToken entry = key == null || !AvailableLangs.TryGetValue(Current, out Lang lang) ? null : lang._texts[key];
            if (entry is JObject section)
            {
                entry = keyInSection == null ? null : section[keyInSection];
            }
            return entry?.Type == JTokenType.String ? (string)entry : keyInSection;
        }

        private static Dictionary<string, Lang> LoadAll()
        {
            string folder = Path.Combine(NSBundle.MainBundle.ResourcePath, LangFolderName);
            var langs = new Dictionary<string, Lang>();
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json") : new string[0];
            foreach (string path in files.OrderBy(f => f, StringComparer.Ordinal))
            {
                try
                {
                    string code = Path.GetFileNameWithoutExtension(path);
                    langs[code] = new Lang(code, JObject.Parse(File.ReadAllText(path)));
                }
                catch (Exception e)
                {
                    Log.Warning(e, "Translations could not be read from {Path}; default texts are shown", path);
                }
            }
            return langs;
        }
    }
}
