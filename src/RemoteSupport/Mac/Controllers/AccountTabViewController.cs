using System;
using AppKit;
using Common.Client;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac.Controllers
{
    ///<summary>
    /// A class providing methods to be executed on <see cref="AccountTabViewController"/> 
    /// view events (implements <see cref="NSTabViewController"/>).
    /// <para>
    /// Classes inheriting from <see cref="NSTabViewController"/> are the specific named controllers
    /// used as defined within Apple Human Interface Guidelines. As it is clearly stated in the
    /// referenced guides these kind of classes are view-specific controllers dealing with loading,
    /// unloading, setting up the visible content as well as transferring data to and from the
    /// corresponding registered view to the storyboard.
    /// </para>
    ///</summary>
    [Register(nameof(AccountTabViewController))]
    public class AccountTabViewController : NSTabViewController
    {
        private readonly NSNotificationCenter _notification = NSNotificationCenter.DefaultCenter;
        private bool _launchFinished = false;
        /// <summary>
        /// The NSTabViewController object's coder initializer
        /// </summary>
        public AccountTabViewController(IntPtr handle) : base(handle) => Initialize();

        /// <summary>
        /// The NSTabViewController object's exportable coder initializer
        /// </summary>
        [Export("initWithCoder:")]
        public AccountTabViewController(NSCoder coder) : base(coder) => Initialize();

        /// <summary>
        /// Wraps the controller's constructors initializer
        /// </summary>
        public AccountTabViewController() : base(Constants.CLASS_NAME_ACCOUNT_TAB_VIEW_CONTROLLER, NSBundle.MainBundle) => Initialize();

        /// <summary>
        /// A mandatory method that holds all the constructors-related methods
        /// </summary>
        private void Initialize()
        {
            // This subscribes in the constructor rather than in ViewDidLoad, so tab-switch
            // requests are observed as soon as the controller exists, even before its view loads.
            _notification.AddObserver((NSString)Constants.SWITCH_TAB_ITEM, SwitchTabItem);
            // The launch flag is read once, when the controller is created with the window that
            // holds it. Later changes to the delegate's flag are not picked up.
            AppDelegate? appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
            if (appDelegate != null)
            {
                _launchFinished = appDelegate.isLaunchFinished;
            }
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Sets the default selected tab item as the login tab item
            TabView.SelectAt(0);
            LoadUITexts();
            _notification.AddObserver((NSString)Constants.LANGUAGE_CHANGED, LanguageChanged);
        }

        private void LanguageChanged(NSNotification notification)
        {
            // Once the flag read at creation is true, language changes are ignored and the tab
            // labels are not refreshed.
            if (_launchFinished) return;
            Log.Debug(Constants.LANGUAGE_CHANGED_LOG_HEADER);
            InvokeOnMainThread(LoadUITexts);
        }

        private void SwitchTabItem(NSNotification notification)
        {
            // Tab-switch requests are likewise ignored when the flag read at creation is true.
            if (_launchFinished) return;
            Log.Debug(Constants.SWITCH_TAB_ITEM_LOG_HEADER);
            // The notification's object must be an NSString holding a tab item identifier. A null
            // object is logged and dropped.
            if (notification.Object == null)
            {
                Log.Error(Constants.ERROR_LOG_MSG_INVALID_NOTIFICATION);
                return;
            }
            // This is a direct cast, so an object of any other type throws here rather than being
            // skipped.
            var tabItem = (NSString)notification.Object;
            string tabItemId = tabItem.ToString();
            // Identifiers are compared as strings, and the first matching tab wins. An unknown
            // identifier leaves the current selection unchanged without logging anything.
            for (var i = 0; i < TabViewItems.Length; i++)
            {
                if (((NSString)TabViewItems[i].Identifier).ToString().Equals(tabItemId))
                {
                    TabView.SelectAt(i);
                    break;
                }
            }
        }

        private void LoadUITexts()
        {
            EditYourInformationTabItem.Label = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_EDIT_YOUR_INFORMATION);
            ForgotPasswordTabItem.Label = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_FORGOT_PASSWORD);
            LoginTabItem.Label = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_LOGIN);
            RegisterTabItem.Label = Lang.Translate(Constants.FILE_APPLICATION_UI, Constants.APPEAR_REGISTER);
        }

        [Outlet]
        NSTabViewItem EditYourInformationTabItem { get; set; }

        [Outlet]
        NSTabViewItem ForgotPasswordTabItem { get; set; }

        [Outlet]
        NSTabViewItem LoginTabItem { get; set; }

        [Outlet]
        NSTabViewItem RegisterTabItem { get; set; }

        [Outlet]
        NSTabView TabView { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (EditYourInformationTabItem != null)
            {
                EditYourInformationTabItem.Dispose();
                EditYourInformationTabItem = null;
            }
            if (ForgotPasswordTabItem != null)
            {
                ForgotPasswordTabItem.Dispose();
                ForgotPasswordTabItem = null;
            }
            if (LoginTabItem != null)
            {
                LoginTabItem.Dispose();
                LoginTabItem = null;
            }
            if (RegisterTabItem != null)
            {
                RegisterTabItem.Dispose();
                RegisterTabItem = null;
            }
            if (TabView != null)
            {
                TabView.Dispose();
                TabView = null;
            }
        }
    }
}
