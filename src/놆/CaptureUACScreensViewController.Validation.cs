namespace 놆
{
	/// <summary>
	/// The rest of the administrator credentials screen: its set-up and the check of what was typed.
	/// </summary>
	public partial class CaptureUACScreensViewController
	{
		private void SetUpView()
		{
		}

		/// <summary>
		/// Both a user name and a password are needed, unless the sharer's user is to be asked for
		/// them.
		/// </summary>
		private bool ValidateCredentials(out string error)
		{
			error = AskUser || (AdminUsername.Length > 0 && AdminPassword.Length > 0) ? null : "Enter the administrator's user name and password.";
			return error == null;
		}
	}
}
