/*
 * Shows an email and password sign-in form, fills its labels from translated strings and reports
 * outcomes to other views through the default notification center. When the login button is
 * clicked, CanLogin checks that both fields are filled, and a modal alert appears if one is empty;
 * otherwise TryLogin asks UserClient to log in. On success the user info is refreshed and
 * "SyncUITabChanged" is posted with "Sessions". On failure the server's reason picks an alert that
 * may post "SwitchToRegister" with "Register" or "ForgotPassword". The register and
 * forgot-password buttons post that same notification directly, and "SyncUITranslations" reapplies
 * the strings on the main thread.
 */
using System;
using System.Threading.Tasks;
using Foundation;
using ObjCRuntime;
using AppKit;

using Common.Client;
using Serilog;
using CentralizedAPI.Responses;

namespace RemoteSupport.Mac.Controllers
{
	/// <summary>
	/// Log in view controller.
	/// </summary>
	[Register("LogInViewController")]
	public class LogInViewController : NSViewController
	{
		/// <summary>
		/// The observer center
		/// </summary>
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		#region Ctors

		// Called when created from unmanaged code
		public LogInViewController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public LogInViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		// Call to load from the XIB/NIB file
		public LogInViewController() : base("LogInView", NSBundle.MainBundle)
		{
			Initialize();
		}

		// Shared initialization code
		void Initialize()
		{
		}

		/// <summary>
		/// Ons the translations changed.
		/// </summary>
		/// <param name="notification"></param>
		void LogInWindowController_OnTranslationsChanged(NSNotification notification)
		{
			Log.Debug("LogInWindowController_OnTranslationsChanged()");
			// A notification is delivered on the thread that posted it, but labels must be changed
			// on the main thread, so the refresh is sent there.
			InvokeOnMainThread(new Action(() => 
			{
				SetUIStrings();
			}));
		}
		#endregion

		/// <summary>
		/// Override for ViewDidLoad()
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// Strings are set before subscribing, so the view is translated even if no translation
			// notification is ever posted.
			SetUIStrings();

			// Later language changes arrive here, and each one re-runs SetUIStrings through the
			// handler above.
			notificationCenter.AddObserver(new NSString("SyncUITranslations"), LogInWindowController_OnTranslationsChanged);
		}

		#region Extra

		/// <summary>
		/// Sets the general UI strings.
		/// </summary>
		void SetUIStrings()
		{
			// Every text comes from the "LoginView" section; the outlets are only connected once
			// the view has loaded, which is why this runs from ViewDidLoad.
			EmailLabel.StringValue = Lang.Translate("LoginView", "Email");
			NoAccountYetLabel.StringValue = Lang.Translate("LoginView", "NoAccount_YetQuestion");
			PasswordLabel.StringValue = Lang.Translate("LoginView", "Password");
			ForgotPasswordButton.Title = Lang.Translate("LoginView", "ForgotPassword");
			LogInButton.Title = Lang.Translate("LoginView", "Login");
			RegisterHereButton.Title = Lang.Translate("LoginView", "RegisterHere");
		}

		/// <summary>
		/// Does login if necessary information is provided.
		/// </summary>
		async Task TryLogin()
		{
			// The field values are sent unchanged; when reached from the login button, CanLogin
			// has already rejected empty ones.
			bool result = await UserClient.UserLoginAsync(EmailTextField.StringValue, PasswordTextField.StringValue);
			if (result)
			{
				// Awaited before the notification is posted, so tab-change listeners run only
				// after the refresh has completed.
				await UserClient.RefreshUserInfoAsync();

				// MainTabViewController matches the object "Sessions" against its tab item
				// identifiers to choose the tab it selects.
				notificationCenter.PostNotificationName("SyncUITabChanged", (NSString)"Sessions");
			}
			else
			{
				// A second request for the same credentials fetches the server's error response,
				// which decides the alert; a null response falls through to the generic not-found
				// alert.
				ExceptionResponse exception = await UserClient.GetUserExistsResponseAsync(EmailTextField.StringValue, PasswordTextField.StringValue);

				// Equals is called on the literal, so a null type yields false instead of
				// throwing.
				if (exception != null && "PasswordResetRequired".Equals(exception.type))
				{
					NSAlert wrong = new NSAlert
					{
						AlertStyle = NSAlertStyle.Critical,
						InformativeText = Lang.Translate("LoginView", "Account_PasswordChange_Question"),
						MessageText = Lang.Translate("Common", "ERROR")
					};
					wrong.AddButton("PasswordChangeRequest");
					wrong.AddButton("Register");
					// RunModal blocks until a button is clicked; buttons are numbered in the order
					// added, so "Register" returns Second and the first button only closes the
					// alert.
					nint response = wrong.RunModal();
					if (response == (nint)NSAlertButtonReturn.Second)
					{
						// Same notification and object as RegisterHereButtonClicked posts.
						notificationCenter.PostNotificationName("SwitchToRegister", (NSString)"Register");
					}
				}
				else
				{
					// "ACTION" in the translated message is replaced by the translated
					// forgot-password label, so the text names the alert's second button.
					NSAlert wrong = new NSAlert
					{
						AlertStyle = NSAlertStyle.Critical,
						InformativeText = Lang.Translate("LoginView", "Account_NotFound_Exclamation_Message").Replace("ACTION", Lang.Translate("LoginView", "ForgotPassword")),
						MessageText = Lang.Translate("LoginView", "Login_Failed_ForgotPassword")
					};
					wrong.AddButton("PasswordChangeRequest");
					wrong.AddButton(Lang.Translate("LoginView", "ForgotPassword"));
					nint response = wrong.RunModal();
					// Only the second, forgot-password button acts; it posts what
					// ForgotPasswordButtonClicked posts.
					if (response == (nint)NSAlertButtonReturn.Second)
					{
						notificationCenter.PostNotificationName("SwitchToRegister", (NSString)"ForgotPassword");
					}
				}
			}
		}

