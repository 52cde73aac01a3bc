using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;

namespace Common.Client.Settings
{
    /// <summary>
    /// Settings kept in settings.json next to the program. The service address comes from the
    /// RS_API_BASEURL environment variable when set, else from the "Api.BaseUrl" setting, else
    /// http://localhost:5080.
    /// </summary>
    public static class GlobalSettings
    {
        private const string ApiBaseUrlKey = "Api.BaseUrl";
        private const string ApiBaseUrlVariable = "RS_API_BASEURL";
        private const string DefaultApiBaseUrl = "http://localhost:5080";
        private static readonly string SettingsFilePath = Path.Combine(AppContext.BaseDirectory, "settings.json");
        private static readonly object _lock = new object();
        private static JObject _values;

        public static bool AutoUpdate
        {
            get => Get(nameof(AutoUpdate), true);
            set => Set(nameof(AutoUpdate), value);
        }

        public static string SharerPassword
        {
            get => Get(nameof(SharerPassword), string.Empty);
            set => Set(nameof(SharerPassword), value);
        }

        public static bool EnableP2P
        {
            get => Get(nameof(EnableP2P), false);
            set => Set(nameof(EnableP2P), value);
        }

        /// <summary>This installation's key, with which requests to the service are signed.</summary>
        public static string SignatureKey
        {
            get => Get(nameof(SignatureKey), string.Empty);
            set => Set(nameof(SignatureKey), value);
        }

        /// <summary>This installation's guid, which the service finds its key by.</summary>
        public static Guid SignatureGuid
        {
            get => Get(nameof(SignatureGuid), Guid.Empty);
            set => Set(nameof(SignatureGuid), value);
        }

        public static string ApiBaseUrl
        {
            get
            {
                string fromEnvironment = Environment.GetEnvironmentVariable(ApiBaseUrlVariable);
                return !string.IsNullOrWhiteSpace(fromEnvironment) ? fromEnvironment : Get(ApiBaseUrlKey, DefaultApiBaseUrl);
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (_lock)
            {
                JToken token = Values()[key];
                return token == null || token.Type == JTokenType.Null ? defaultValue : token.ToObject<T>();
            }
        }

        private static void Set<T>(string key, T value)
        {
            lock (_lock)
            {
                Values()[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                try
                {
                    File.WriteAllText(SettingsFilePath, _values.ToString(Formatting.Indented));
                }
                catch (Exception e)
                {
                    Log.Error(e, "Failed to save the settings to {SettingsFilePath}", SettingsFilePath);
                }
            }
        }

        /// <summary>
        /// Reads the settings file once; a missing or unreadable file gives the defaults.
        /// </summary>
        private static JObject Values()
        {
            if (_values != null)
                return _values;
            _values = new JObject();
            if (File.Exists(SettingsFilePath))
            {
                try
                {
                    _values = JObject.Parse(File.ReadAllText(SettingsFilePath));
                }
                catch (Exception e)
                {
                    Log.Warning(e, "Ignoring unreadable settings file {SettingsFilePath}", SettingsFilePath);
                }
            }
            return _values;
        }
    }
}
