using RemoteSupport.Mac;

namespace Common.Client
{
    /// <summary>
    /// Notification names, paths and addresses shared by the screens.
    /// </summary>
    public static class Constants
    {
        /// <summary>Posted with the page's dictionary of connectionKey and customizationId.</summary>
        public const string ConnectToComputerNotification = "ConnectToComputer";
        public const string ApplicationStateChangedName = "ApplicationStateChanged";
        public const string ApplicationStateChanged = "ComputersPageFailed";

        /// <summary>The computers page path used when no customization is saved.</summary>
        public const string DefaultUrl = "/Computers";
        public const string RemoteMethodGet = "GET";

        /// <summary>The folder and file where the customization helper saves the blob infos.</summary>
        public static string ApplicationDataDirectory => Strings.CustomizationsPath;
        public const string BlobInfosFilename = Strings.BlobInfosGenericJson;

        public static string ErrorPageUrl => Api.BaseUrl + "/portal/error";
    }
}
