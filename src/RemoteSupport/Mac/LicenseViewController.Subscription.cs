/*
 * Drives the subscription panel of the license view from the shared `UserClient` state.
 * `UpdateSubscriptionInfo` reads the user's subscription, or failing that the computer's trial
 * start date, and sets titles, images and visibility for four cases: active key, expired key,
 * trial not started, and trial running or over. The view repaints on load and again when either of
 * two notifications arrives, switching to the main thread first. The activate button validates the
 * text field, then sends either the typed key or `C.NoneLowerCase` through
 * `ChangeSubscriptionKeyAsync`, which alerts on failure or starts a user info refresh on success.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AppKit;
using Common.Client;
using CentralizedAPI.Responses;
using Foundation;
using RemoteSupport.Mac.Objects;
using Serilog;
using RemoteSupport.Mac.Components;
using RemoteSupport.Mac2.Enums;

namespace RemoteSupport.Mac
{
    public partial class LicenseViewController : NSViewController
    {
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
        /// <summary>
        /// Captured once when the controller is created, so later changes to the current culture do
        /// not change how expiry dates are printed.
        /// </summary>
        private readonly string dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

        public LicenseViewController(IntPtr handle) : base(handle) { }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // The Buy Now title is only set here and after a key activation notification;
            // `UpdateSubscriptionInfo` only toggles its visibility.
            TranslateUI();
            UpdateSubscriptionInfo();
            // A subscription change only repaints the state, while a key activation also
            // re-translates the Buy Now title.
            notificationCenter.AddObserver((NSString)C.SubscriptionInfoChanged, UpdateSubscriptionInfoWithoutTranslate);
            notificationCenter.AddObserver((NSString)C.SubscriptionKeyActivated, TranslateAndUpdateSubscriptionInfo);
        }

        private void UpdateSubscriptionInfoWithoutTranslate(NSNotification notification)
        {
            Log.Debug(C.SubscriptionInfoChangedLogMessage);
            // Notifications may arrive off the main thread, and AppKit controls must only be
            // touched on the main thread.
            InvokeOnMainThread(ReinitializeData);
        }

        private void TranslateAndUpdateSubscriptionInfo(NSNotification notification)
        {
            Log.Debug(C.SubscriptionKeyActivatedLogMessage);
            InvokeOnMainThread(UpdateSubscriptionInfoWithTranslate);
        }

        private void TranslateUI()
        {
            BuyNowButton.Title = Lang.Translate(ET.SubscriptionTab, ET.BuyNowButtonText);
        }

        private void UpdateSubscriptionInfo()
        {
            // Taken once so every comparison below uses the same UTC instant; expiry and trial
            // dates are compared with it without any time zone conversion.
            var now = DateTime.UtcNow;
            // Re-enabled on every repaint because a click disables it while a key change is in
            // flight.
            ActivateSubscriptionKeyButton.Enabled = true;

            // Without user info, everything below is skipped, including the tab padding and the
            // rebrand check, so the controls keep their previous values.
            if (UserClient.userInfo == null)
            {
                return;
            }

            // A stored key turns the panel into show-and-update mode: the field displays the key
            // read-only, and a click sends `C.NoneLowerCase` instead of the field text.
            if (UserClient.userInfo.Subscription != null && !string.IsNullOrEmpty(UserClient.userInfo.Subscription.Key))
            {
                ActivateSubscriptionKeyButton.Title = Lang.Translate(ET.SubscriptionTab, ET.UpdateButtonText);
                BuyNowButton.Hidden = true;
                ActivateSubscriptionKeyButton.KeyEquivalent = C.NoneLowerCase;
                SubscriptionKeyTextField.StringValue = UserClient.userInfo.Subscription.Key;
                SubscriptionKeyTextField.Enabled = false;

                if (UserClient.userInfo.Subscription.Expiration > now)
                {
                    SubscriptionStatusButton.Title = Lang.Translate(ET.SubscriptionTab,
                            ET.AmountUsersAllowed)
                        .Replace(C.UsersAllowedPlaceholder, UserClient.userInfo.Subscription.Users.ToString());
                    SubscriptionStatusButton.Image = NSImage.ImageNamed(C.SubscriptionActiveImage);

                    SubscriptionExpiringDateButton.Hidden = false;

                    // Dates are compared without their time parts. With today 1 March, an expiry
                    // of 31 March is not later than 1 March + 30, so it takes the warning branch;
                    // an expiry of 1 April keeps the active image.
                    if (now.Date.AddDays(30) < UserClient.userInfo.Subscription.Expiration.Date)
                    {
                        SubscriptionExpiringDateButton.Title = Lang.Translate(ET.SubscriptionTab, ET.YourSubscriptionExpires)
                            .Replace(C.SubscriptionExpirationDatePlaceholder, UserClient.userInfo.Subscription.Expiration.ToString(dateTimeFormat));
                        SubscriptionExpiringDateButton.Image = NSImage.ImageNamed(C.SubscriptionActiveImage);
                    }
                    else
                    {
                        SubscriptionExpiringDateButton.Title = Lang.Translate(ET.SubscriptionTab, ET.YourSubscriptionWillExpire) + C.NewLine
                            + UserClient.userInfo.Subscription.Expiration.ToString(dateTimeFormat);
                        SubscriptionExpiringDateButton.Image = NSImage.ImageNamed(C.SubscriptionWarningImage);
                    }
                }
                else
                {
                    // Expired: the status line keeps the user count and adds a prompt to buy, and
                    // the Buy Now button is shown again.
                    SubscriptionStatusButton.Title = Lang.Translate(ET.SubscriptionTab,
                            ET.ExpiredLicense)
                        .Replace(C.UsersAllowedPlaceholder, UserClient.userInfo.Subscription.Users.ToString()) + C.NewLine
                        + Lang.Translate(ET.SubscriptionTab, ET.ClickBuyNowPassphrase);
                    SubscriptionStatusButton.Image = NSImage.ImageNamed(C.SubscriptionExpiredImage);

                    SubscriptionExpiringDateButton.Title = Lang.Translate(ET.SubscriptionTab, ET.YourSubscriptionExpired) + C.NewLine + UserClient.userInfo.Subscription.Expiration.ToString(dateTimeFormat);
                    SubscriptionExpiringDateButton.Image = NSImage.ImageNamed(C.SubscriptionExpiredImage);
                    SubscriptionExpiringDateButton.Hidden = false;
                    BuyNowButton.Hidden = false;
                }
            }
            else
            {
                // No key: the field is cleared and editable, and the status depends only on the
                // computer's trial start date.
                SubscriptionKeyTextField.StringValue = string.Empty;
                ActivateSubscriptionKeyButton.Title = Lang.Translate(ET.SubscriptionTab, ET.ActivateButtonText);
                ActivateSubscriptionKeyButton.KeyEquivalent = C.Backspace;
                SubscriptionKeyTextField.Enabled = true;
                SubscriptionExpiringDateButton.Title = C.NoneLowerCase;
                SubscriptionExpiringDateButton.Hidden = true;
                BuyNowButton.Hidden = false;

                // `DateTime.MinValue` marks a trial that has not started; a start date later than
                // now is treated the same way.
                if (UserClient.currentComputerInfo.TrialStartedAt == DateTime.MinValue
                    || UserClient.currentComputerInfo.TrialStartedAt > now)
                {
                    SubscriptionStatusButton.Title = Lang.Translate(ET.SubscriptionTab, ET.TryItOut) + C.NewLine
                        + Lang.Translate(ET.SubscriptionTab, ET.StartTrialIfNotClicked);
                    SubscriptionStatusButton.Image = NSImage.ImageNamed(C.SubscriptionWarningImage);
                }
                else
                {
                    // The end day still counts as trial time. With a start on 1 March and 14 trial
                    // days, the end is 15 March: on 10 March this shows 5 days, on 15 March it
                    // shows 0, and on 16 March it falls to the expired branch.
                    if (UserClient.currentComputerInfo.TrialStartedAt.Date.AddDays(Product.TrialDurationDays) >= now.Date)
                    {
                        SubscriptionStatusButton.Title = Lang.Translate(ET.LoginTab, ET.TrialRemaining)
                            .Replace(C.TrialRemainingDaysPlaceholder, string.Format(C.TrialRemainingDaysFormat,
                                (UserClient.currentComputerInfo.TrialStartedAt.Date.AddDays(Product.TrialDurationDays) - now.Date).Days));
                        SubscriptionStatusButton.Image = NSImage.ImageNamed(C.SubscriptionWarningImage);
                    }
                    else
                    {
                        SubscriptionStatusButton.Title = Lang.Translate(ET.SubscriptionTab, ET.TrialHasExpired) + C.NewLine
                            + Lang.Translate(ET.SubscriptionTab, ET.StartTrialIfNotClicked);
                        SubscriptionStatusButton.Image = NSImage.ImageNamed(C.SubscriptionExpiredImage);
                    }

                }
            }

            // Every branch above assigns a fresh title, so adding tabs on each repaint does not
            // pile up.
            SubscriptionStatusButton.Title = C.Tab + SubscriptionStatusButton.Title + C.Tab;

            // Hide the the buy now button when it's a rebranded product and the buy now link is not configured
            if (Product.IsRebranded && Product.UrlBuyNow.Equals(Product.DefaultUrlBuyNow))
            {
                BuyNowButton.Hidden = true;
            }
        }

        /// <summary>
        /// The format check only blocks when no key is stored; with a key stored, the field text is
        /// ignored because the click sends `C.NoneLowerCase` instead. Adding a first key also
        /// requires a logged-in user with a non-empty user name.
        /// </summary>
        private bool CheckSubscriptionKeyIsValid(out string messageIfInvalid)
        {
            messageIfInvalid = string.Empty;
            var regex = C.SubscriptionKeyRegex;
            bool isLoggedIn = UserClient.IsLoggedIn && !string.IsNullOrEmpty(UserClient.userInfo.UserName);
            bool hasSubscriptionKey = UserClient.userInfo.Subscription != null && !string.IsNullOrEmpty(UserClient.userInfo.Subscription.Key);

            // The match ignores case, which is why the click handler uppercases the key
            // afterwards.
            if (!Regex.IsMatch(SubscriptionKeyTextField.StringValue, regex, RegexOptions.IgnoreCase))
            {
                if (UserClient.userInfo.Subscription == null || string.IsNullOrEmpty(UserClient.userInfo.Subscription.Key))
                {
                    messageIfInvalid = Lang.Translate(ET.SubscriptionTab, ET.SubscriptionKeyNotValid);
                    return false;
                }
            }

            if (!hasSubscriptionKey && !isLoggedIn)
            {
                messageIfInvalid = Lang.Translate(ET.SubscriptionTab, ET.PleaseEnterUserPasswordForSubscription);
                return false;
            }

            return true;
        }

        private async Task ChangeSubscriptionKeyAsync(string subscriptionKey)
        {
            // Sends a user info object that carries only the subscription key, and awaits whether
            // the server accepted it.
            var changeSuccessfull = await UserClient.ChangeUserInfoAsync(new ClientUserInfoResponse()
            {
                Subscription = new ClientSubscriptionResponse()
                {
                    Key = subscriptionKey,
                }
            });

            if (!changeSuccessfull)
            {
                // By default the alert repeats the rejected text from the field; when a key is
                // already stored, the failed request was the one sending `C.NoneLowerCase`, so the
                // alert shows the stored key instead.
                var message = Lang.Translate(ET.SubscriptionTab, ET.SubscriptionKeyNotValid) +
                              C.CarriageReturn + SubscriptionKeyTextField.StringValue + C.LineBreak;

                if (UserClient.userInfo.Subscription != null && !string.IsNullOrEmpty(UserClient.userInfo.Subscription.Key))
                {
                    message = Lang.Translate(ET.SubscriptionTab, ET.subscription_key) + C.CarriageReturn + UserClient.userInfo.Subscription.Key + C.LineBreak;
                }

                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Critical,
                    InformativeText = message,
                    MessageText = Product.Name
                };
                alert.AddButton(C.OK);
                alert.RunModal();
            }
            else
            {
                // The refresh is started without being awaited, so this method returns before the
                // new user info arrives.
                UserClient.RefreshUserInfoAsync();
            }
        }
        #region -----UI-----
        /// <summary>
        /// Outlets are bound by name from the interface file, and `ReleaseDesignerOutlets` disposes
        /// them.
        /// </summary>
        [Outlet]
        private NSButton ActivateSubscriptionKeyButton { get; set; }

        [Outlet]
        private TextAndIconButton BuyNowButton { get; set; }

        [Outlet]
        private TextAndIconButton SubscriptionExpiringDateButton { get; set; }

        [Outlet]
        private NSTextField SubscriptionKeyTextField { get; set; }

        [Outlet]
        private GradientButton SubscriptionStatusButton { get; set; }

        [Action("ActivateSubscriptionKeyClicked:")]
        private void ActivateSubscriptionKeyClicked(NSObject sender)
        {
            // On failure the alert appears before any control changes, so the button keeps its
            // normal title and stays enabled.
            var validationVar = CheckSubscriptionKeyIsValid(out var sessionMessage);
            if (!validationVar)
            {
                NSAlert alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Critical,
                    InformativeText = sessionMessage,
                    MessageText = Product.Name
                };
                alert.AddButton(C.OK);
                alert.RunModal();
                return;
            }

            // The loading title and disabled state last until `UpdateSubscriptionInfo` next runs
            // and resets the button.
            ActivateSubscriptionKeyButton.Title = Lang.Translate(ET.LoginTab, ET.LoginButtonLoadingText);
            ActivateSubscriptionKeyButton.Enabled = false;
            // Normalizes the accepted text, so "abcd-1234" is sent as "ABCD-1234".
            var key = SubscriptionKeyTextField.StringValue.ToUpperInvariant();

            if (UserClient.userInfo.Subscription != null && !string.IsNullOrEmpty(UserClient.userInfo.Subscription.Key))
            {
                // With a key already stored, the button acts on that key, so the field content is
                // replaced by this constant.
                key = C.NoneLowerCase;
            }
            // The task is not awaited: the click handler returns at once, and any failure alert
            // appears when the request completes.
            ChangeSubscriptionKeyAsync(key);
        }

        [Action("BuyNowButtonClicked:")]
        private void BuyNowButtonClicked(NSObject sender)
        {
            // Opens the configured purchase URL in the system's default handler for it.
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(Product.UrlBuyNow));
        }

        /// <summary>
        /// Each outlet is disposed and set to null, and the null checks make a second call do
        /// nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (ActivateSubscriptionKeyButton != null)
            {
                ActivateSubscriptionKeyButton.Dispose();
                ActivateSubscriptionKeyButton = null;
            }

            if (BuyNowButton != null)
            {
                BuyNowButton.Dispose();
                BuyNowButton = null;
            }

            if (SubscriptionExpiringDateButton != null)
            {
                SubscriptionExpiringDateButton.Dispose();
                SubscriptionExpiringDateButton = null;
            }

            if (SubscriptionKeyTextField != null)
            {
                SubscriptionKeyTextField.Dispose();
                SubscriptionKeyTextField = null;
            }

            if (SubscriptionStatusButton != null)
            {
                SubscriptionStatusButton.Dispose();
                SubscriptionStatusButton = null;
            }
        }
        #endregion
        #region -----Privates-----

        /// <summary>
        /// Repaints the state without re-translating; used for subscription changed notifications.
        /// </summary>
        private void ReinitializeData()
        {
            UpdateSubscriptionInfo();
        }

        /// <summary>
        /// Repaints the state and then re-applies the translated Buy Now title; used after a key is
        /// activated.
        /// </summary>
        private void UpdateSubscriptionInfoWithTranslate()
        {
            UpdateSubscriptionInfo();
            TranslateUI();
        }
        #endregion
    }
}
