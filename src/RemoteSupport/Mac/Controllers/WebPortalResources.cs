namespace RemoteSupport.Mac.Controllers
{
	/// <summary>
	/// Nib names and texts of the web portal screens (administration console, two-factor step).
	/// </summary>
	public static class WebPortalResources
	{
		public static class Nib
		{
			public const string AdministrationViewController = "AdministrationViewController";
			public const string TwoFAViewController          = "TwoFAViewController";
		}

		public static class Str
		{
			public const string TrialVersion   = "TrialVersion";
			public const string Ok             = "OK";
			public const string Administration = " Administration ";
			public const string Hyphen         = " - ";

			public const string Logout                              = "Logging out of the administration console";
			public const string LogoutTimestamp                     = "Logout timestamp: {0}";
			public const string CriticalErrorOccuredInformativeText = "A critical error occurred:";
			public const string Loadurl                             = "Loading url: ";
			public const string Sendheader                          = "Sending header: ";

			public const string AcceptLanguage = "Accept-Language";
			public const string Lang           = "en";
			public const string ContentLength  = "Content-Length";

			/// <summary>Script-message handler names of the two-factor page.</summary>
			public const string TwoFaCodeEntered   = "TwoFaCodeEntered";
			public const string TwoFaHeightRequest = "TwoFaHeightRequest";

			public const string JsBackgroundColorFormat = "rgb({0}, {1}, {2})";
			public const string JsInjectStylePrefix     = "document.querySelector('html').style.background = '";
			public const string JsInjectStyleSuffix     = "';";

			/// <summary>
			/// Hands a code that a portal frame sends to its parent window ({code, passwort}) to the
			/// code handler, and reports the page's height and scroll height to the height handler
			/// on load and on resize.
			/// </summary>
			public const string JavascriptParentFrameCommunication =
				" window.addEventListener('message', function(e) {"
				+ " if (e.data && e.data.code) {"
				+ " window.webkit.messageHandlers." + TwoFaCodeEntered + ".postMessage({ 'code': String(e.data.code), 'passwort': String(e.data.passwort || '') });"
				+ " } });"
				+ " let reportHeight = function() {"
				+ " window.webkit.messageHandlers." + TwoFaHeightRequest + ".postMessage({ 'height': window.innerHeight, 'scrollHeight': document.body.scrollHeight });"
				+ " };"
				+ " window.addEventListener('load', reportHeight);"
				+ " window.addEventListener('resize', reportHeight);"
				+ " reportHeight();";

			public const string TwoFaUserNameBody = "username=";
			public const string AndPasswordBody   = "&password=";
		}
	}
}
