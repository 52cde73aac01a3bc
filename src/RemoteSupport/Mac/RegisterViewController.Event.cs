using AppKit;
using Foundation;
using RemoteSupport.Mac.Resources;
using Serilog;

namespace RemoteSupport.Mac
{
    public partial class RegisterViewController
    {
        #region All Event Handlers

        /// <summary>
        ///     Switch to the login view
        /// </summary>
        /// <param name="sender"></param>
        [Action("LoginButtonClicked:")]
        private void LoginButtonClicked(NSObject sender)
        {
            // This does the same as the registered-and-authenticated callback: it asks the app to
            // show the login view.
            Log.Debug(StringTable.LoginButtonClickedLog());
            notificationCenter.PostNotificationName(StringTable.SwitchViewNotificationName(), new NSString(StringTable.LoginViewName()));
        }

        /// <summary>
        ///     SubscriptionKey's checkbox was clicked
        /// </summary>
        /// <param name="sender"></param>
        [Action("SubscriptionKeyCheckBoxClicked:")]
        private void SubscriptionKeyCheckBoxClicked(NSObject sender)
        {
            // The state is read after the click has toggled it.
            Log.Debug(StringTable.SubscriptionKeyCheckBoxClickedLog());
            //set the state of the subscription key textfield
            SubscriptionKeyLabel.Enabled = SubscriptionKeyCheckBox.State.Equals(NSCellStateValue.On);
            // The label and field follow the checkbox together, so a key can only be typed while
            // it is checked.
            SubscriptionKeyTextField.Enabled = SubscriptionKeyCheckBox.State.Equals(NSCellStateValue.On);
        }

        #endregion
    }
}
