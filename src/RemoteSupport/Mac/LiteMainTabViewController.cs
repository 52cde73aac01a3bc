/*
 * Tab controller for the sessions and settings tabs, registered as LiteMainTabViewController.
 * ViewDidLoad reads isLaunchFinished from the application delegate, writes translated tab labels,
 * subscribes to language changes and selects the first tab, and only then sets
 * _isFirstTimeAppearing. ShouldSelectTabViewItem uses both flags. When the launch had finished,
 * every later tab switch is refused, because nothing in this class clears _isFirstTimeAppearing;
 * otherwise AppKit's default decision applies.
 */
using AppKit;
using Common.Client;
using Common.Client.Models;
using Foundation;
using Serilog;
using System;

namespace RemoteSupport.Mac
{
    [Register("LiteMainTabViewController")]
    public class LiteMainTabViewController : NSTabViewController
    {
        #region Variables
        private readonly NSNotificationCenter _notificationCenterDefault = NSNotificationCenter.DefaultCenter;
        private bool _isLaunchFinished = false;
        private bool _isFirstTimeAppearing = false;
        #endregion

        public LiteMainTabViewController(IntPtr handle) : base(handle)
        {

        }

        /// <summary>
        /// Loads the controller from the nib named by Strings.nib_LiteMainTabViewController_name in
        /// the main bundle.
        /// </summary>
        public LiteMainTabViewController() : base(Strings.nib_LiteMainTabViewController_name, NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Leave it blank
        }

        #region AppEvents
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            AppDelegate appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
            // A delegate of another type leaves _isLaunchFinished false, so tab switching stays
            // allowed.
            if (appDelegate != null)
            {
                _isLaunchFinished = appDelegate.isLaunchFinished;
            }

            SetAppLocalizableText();

            // Register An Observers
            _notificationCenterDefault.AddObserver((NSString)Strings.nsnotification_LanguageChanged, OnLanguageChanged);
            // Selecting here comes before _isFirstTimeAppearing is set, so ShouldSelectTabViewItem
            // does not refuse this first selection.
            this.TabView.SelectAt(0);

            _isFirstTimeAppearing = true;
        }

        public override bool ShouldSelectTabViewItem(NSTabView tabView, NSTabViewItem item)
        {
            if (_isLaunchFinished && _isFirstTimeAppearing)
                return false;
            return base.ShouldSelectTabViewItem(tabView, item);
        }

        private void OnLanguageChanged(NSNotification notification)
        {
            Log.Debug(Strings.serilog_app_language_changed);
            // The notification may arrive on any thread, so the labels are rewritten on the main
            // thread.
            this.InvokeOnMainThread(SetAppLocalizableText);
        }

        #endregion

        private void SetAppLocalizableText()
        {
            // Tab
            SessionsTabItem.Label = Lang.Translate(Strings.lang_SessionsButton, Strings.lbl_LiteMainTabViewController_Sessions_Handle);
            SettingsTabItem.Label = Lang.Translate(Strings.lang_Settings, Strings.lbl_LiteMainTabViewController_Settings_Handle);
        }

        [Outlet]
        private NSTabViewItem SessionsTabItem { get; set; }

        [Outlet]
        private NSTabViewItem SettingsTabItem { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (SessionsTabItem != null)
            {
                SessionsTabItem.Dispose();
                SessionsTabItem = null;
            }

            if (SettingsTabItem != null)
            {
                SettingsTabItem.Dispose();
                SettingsTabItem = null;
            }
        }
    }
}
