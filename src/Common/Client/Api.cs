using Common.Client.Settings;

namespace Common.Client
{
    /// <summary>
    /// Addresses of the central service: its base URL (the Api.BaseUrl setting) and the paths of
    /// the web portal pages that the program shows in web views.
    /// </summary>
    public static class Api
    {
        public static string BaseUrl => GlobalSettings.ApiBaseUrl.TrimEnd('/');

        public const string AppUserAgent = "RemoteSupport macOS Application";

        public static class WebPortal
        {
            /// <summary>Followed by the language code.</summary>
            public const string AdminUrl = "/portal/admin?lang=";
            public const string ManageUrl = "/portal/manage";
            public const string LogoutUrl = "/Client/Logout";
            public const string ClientTwoFaOption = "/Client/TwoFactor/Option";
            public const string ClientTwoFaValidation = "/Client/TwoFactor/Validation";
        }
    }
}
