using System;
using System.IO;
using Foundation;
using Newtonsoft.Json.Linq;
using Serilog;

namespace Common.Client
{
    /// <summary>
    /// Texts of the user interface, read from the translation file that ships in the program's
    /// Resources/Lang folder. A top-level entry is either a text (looked up by its key) or a
    /// section of texts (looked up by section and key).
    /// </summary>
    public static class Lang
    {
        private const string LangFolderName = "Lang";
        private const string EnglishFileName = "en.json";

        private static readonly Lazy<JObject> _texts = new Lazy<JObject>(Load);

        /// <summary>The code of the language of the texts.</summary>
        public static string Current => Path.GetFileNameWithoutExtension(EnglishFileName);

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

        private static JObject Load()
        {
            string path = Path.Combine(NSBundle.MainBundle.ResourcePath, LangFolderName, EnglishFileName);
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
