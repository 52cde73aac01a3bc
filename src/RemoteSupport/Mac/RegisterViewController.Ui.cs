/*
 * Declares the outlets for the registration form: display name, email, password, an optional
 * subscription key with its checkbox, the register button, and a link back to login.
 * ReleaseDesignerOutlets disposes each connected outlet and sets it to null, skipping any already
 * null, so repeated calls release nothing twice.
 */
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    public partial class RegisterViewController
    {
        /// <summary>
        /// Outlet properties are filled from the interface connections when the view loads and read
        /// by the other parts of this class.
        /// </summary>
        [Outlet]
        private NSTextField AlreadyHaveAccountLabel { get; set; }

        [Outlet]
        private NSTextField DisplayNameLabel { get; set; }

        [Outlet]
        private NSTextField DisplayNameTextField { get; set; }

        [Outlet]
        private NSTextField EmailLabel { get; set; }

        [Outlet]
        private NSTextField EmailTextField { get; set; }

        [Outlet]
        private NSButton LoginButton { get; set; }

        [Outlet]
        private NSTextField PasswordLabel { get; set; }

        /// <summary>
        /// The password entry is an NSSecureTextField, so its text is masked while typed.
        /// </summary>
        [Outlet]
        private NSSecureTextField PasswordTextField { get; set; }

        [Outlet]
        private NSButton RegisterButton { get; set; }

        /// <summary>
        /// An NSButton used as a checkbox; its State decides whether the subscription key label and
        /// field are enabled.
        /// </summary>
        [Outlet]
        private NSButton SubscriptionKeyCheckBox { get; set; }

        [Outlet]
        private NSTextField SubscriptionKeyLabel { get; set; }

        [Outlet]
        private NSTextField SubscriptionKeyTextField { get; set; }

        /// <summary>
        ///     Dispose of the view controller
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            //Dispose of the views
            if (EmailLabel != null)
            {
                // Dispose frees the native reference, and clearing the property afterwards makes a
                // second release a no-op.
                EmailLabel.Dispose();
                EmailLabel = null;
            }

            if (EmailTextField != null)
            {
                EmailTextField.Dispose();
                EmailTextField = null;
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

            if (DisplayNameLabel != null)
            {
                DisplayNameLabel.Dispose();
                DisplayNameLabel = null;
            }

            if (DisplayNameTextField != null)
            {
                DisplayNameTextField.Dispose();
                DisplayNameTextField = null;
            }

            // The subscription key checkbox, label and field are released together.
            if (SubscriptionKeyCheckBox != null)
            {
                SubscriptionKeyCheckBox.Dispose();
                SubscriptionKeyCheckBox = null;
            }

            if (SubscriptionKeyLabel != null)
            {
                SubscriptionKeyLabel.Dispose();
                SubscriptionKeyLabel = null;
            }

            if (SubscriptionKeyTextField != null)
            {
                SubscriptionKeyTextField.Dispose();
                SubscriptionKeyTextField = null;
            }

            if (RegisterButton != null)
            {
                RegisterButton.Dispose();
                RegisterButton = null;
            }

            if (AlreadyHaveAccountLabel != null)
            {
                AlreadyHaveAccountLabel.Dispose();
                AlreadyHaveAccountLabel = null;
            }

            // The login button, which switches to the login view, is the last outlet released.
            if (LoginButton != null)
            {
                LoginButton.Dispose();
                LoginButton = null;
            }
        }
    }
}