		/// <summary>
		/// Checks if necessary information (Email and Password) is provided.
		/// </summary>
		/// <returns><c>true</c>, if login can be performed, <c>false</c> otherwise.</returns>
		bool CanLogin(out string errorMessage)
		{
			// An out parameter must be set on every path; it stays empty when true is returned.
			errorMessage = string.Empty;

			if (string.IsNullOrEmpty(EmailTextField.StringValue))
			{
				errorMessage = Lang.Translate("LoginView", "MissingEmail");
				return false;
			}

			// Email is checked first, so with both fields empty only the missing-email message
			// comes back.
			if (string.IsNullOrEmpty(PasswordTextField.StringValue))
			{
				errorMessage = Lang.Translate("LoginView", "MissingPassword");
				return false;
			}

			return true;
		}
		#endregion

		#region UI Elements

		[Outlet]
		NSTextField EmailLabel { get; set; }

		[Outlet]
		NSTextField EmailTextField { get; set; }

		[Outlet]
		NSButton ForgotPasswordButton { get; set; }

		[Outlet]
		NSButton LogInButton { get; set; }

		[Outlet]
		NSTextField NoAccountYetLabel { get; set; }

		[Outlet]
		NSTextField PasswordLabel { get; set; }

		[Outlet]
		NSSecureTextField PasswordTextField { get; set; }

		[Outlet]
		NSButton RegisterHereButton { get; set; }

		#endregion

		#region Actions

		[Action("ForgotPasswordButtonClicked:")]
		void ForgotPasswordButtonClicked(NSObject sender)
		{
			Log.Debug("LogInViewController.ForgotPasswordButtonClicked()");
			notificationCenter.PostNotificationName("SwitchToRegister", (NSString)"ForgotPassword");
		}

		[Action("LogInButtonClicked:")]
		void LogInButtonClicked(NSObject sender)
		{
			Log.Debug("LogInViewController.LogInButtonClicked()");
			// A false result shows the returned message in a blocking alert and skips the login
			// attempt.
			if (!CanLogin(out string warning))
			{
				NSAlert alert = new NSAlert
				{
					AlertStyle = NSAlertStyle.Critical,
					InformativeText = warning,
					MessageText = Lang.Translate("Common", "ERROR")
				};
				alert.AddButton("OK");
				alert.RunModal();
				return;
			}

			// TryLogin starts here and continues after its awaits; this action returns before the
			// login finishes.
			TryLogin();
		}

		[Action("RegisterHereButtonClicked:")]
		void RegisterHereButtonClicked(NSObject sender)
		{
			Log.Debug("LogInViewController.RegisterHereButtonClicked()");
			notificationCenter.PostNotificationName("SwitchToRegister", (NSString)"Register");
		}
		#endregion

		/// <summary>
		/// Each connected outlet is disposed and cleared; the null checks let this run when some
		/// were never connected and make a second call skip them.
		/// </summary>
		void ReleaseDesignerOutlets()
		{
			if (EmailLabel != null)
			{
				EmailLabel.Dispose();
				EmailLabel = null;
			}

			if (EmailTextField != null)
			{
				EmailTextField.Dispose();
				EmailTextField = null;
			}

			if (ForgotPasswordButton != null)
			{
				ForgotPasswordButton.Dispose();
				ForgotPasswordButton = null;
			}

			if (LogInButton != null)
			{
				LogInButton.Dispose();
				LogInButton = null;
			}

			if (NoAccountYetLabel != null)
			{
				NoAccountYetLabel.Dispose();
				NoAccountYetLabel = null;
			}

			if (PasswordLabel != null)
			{
				PasswordLabel.Dispose();
				PasswordLabel = null;
			}

			if (PasswordTextField != null)
			{
				PasswordTextField.Dispose();
				PasswordTextField = null;
			}

			if (RegisterHereButton != null)
			{
				RegisterHereButton.Dispose();
				RegisterHereButton = null;
			}
		}
	}
}
