namespace RemoteSupport.Mac.Controllers
{
	/// <summary>
	/// Keys, paths and request parts of the web portal screens (administration console, two-factor
	/// step).
	/// </summary>
	public static class WebPortalKeys
	{
		public const string Key   = "key";
		public const string Value = "value";
		public const string Height = "height";

		/// <summary>Posted with the page's dictionary of key and value.</summary>
		public const string SettingsChangedNotification = "AdministrationSettingsChanged";

		public const string Popup       = "Popup";
		public const string CallbackUrl = "Navigation response: {0}";

		public const string Get                    = "GET";
		public const string ClientLoginPath        = "/Client/Login";
		public const string ClientUrl              = "/Console";
		public const string ClientUrlCustomization = "/Console/{0}";
		public const string Slash                  = "/";

		/// <summary>The parts of the signed login body: signature, installation guid and time.</summary>
		public const string BearerString    = "bearer=";
		public const string UidString       = "&uid=";
		public const string TimestampString = "&timestamp=";
		public const string TimestampBody   = "timestamp=";
	}
}
