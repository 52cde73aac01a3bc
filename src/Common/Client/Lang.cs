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
    /// Texts of the user interface, read from the translation file of the current language
    /// (Resources/Lang/{code}.json, whose "LanguageName" entry names the language). A top-level
    /// entry is either a text (looked up by its key) or a section of texts (looked up by section
    /// and key). An instance is one of the available languages.
    /// </summary>
    public class Lang
    {
        private const string LangFolderName = "Lang";
        private const string DefaultCode = "en";
        private const string LanguageNameKey = "LanguageName";

        private static string _current = DefaultCode;
        private static Lazy<JObject> _texts = new Lazy<JObject>(() => Load(DefaultCode));

        public string Code { get; private set; }
        public string Name { get; private set; }

        private static string LangFolder => Path.Combine(NSBundle.MainBundle.ResourcePath, LangFolderName);

        /// <summary>The languages that have a translation file, by code, in the order of their codes.</summary>
        public static Dictionary<string, Lang> AvailableLangs =>
            Directory.Exists(LangFolder)
                ? Directory.GetFiles(LangFolder, "*.json").Select(Path.GetFileNameWithoutExtension).OrderBy(code => code, StringComparer.Ordinal)
                    .ToDictionary(code => code, code => new Lang { Code = code, Name = (string)Load(code)[LanguageNameKey] ?? code })
                : new Dictionary<string, Lang>();

        /// <summary>The code of the language the texts are in; setting it loads that language's texts.</summary>
        public static string Current
        {
            get => _current;
            set
            {
                _current = value;
                _texts = new Lazy<JObject>(() => Load(value));
            }
        }

        /// <summary>The text of key, or the key itself when the translation file has none.</summary>
        public static string Translate(string key)
        {
            return Translate(key, key);
        }

        /// <summary>
        /// The text of key, or of the entry named second inside the section key. When neither
        /// exists, second is returned, so it serves as the default text.
        /// </summary>
        public static string Translate(string key, string second)
        {
            JToken entry = key == null ? null : _texts.Value[key];
            if (entry is JObject section)
            {
                entry = second == null ? null : section[second];
            }
            return entry?.Type == JTokenType.String ? (string)entry : second;
        }

        private static JObject Load(string code)
        {
            string path = Path.Combine(LangFolder, code + ".json");
            try
            {
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Log.Warning(e, "Translations could not be read from {Path}; default texts are shown", path);
                return new JObject();
            }
        }
    }
}
