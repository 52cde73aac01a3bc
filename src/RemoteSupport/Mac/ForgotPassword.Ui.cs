/*
 * Declares the outlets for a two-stage password reset form: an email field with a button to send a
 * reset token, a field for the received token, then a new password and its confirmation with a
 * change-password button. ReleaseDesignerOutlets disposes each connected outlet and clears it to
 * null, grouped in the same two stages as the form; outlets already null are skipped, so it can
 * run more than once.
 */
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    public partial class ForgotPasswordViewController
    {

        /// <summary>
        /// Outlet properties are set by the runtime from the interface connections and are null
        /// until the view loads.
        /// </summary>
        [Outlet]
        private NSButton ChangePasswordButton { get; set; }

        [Outlet]
        private NSTextField ConfirmPasswordLabel { get; set; }

        /// <summary>
        /// Both new-password entries use NSSecureTextField so their characters are masked; the
        /// token field is a plain text field.
        /// </summary>
        [Outlet]
        private NSSecureTextField ConfirmPasswordTextField { get; set; }

        [Outlet]
        private NSTextField EmailLabel { get; set; }

        [Outlet]
        private NSTextField EmailTextField { get; set; }

        [Outlet]
        private NSTextField PasswordLabel { get; set; }

        [Outlet]
        private NSSecureTextField PasswordTextField { get; set; }

        [Outlet]
        private NSButton SendResetPasswordTokenButton { get; set; }

        [Outlet]
        private NSTextField TokenReceivedLabel { get; set; }

        [Outlet]
        private NSTextField TokenReceivedTextField { get; set; }

        /// <summary>
        ///     Dispose of the view controller
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            //Dispose of typing the email
            if (EmailLabel != null)
            {
                // Dispose drops the native reference and the following null assignment keeps later
                // checks from touching a disposed object.
                EmailLabel.Dispose();
                EmailLabel = null;
            }

            if (EmailTextField != null)
            {
                EmailTextField.Dispose();
                EmailTextField = null;
            }

            if (SendResetPasswordTokenButton != null)
            {
                SendResetPasswordTokenButton.Dispose();
                SendResetPasswordTokenButton = null;
            }

            if (TokenReceivedLabel != null)
            {
                TokenReceivedLabel.Dispose();
                TokenReceivedLabel = null;
            }

            // The token field closes the first group, which covers everything used to request and
            // enter the reset token.
            if (TokenReceivedTextField != null)
            {
                TokenReceivedTextField.Dispose();
                TokenReceivedTextField = null;
            }

            //Dispose of the page with the new passwords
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

            if (ConfirmPasswordLabel != null)
            {
                ConfirmPasswordLabel.Dispose();
                ConfirmPasswordLabel = null;
            }

            if (ConfirmPasswordTextField != null)
            {
                ConfirmPasswordTextField.Dispose();
                ConfirmPasswordTextField = null;
            }

            // The change-password button is the last outlet released here.
            if (ChangePasswordButton != null)
            {
                ChangePasswordButton.Dispose();
                ChangePasswordButton = null;
            }
        }
    }
}
