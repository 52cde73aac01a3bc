/*
 * Declares the outlets that tie this controller to the controls in its interface file: labels and
 * fields for display name, email, password and password confirmation, three stack views and a save
 * button. ReleaseDesignerOutlets disposes each connected outlet and then clears it to null, so
 * running it again skips everything already released.
 */
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
    public partial class EditYourInformationViewController
    {
        /// <summary>
        /// Outlet makes the runtime fill this property from the matching connection when the
        /// interface loads; before that, or after release, it is null.
        /// </summary>
        [Outlet]
        private NSTextField ConfirmPasswordLabel { get; set; }

        [Outlet]
        private NSStackView ConfirmPasswordStackView { get; set; }

        /// <summary>
        /// An NSSecureTextField masks typed characters, which is why both password entries use this
        /// type while the email and name fields do not.
        /// </summary>
        [Outlet]
        private NSSecureTextField ConfirmPasswordTextField { get; set; }

        [Outlet]
        private NSTextField DisplayNameLabel { get; set; }

        [Outlet]
        private NSTextField DisplayNameTextField { get; set; }

        [Outlet]
        private NSTextField EmailLabel { get; set; }

        /// <summary>
        /// The three stack views group rows of the form; each is released below only after all the
        /// individual labels, fields and the button.
        /// </summary>
        [Outlet]
        private NSStackView EmailStackView { get; set; }

        [Outlet]
        private NSTextField EmailTextField { get; set; }

        [Outlet]
        private NSTextField PasswordLabel { get; set; }

        [Outlet]
        private NSStackView PasswordStackView { get; set; }

        [Outlet]
        private NSSecureTextField PasswordTextField { get; set; }

        [Outlet]
        private NSButton SaveButton { get; set; }

        /// <summary>
        ///     Dispose of the view controller
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            //Dispose of the views
            if (ConfirmPasswordLabel != null)
            {
                // Dispose releases the managed wrapper's hold on the native control, and the next
                // line clears the property so a later call or check sees null instead of a
                // disposed object.
                ConfirmPasswordLabel.Dispose();
                ConfirmPasswordLabel = null;
            }

            if (ConfirmPasswordTextField != null)
            {
                ConfirmPasswordTextField.Dispose();
                ConfirmPasswordTextField = null;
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

            // The save button is released like the other outlets; its click handling is not part
            // of this class part.
            if (SaveButton != null)
            {
                SaveButton.Dispose();
                SaveButton = null;
            }

            // The stack views come last in this sequence, after every label, field and button
            // above has been disposed and cleared.
            if (EmailStackView != null)
            {
                EmailStackView.Dispose();
                EmailStackView = null;
            }

            if (PasswordStackView != null)
            {
                PasswordStackView.Dispose();
                PasswordStackView = null;
            }

            if (ConfirmPasswordStackView != null)
            {
                ConfirmPasswordStackView.Dispose();
                ConfirmPasswordStackView = null;
            }
        }
    }
}
