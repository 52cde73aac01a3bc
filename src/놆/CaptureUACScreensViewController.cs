/*
 * Collects administrator credentials for a restart-as-admin request. A checkbox chooses between
 * typing a username and password and asking the user instead. The restart button copies the fields
 * and the checkbox state into properties and validates them. On failure the error shows in place;
 * on success the credentials go to CredentialsEntered and the window closes.
 */
using System;
using AppKit;
using 놆.a;
using Serilog;
using Foundation;

namespace 놆
{
	[Register("CaptureUACScreensViewController")]
	public partial class CaptureUACScreensViewController : NSViewController
	{
		/// <summary>
		/// Set only from RestartAsAdminButtonClicked; stays empty until the restart button has been
		/// pressed.
		/// </summary>
		internal string AdminUsername 
		{ 
			get { return adminUsername; }
			private set { adminUsername = value; }
		}
		internal string AdminPassword
		{
			get { return adminPassword; }
			private set { adminPassword = value; }
		}

		private string adminUsername = string.Empty;
		private string adminPassword = string.Empty;

		/// <summary>
		/// Holds the checkbox state at the last restart click; it is read from here because
		/// CredentialsEntered receives only the username and password.
		/// </summary>
		internal bool AskUser
		{
			get { return askUser; }
			private set { askUser = value; }
		}
		private bool askUser = false;

		public delegate void CredentialsHandler(string username, string password);
		/// <summary>
		/// Invoked once per successful restart click, after validation passes and before the window
		/// closes.
		/// </summary>
		public CredentialsHandler CredentialsEntered;

		public CaptureUACScreensViewController (IntPtr handle) : base (handle)
		{
			this.Initialize();
		}

		[Export ("initWithCoder:")]
		public CaptureUACScreensViewController (NSCoder coder) : base (coder)
		{
			this.Initialize();
		}

		public CaptureUACScreensViewController () : base(bn.뇋녻(), NSBundle.MainBundle)
		{
			this.Initialize();
		}

		private void Initialize()
		{

		}

		/// <summary>
		/// Outlets are connected once the view has loaded, so SetUpView has to run after
		/// base.ViewDidLoad.
		/// </summary>
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
			SetUpView();
		}

		[Outlet]
		private NSTextField AdminPasswordLabel { get; set; }

		[Outlet]
		private NSSecureTextField AdminPasswordTextField { get; set; }

		[Outlet]
		private NSTextField AdminUsernameLabel { get; set; }

		[Outlet]
		private NSTextField AdminUsernameTextField { get; set; }

		[Outlet]
		private NSButton AskUserForCredentialsButton { get; set; }

		[Outlet]
		private NSTextField CaptureUACDescriptionLabel { get; set; }

		[Outlet]
		private NSTextField CaptureUACScreensLabel { get; set; }

		[Outlet]
		private NSTextField ErrorLabel { get; set; }

		[Outlet]
		private NSButton RestartAsAdminButton { get; set; }

        [Action("AskUserForCredentialsButtonClicked:")]
        void AskUserForCredentialsButtonClicked(Foundation.NSObject sender)
        {
            // Ticking the checkbox disables both fields and clears them, so typed credentials are
            // not kept when the user is to be asked; unticking re-enables them but leaves them
            // empty.
            bool askForCredentials = NSCellStateValue.On.Equals(AskUserForCredentialsButton.State);
            AdminUsernameTextField.Enabled = !askForCredentials;
            AdminPasswordTextField.Enabled = !askForCredentials;
            if (askForCredentials)
            {
                AdminUsernameTextField.StringValue = String.Empty;
                AdminPasswordTextField.StringValue = String.Empty;
            }
        }

        [Action("RestartAsAdminButtonClicked:")]
        void RestartAsAdminButtonClicked(Foundation.NSObject sender)
        {
            Log.Debug(bn.뇋놧());
            // Cleared first so a message from an earlier failed attempt does not linger after this
            // attempt.
            ErrorLabel.StringValue = String.Empty;
            AdminUsername = AdminUsernameTextField.StringValue;
            AdminPassword = AdminPasswordTextField.StringValue;
            AskUser = AskUserForCredentialsButton.State.Equals(NSCellStateValue.On);
            // On failure the error is shown and the window stays open for correction; the
            // properties keep the rejected values until the next click.
            if (!ValidateCredentials(out string error))
            {
                ErrorLabel.StringValue = error;
                return;
            }

            // With no handler set, nothing is reported, but the window still closes and the values
            // remain only in the properties.
            CredentialsEntered?.Invoke(AdminUsername, AdminPassword);
            // The null-conditionals make the close a no-op when the view or its window is absent.
            View?.Window?.Close();
        }

		/// <summary>
		/// Disposes each outlet and sets it to null; the null checks let this run more than once
		/// without disposing an object twice.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (AdminPasswordLabel != null)
			{
				AdminPasswordLabel.Dispose();
				AdminPasswordLabel = null;
			}

			if (AdminPasswordTextField != null)
			{
				AdminPasswordTextField.Dispose();
				AdminPasswordTextField = null;
			}

			if (AdminUsernameLabel != null)
			{
				AdminUsernameLabel.Dispose();
				AdminUsernameLabel = null;
			}

			if (AdminUsernameTextField != null)
			{
				AdminUsernameTextField.Dispose();
				AdminUsernameTextField = null;
			}

			if (CaptureUACDescriptionLabel != null)
			{
				CaptureUACDescriptionLabel.Dispose();
				CaptureUACDescriptionLabel = null;
			}

			if (CaptureUACScreensLabel != null)
			{
				CaptureUACScreensLabel.Dispose();
				CaptureUACScreensLabel = null;
			}

			if (ErrorLabel != null)
			{
				ErrorLabel.Dispose();
				ErrorLabel = null;
			}

			if (RestartAsAdminButton != null)
			{
				RestartAsAdminButton.Dispose();
				RestartAsAdminButton = null;
			}

			if (AskUserForCredentialsButton != null)
			{
				AskUserForCredentialsButton.Dispose();
				AskUserForCredentialsButton = null;
			}
		}
	}
}
