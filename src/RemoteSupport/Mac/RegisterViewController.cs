/*
 * View controller for account registration, creatable from a handle, from a coder, or with the nib
 * named in StringTable. ViewDidLoad updates the view, listens for the refresh notification and
 * starts with the subscription key inputs disabled and unchecked. On the register segue it passes
 * the typed email and password to a ProgressViewController along with two callbacks: one that
 * creates the account and one that switches to the login view.
 */
using System;
using AppKit;
using Foundation;
using RemoteSupport.Mac.Resources;
using Serilog;

namespace RemoteSupport.Mac
{
    [Register("RegisterViewController")]
    public partial class RegisterViewController : NSViewController
    {
        #region Constructors

        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

        public RegisterViewController (IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RegisterViewController (NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public RegisterViewController () : base(StringTable.RegisterViewNibName(), NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        #endregion

        #region Override Methods

        private void OnRefreshNotification(Foundation.NSNotification notification)
        {
            Log.Debug(StringTable.RefreshNotificationReceivedLog());
            InvokeOnMainThread(() => UpdateView());
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            UpdateView();

            // The refresh handler reruns UpdateView on the main thread whenever the refresh
            // notification is posted.
            notificationCenter.AddObserver((NSString) StringTable.RefreshNotificationName(), notification => OnRefreshNotification(notification));


            //set the state of the subscription key textfield to false
            SubscriptionKeyCheckBox.State = NSCellStateValue.Off;
            // These start disabled to match the unchecked box; SubscriptionKeyCheckBoxClicked
            // enables both only while the box is On.
            SubscriptionKeyLabel.Enabled = false;
            SubscriptionKeyTextField.Enabled = false;
        }

        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            base.PrepareForSegue(segue, sender);

            // Only the register segue configures its destination; any other segue gets just the
            // base handling.
            if (segue.Identifier == StringTable.RegisterSegueIdentifier())
            {
                // The as cast gives null if the destination is a different controller type.
                var progressController = segue.DestinationController as ProgressViewController;
                // The values are read from the fields at the moment the segue fires, so later
                // edits are not passed on.
                progressController.email = EmailTextField.StringValue;
                progressController.password = PasswordTextField.StringValue;
                // The progress controller calls RegisterUser with the email and password, which
                // creates the account through CreateAccount.
                progressController.onUserLogSuccess = RegisterUser;
                progressController.onRegisteredAuthenticated = ShowLoginView;
            }
        }
        #endregion //Override Methods

        #region Private Methods

        private void RegisterUser(string email, string password)
        {
            CreateAccount(email, password);
        }

        private bool ShowLoginView()
        {
            // Posts the same switch-view notification as the login button, with the login view
            // name as the notification object.
            notificationCenter.PostNotificationName(StringTable.SwitchViewNotificationName(), new NSString(StringTable.LoginViewName()));
            // The return value is always true, whatever happens with the notification.
            return true;
        }

        #endregion
    }
}
