/*
 * Runs the viewer's side-menu toolbar on macOS. Its buttons and pop-up menus turn clicks into
 * posts on the viewer window's notification centre. It also listens there for capture-UAC state,
 * connection status and the sharer's operating system. Every constructor builds the menus and
 * starts a one-second pasteboard poll timer, but the notification centre is only picked up in
 * ViewDidAppear; until then each post is skipped by its null-conditional call. Observers and
 * polling start on each appearance and stop on disappearance. Both timers fire on pool threads and
 * hop to the main thread before touching AppKit.
 */
using Common.Client;
using Common.Client.Settings;
using CoreGraphics;
using Foundation;
using AppKit;
using ObjCRuntime;
using System;
using System.Collections.Generic;
using System.Threading;

namespace RemoteSupport.Mac
{
    [Register("ViewerSideMenuViewController")]
    public partial class ViewerSideMenuViewController : NSViewController
    {
        /// <summary>
        /// Notification centre of the hosting viewer window, assigned in ViewDidAppear. It stays
        /// null until then, and it is not cleared on disappearance, so later clicks still post to
        /// it.
        /// </summary>
        private NSNotificationCenter mNc;
        /// <summary>
        /// Set from HandleCaptureUACButtonChangedState. It drives the capture-UAC button's look,
        /// and on true it also locks the button.
        /// </summary>
        public bool IsSharerSystemUser
        {
            get => _IsSharerSystemUser;
            set
            {
                _IsSharerSystemUser = value;
                var desiredState = _IsSharerSystemUser ? NSCellStateValue.On : NSCellStateValue.Off;
                // The backing field is updated at once, but the button is changed asynchronously
                // on the main thread, so the setter can be called from any thread.
                BeginInvokeOnMainThread(() => {
                    // Comparing against the current state skips redundant updates. For example, a
                    // second true notification leaves an already-On button alone.
                    if (CaptureUACScreensButton.State != desiredState)
                    {
                        CaptureUACScreensButton.State = desiredState;
                        // Copying the normal image into the alternate image keeps the same picture
                        // for both On and Off, so only the cell state shows the difference.
                        CaptureUACScreensButton.AlternateImage = CaptureUACScreensButton.Image;
                        if (_IsSharerSystemUser)
                        {
                            // For a system user the button stays On and is disabled, and turning
                            // off ImageDimsWhenDisabled keeps its image from greying out. The
                            // false branch does not touch Enabled.
                            CaptureUACScreensButton.Enabled = false;
                            CaptureUACScreensButton.Cell.ImageDimsWhenDisabled = false;
                        }
                    }
                });
            }
        }
        private bool _IsSharerSystemUser = false;
        /// <summary>
        /// Written by OnSharerOsChanged. It is read by OperatingSystemLogo and by the menu
        /// filtering that hides items tagged for another OS.
        /// </summary>
        public OperatingSystemName SharerOperatingSystem
        {
            get => _SharerOperationSystem;
            set
            {
                _SharerOperationSystem = value;
            }
        }
        private OperatingSystemName _SharerOperationSystem;
        /// <summary>
        /// Only Linux gets its own image. Windows and every other value, including the default
        /// before any OS notification, return the Windows image.
        /// </summary>
        private NSImage OperatingSystemLogo
        {
            get
            {
                if (OperatingSystemName.Windows.Equals(SharerOperatingSystem))
                {
                    return NSImage.ImageNamed(Strings.SettingsToolsWindowsImageName);
                }
                else if (OperatingSystemName.Linux.Equals(SharerOperatingSystem))
                {
                    return NSImage.ImageNamed(Strings.SettingsToolsLinuxImageName);
                }
                return NSImage.ImageNamed(Strings.SettingsToolsWindowsImageName);
            }
        }
        /// <summary>
        /// The video quality item that is currently checked. VideoQualityChanged_Clicked uses it to
        /// keep exactly one quality checked. It starts as the high 1440p item, which is created in
        /// the On state.
        /// </summary>
        private NSMenuItem encodingMenuItem;
        /// <summary>
        /// Created in InitializeMenus, restarted in ViewDidAppear and paused in ViewDidDisappear.
        /// Each tick runs PollClipboard on the main thread.
        /// </summary>
        private Timer clipboardPollTimer;
        /// <summary>
        /// The last pasteboard text PollClipboard has seen. It is recorded even when
        /// synchronization is off, so turning sync on later does not resend text that was already
        /// seen.
        /// </summary>
        private NSString mLastClipboardContent;
        /// <summary>
        /// Starts false, which matches the FilterUac title the sniff menu item is created with.
        /// Each click flips it.
        /// </summary>
        private bool mSniffGuiSetting;
        public NSMenu sendCommandMenu;
        public NSMenu settingToolsMenu;
        public NSMenu settingsMenu;
        public NSMenu settingsVideoQualityMenu;
        /// <summary>
        /// Written only by the CurrentRecordingState setter. Its default value is whatever the
        /// enum's zero member is.
        /// </summary>
        private VideoRecordingState _CurrentRecordingState;
        public VideoRecordingState CurrentRecordingState
        {
            get => _CurrentRecordingState;
            set
            {
                // Each case updates the recording button's images and then posts the new label
                // text, so listeners can show the matching action.
                switch (value)
                {
                    case VideoRecordingState.Recording:
                        RecordingButton.UpdateImage(NSImage.ImageNamed(Strings.StopRecordingImageName), NSColor.Red, NSImage.ImageNamed($"{Strings.StopRecordingImageName}_Hover"), NSColor.Red);
                        // Starting the blink here means every entry into Recording restarts the
                        // one-second toggle from an immediate first tick.
                        StartRecordingButtonBlinking();
                        mNc?.PostNotificationName(Strings.VideoRecordingStateChangedNotificationName, new NSString(Resources.Strings.StopRecordingText));
                        break;
                    case VideoRecordingState.Paused:
                        // Paused changes the images but does not call StopRecordingButtonBlinking,
                        // so a blink timer started by Recording keeps toggling the button.
                        RecordingButton.UpdateImage(NSImage.ImageNamed(Strings.StopRecordingImageName), ViewerSideMenuButton.MelvoVoOrange, NSImage.ImageNamed($"{Strings.ResumeRecordingImageName}"), ViewerSideMenuButton.MelvoVoOrange);
                        mNc?.PostNotificationName(Strings.VideoRecordingStateChangedNotificationName, new NSString(Resources.Strings.ResumeRecordingText));
                        break;
                    case VideoRecordingState.NotRecording:
                        // Blinking is stopped before the image reset, so the last toggle cannot
                        // land after the button has been restored.
                        StopRecordingButtonBlinking();
                        RecordingButton.UpdateImage(NSImage.ImageNamed(Strings.VideoRecordingImageName), ViewerSideMenuButton.InitialColor, ViewerSideMenuButton.MelvoVoOrange);
                        mNc?.PostNotificationName(Strings.VideoRecordingStateChangedNotificationName, new NSString(Resources.Strings.StartRecordingText));
                        break;
                }
                // The field is written only after the UI work. Inside the switch, the getter still
                // returns the previous state.
                _CurrentRecordingState = value;
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. ToggleRecordingButtonBlink changes button state, so the
        /// call is marshalled to the main thread.
        /// </summary>
        private void OnRecordingButtonBlinkFireTimer(object state) => InvokeOnMainThread(ToggleRecordingButtonBlink);
        /// <summary>
        /// Creates the blink timer on first use. The single-argument Timer constructor leaves it
        /// with infinite due time and period, so it does not fire until Change is called.
        /// </summary>
        private void StartRecordingButtonBlinking()
        {
            if (recordingBlinkTimer == null)
            {
                recordingBlinkTimer = new System.Threading.Timer(OnRecordingButtonBlinkFireTimer);
            }
            // These two button flags are reversed in StopRecordingButtonBlinking, so the two
            // methods must keep them in step.
            RecordingButton.StateDontCare = false;
            RecordingButton.DisableHoverImageChange = true;
            // A due time of 0 fires at once, then every 1000 ms. Each tick flips On/Off, so one
            // full blink cycle takes 2 s.
            recordingBlinkTimer.Change(0, 1000);
        }
        /// <summary>
        /// Returns early if blinking never started, leaving the button flags untouched. Change(-1,
        /// -1) stops the ticks but keeps the timer for reuse. The button keeps whatever state the
        /// last toggle left.
        /// </summary>
        private void StopRecordingButtonBlinking()
        {
            if (recordingBlinkTimer == null)
            {
                return;
            }
            recordingBlinkTimer.Change(-1, -1);
            RecordingButton.StateDontCare = true;
            RecordingButton.DisableHoverImageChange = false;
        }
        /// <summary>
        /// Tokens returned by AddObserver in ViewDidAppear. ViewDidDisappear removes them by token
        /// and then clears the list, so repeated appear/disappear pairs do not pile up handlers.
        /// </summary>
        private List<NSObject> notificationObserverList = new List<NSObject>();
        /// <summary>
        /// Starts at 0, so the first poll reads the pasteboard even if nothing has changed since
        /// launch.
        /// </summary>
        private nint lastChangeCount = 0;
        /// <summary>
        /// Null until the first switch to Recording, which is why StopRecordingButtonBlinking
        /// checks for null.
        /// </summary>
        Timer recordingBlinkTimer;

        /// <summary>
        /// All three constructors call InitializeMenus. However the controller is created, the
        /// menus and the poll timer exist before any view loads.
        /// </summary>
        public ViewerSideMenuViewController(IntPtr handle) : base(handle) { InitializeMenus(); }

        [Export("initWithCoder:")]
        public ViewerSideMenuViewController(NSCoder coder) : base(coder) { InitializeMenus(); }

        public ViewerSideMenuViewController() : base("ViewerSideMenuViewController", NSBundle.MainBundle) 
        { 
            InitializeMenus();
        }

        /// <summary>
        /// Builds the four pop-up menus once per controller. It attaches click handlers and tags,
        /// and starts pasteboard polling.
        /// </summary>
        private void InitializeMenus()
        {
            sendCommandMenu = new NSMenu("SendCommandMenu") { };

            // Tags hold the numeric value of the target operating system. OnSharerOsChanged
            // compares them with the sharer's OS to hide items that do not apply. Both lock-screen
            // items share one title and differ only by tag and handler.
            var sendCommandWindowsMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Common, Strings.SendCommandToWindows), SendCommandToWindows_Clicked) { Tag = (nint)OperatingSystemName.Windows };
            var sendCommandLinuxMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Common, Strings.SendCommandToLinux), SendCommandToLinux_Clicked) { Tag = (nint)OperatingSystemName.Linux };
            var lockScreenWindowsMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.LockRemoteScreen), LockWindowsScreen_Clicked) { Tag = (nint)OperatingSystemName.Windows };
            var lockScreenLinuxMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.LockRemoteScreen), LockLinuxScreen_Clicked) { Tag = (nint)OperatingSystemName.Linux };

            // Explicit indexes fix the menu order as Windows command, Linux command, Windows lock,
            // Linux lock.
            sendCommandMenu.InsertItem(sendCommandWindowsMenuItem, 0);
            sendCommandMenu.InsertItem(sendCommandLinuxMenuItem, 1);
            sendCommandMenu.InsertItem(lockScreenWindowsMenuItem, 2);
            sendCommandMenu.InsertItem(lockScreenLinuxMenuItem, 3);
            
            settingsMenu = new NSMenu("SettingsMenuiewController")
            { 
            };

            // This header item has no action. It only opens the video quality submenu attached
            // below.
            var videoQualityHeaderMenuItem = new NSMenuItem(Lang.Translate(Strings.Settings.Section, Strings.Settings.BasedOnBandWidth));
            settingsMenu.AddItem(videoQualityHeaderMenuItem);

            settingsVideoQualityMenu = new NSMenu("SettingsVideoQualityMenu") {};
            
            // Each quality item's Tag is the exact number VideoQualityChanged_Clicked posts for
            // the bandwidth setting. Editing a tag changes what is sent, not just the display. The
            // high 1440p item starts checked.
            var high1440PMenuItem = new NSMenuItem(Lang.Translate(Strings.Settings.Section, Strings.Settings.High1440P)!, VideoQualityChanged_Clicked) { Tag = 0, State = NSCellStateValue.On };
            encodingMenuItem = high1440PMenuItem;
            var high1080PMenuItem = new NSMenuItem(Lang.Translate(Strings.Settings.Section, Strings.Settings.High1080P)!, VideoQualityChanged_Clicked) { Tag = 40 };
            var high720PMenuItem = new NSMenuItem(Lang.Translate(Strings.Settings.Section, Strings.Settings.High720P)!, VideoQualityChanged_Clicked) { Tag = 55 };
            var medium1440PMenuItem = new NSMenuItem(Lang.Translate(Strings.Settings.Section, Strings.Settings.Medium1440P)!, VideoQualityChanged_Clicked) { Tag = 70 };
            var medium1080PMenuItem = new NSMenuItem(Lang.Translate(Strings.Settings.Section, Strings.Settings.Medium1080P)!, VideoQualityChanged_Clicked) { Tag = 85 };
            var medium720PMenuItem = new NSMenuItem(Lang.Translate(Strings.Settings.Section, Strings.Settings.Medium720P)!, VideoQualityChanged_Clicked) { Tag = 100 };

            settingsVideoQualityMenu.InsertItem(high1440PMenuItem, 0);
            settingsVideoQualityMenu.InsertItem(high1080PMenuItem, 1);
            settingsVideoQualityMenu.InsertItem(high720PMenuItem, 2);
            settingsVideoQualityMenu.InsertItem(medium1440PMenuItem, 3);
            settingsVideoQualityMenu.InsertItem(medium1080PMenuItem, 4);
            settingsVideoQualityMenu.InsertItem(medium720PMenuItem, 5);

            // Attaching the submenu makes the header item open the quality list instead of acting
            // on a click.
            videoQualityHeaderMenuItem.Submenu = settingsVideoQualityMenu;

            // The title starts as the filter text, in line with mSniffGuiSetting starting false.
            // SwitchSniffGui_Clicked swaps the title on each toggle.
            var sniffGuiMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.FilterUac), SwitchSniffGui_Clicked);
            settingsMenu.AddItem(sniffGuiMenuItem);

            var enableP2PMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.EnableP2P), SwitchP2P_Clicked);
            // The check mark is read from GlobalSettings once here. After that, only
            // SwitchP2P_Clicked changes it.
            var enableP2P = GlobalSettings.EnableP2P;
            Serilog.Log.Debug("Enable p2p : {EnableP2P}", enableP2P);
            enableP2PMenuItem.State = (enableP2P ? NSCellStateValue.On : NSCellStateValue.Off);
            settingsMenu.AddItem(enableP2PMenuItem);

            settingToolsMenu = new NSMenu("SettingsToolsMenu")
            { 
            };

            // Seven Windows tools and one Linux tool are tagged like the send-command items, so
            // the same OS filter hides the ones that do not match.
            var openTaskManagerWindowsMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Common, Strings.OpenWindowsTM), OpenTaskManager_Clicked) { Tag = (nint)OperatingSystemName.Windows };
            var openFileExplorerWindowsMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.OpenWindowsFilesManager), OpenFileExplorer_Clicked) { Tag = (nint)OperatingSystemName.Windows };
            var openControlPanelWindowsMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.OpenControlPanel), OpenControlPanel_Clicked) { Tag = (nint)OperatingSystemName.Windows };
            var openControlPanelUninstallPageWindowsMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.UninstallApplications), OpenControlPanelUninstallPage_Clicked) { Tag = (nint)OperatingSystemName.Windows };
            var openControlPanelProgramsPageWindowsMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.OpenWindowsProgramsAndFeatures), OpenControlPanelProgramsPage_Clicked) { Tag = (nint)OperatingSystemName.Windows };
            var openAddRemovePageWindowsMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.OpenWindowsAddRemovePage), OpenAddRemovePage_Clicked) { Tag = (nint)OperatingSystemName.Windows };
            var openControlPanelDisableDriversPageWindowsMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.DisableDevices), OpenControlPanelDriversPage_Clicked) { Tag = (nint)OperatingSystemName.Windows };
            var openTerminalLinuxMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.OpenTerminal), OpenTerminal_Clicked) { Tag = (nint)OperatingSystemName.Linux };

            settingToolsMenu.InsertItem(openTaskManagerWindowsMenuItem, 0);
            settingToolsMenu.InsertItem(openFileExplorerWindowsMenuItem, 1);
            settingToolsMenu.InsertItem(openControlPanelWindowsMenuItem, 2);
            settingToolsMenu.InsertItem(openControlPanelUninstallPageWindowsMenuItem, 3);
            settingToolsMenu.InsertItem(openControlPanelProgramsPageWindowsMenuItem, 4);
            settingToolsMenu.InsertItem(openAddRemovePageWindowsMenuItem, 5);
            settingToolsMenu.InsertItem(openControlPanelDisableDriversPageWindowsMenuItem, 6);
            settingToolsMenu.InsertItem(openTerminalLinuxMenuItem, 7);

            // Polls the general pasteboard every 1000 ms from the moment the controller is built,
            // before any view exists, until the view disappears; each tick hops to the main thread.
            clipboardPollTimer = new System.Threading.Timer(OnClipboardPollTimerTick, null, 0, 1000);
        }

        /// <summary>
        /// Sets up the loaded view: a transparent layer-backed background, a hidden tools button
        /// and the first set of tooltips.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // The view must be layer-backed before its layer can be given a clear background
            // colour.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = new CGColor(CGConstantColor.Clear);
            // The tools button stays hidden until OnSharerOsChangedOnMainThread gives it an OS
            // logo and shows it.
            SettingToolsButton.Hidden = true;

            // Tooltips need the outlets, which are only connected once the view has loaded.
            OnLanguageStringChanged();
        }

        /// <summary>
        /// The notification's payload is ignored. A status change only re-applies the translated
        /// tooltips, on the main thread.
        /// </summary>
        private void OnConnectionStatusChanged(NSNotification notification)
        {
            Serilog.Log.Debug("Connection status changed");
            InvokeOnMainThread(OnLanguageStringChanged);
        }

        /// <summary>
        /// Expects the notification object's string form to name an OperatingSystemName. A null
        /// object or unparseable text leaves the OS, the button and the menus unchanged.
        /// </summary>
        private void OnSharerOsChanged(NSNotification notification)
        {
            Serilog.Log.Debug("Sharer operating system changed");
            if (!(notification.Object is null))
            {
                var obj = notification.Object;
                // Enum.TryParse accepts a member name or a numeric string. For example, "Linux"
                // and the enum's numeric value for Linux both give Linux.
                if (!(obj is null) && Enum.TryParse(obj.ToString(), out OperatingSystemName ose))
                {
                    SharerOperatingSystem = ose;
                    // InvokeOnMainThread waits for the button update before the menu filtering
                    // below runs.
                    InvokeOnMainThread(OnSharerOsChangedOnMainThread);
                    foreach (var subMenu in sendCommandMenu.Items)
                    {
                        // Items tagged 0 are never hidden. For any other tag, an item is hidden
                        // when its tag differs from the sharer OS value. For a Linux sharer, the
                        // two Windows-tagged items are hidden and the Linux ones stay. Nothing
                        // here sets Hidden back to false.
                        if (subMenu.Tag != 0 && (int) SharerOperatingSystem != subMenu.Tag)
                        {
                            subMenu.Hidden = true;
                        }
                    }

                    // Applies the same tag rule to the tools menu, so only tools for the sharer's
                    // OS remain visible.
                    foreach (var subMenu in settingToolsMenu.Items)
                    {
                        if (subMenu.Tag != 0 && (int)SharerOperatingSystem != subMenu.Tag)
                        {
                            subMenu.Hidden = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets every button's tooltip from the current translations. Runs from ViewDidLoad and
        /// after connection status changes.
        /// </summary>
        private void OnLanguageStringChanged()
        {
            CaptureUACScreensButton.ToolTip = Lang.Translate(Strings.Categories.Viewer, Strings.Settings.CaptureUac);
            SettingToolsButton.ToolTip = Lang.Translate(Strings.Categories.Viewer, Strings.TitleUsefulTools);
            SettingsButton.ToolTip = Lang.Translate(Strings.Categories.Common, Strings.Settings.Title);
            ChangeMonitorButton.ToolTip = Lang.Translate(Strings.Categories.Common, Strings.Settings.ChangeMonitor);
            // The recording tooltip is always set to the start text here, whatever the current
            // recording state.
            RecordingButton.ToolTip = Lang.Translate(Strings.Categories.Viewer, Strings.StartRecordingText);
            TakeScreenShotButton.ToolTip = Lang.Translate(Strings.Categories.Viewer, Strings.ScreenShotText);
            UploadFileButton.ToolTip = Lang.Translate(Strings.Categories.Common, Strings.UploadFile);
            ClipboardSynchronizationButton.ToolTip = Lang.Translate(Strings.Categories.Common, Strings.EnableClipboard);
            SendCommandButton.ToolTip = Lang.Translate(Strings.Categories.Common, Strings.OpenMenuText);
            ComputerInformationButton.ToolTip = Lang.Translate(Strings.Categories.Common, Strings.ViewComputerInformationText);
            ChatButton.ToolTip = Lang.Translate(Strings.Categories.Common, Strings.OpenChatText);
        }
        #region File Notification/Observer registering
        /// <summary>
        /// Attaches the controller to the hosting window's notification centre and starts
        /// pasteboard polling.
        /// </summary>
        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // Pasteboard polling starts again each time the menu is shown.
            clipboardPollTimer.Change(0, 1000);

            // If the window is not a ViewerWindow, no observers are added and mNc keeps its
            // previous value, which is null on the first appearance.
            var viewerWindow = View.Window as ViewerWindow;
            if (viewerWindow == null)
            {
                Serilog.Log.Error("The side menu is not hosted in a viewer window");
                return;
            }

            mNc = viewerWindow.ViewerNotificationCenter;
            
            // Each token is kept so ViewDidDisappear can remove exactly these observers from the
            // same centre.
            notificationObserverList.Add(mNc.AddObserver(new NSString(Strings.CaptureUACButtonChangedStateNotificationName), HandleCaptureUACButtonChangedState));
            notificationObserverList.Add(mNc.AddObserver(new NSString(Strings.ConnectedStatusChangedNotificationName), OnConnectionStatusChanged));
            notificationObserverList.Add(mNc.AddObserver(new NSString(Strings.SharerOSChangedNotificationName), OnSharerOsChanged));
        }

        /// <summary>
        /// Removes the observers added by ViewDidAppear and stops pasteboard polling.
        /// </summary>
        public override void ViewDidDisappear()
        {
            base.ViewDidDisappear();
            // Pasteboard polling stops while the menu is not shown, e.g. once its window is closed.
            clipboardPollTimer.Change(-1, -1);
            // With no centre, ViewDidAppear returned before adding anything, so there is nothing
            // to remove.
            if (mNc == null)
            {
                return;
            }
            foreach (var observer in notificationObserverList)
            {
                mNc.RemoveObserver(observer);
            }
            notificationObserverList.Clear();
        }
        #endregion

        /// <summary>
        /// Receives whether the capture-UAC button should be locked. The value is passed on to
        /// IsSharerSystemUser, which schedules the button change on the main thread.
        /// </summary>
        public void HandleCaptureUACButtonChangedState(NSNotification notification)
        {
            if (notification.Object == null)
            {
                Serilog.Log.Error("Capture UAC button state notification carries no value");
                return;
            }
            // The notification object must be an NSNumber. Another object type would make this
            // cast throw.
            var isDisabled = ((NSNumber)notification.Object).BoolValue;
            Serilog.Log.Debug("Capture UAC button disabled: " + isDisabled.ToString());
            IsSharerSystemUser = isDisabled;
        }
        /// <summary>
        /// Runs on a thread-pool thread. The pasteboard read and the button check happen on the
        /// main thread.
        /// </summary>
        private void OnClipboardPollTimerTick(object state) => InvokeOnMainThread(PollClipboard);

        /// <summary>
        /// Every command handler posts the same notification name with its own fixed number, so
        /// that number alone tells the receiver which command was chosen.
        /// </summary>
        private void SendCommandToWindows_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Send command to Windows clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(3));
        }
        private void LockLinuxScreen_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Lock Linux screen clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(9));
        }
        private void LockWindowsScreen_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Lock Windows screen clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(8));
        }

        private void SendCommandToLinux_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Send command to Linux clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(2));
        }
        private void OpenTaskManager_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Open task manager clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(1));
        }
        private void OpenFileExplorer_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Open file explorer clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(14));
        }
        private void OpenControlPanel_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Open control panel clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(15));
        }

        private void OpenControlPanelUninstallPage_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Open uninstall page clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(16));
        }

        private void OpenControlPanelProgramsPage_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Open programs page clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(17));
        }

        private void OpenAddRemovePage_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Open add/remove page clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(18));
        }

        private void OpenControlPanelDriversPage_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Open drivers page clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(19));
        }

        private void OpenTerminal_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Open terminal clicked");
            mNc?.PostNotificationName(Strings.SendCommandRequestedName, new NSNumber(101));
        }
        /// <summary>
        /// Builds a short-lived pop-up menu for the recording button. It only appears while
        /// recording or paused; in any other state the method returns without showing anything.
        /// </summary>
        private void RecordingButtonMenuButtonClicked()
        {
            if (!CurrentRecordingState.Equals(VideoRecordingState.Recording)  && !CurrentRecordingState.Equals(VideoRecordingState.Paused))
            {
                return;
            }
            // The pool drains the Objective-C objects made for this one-off menu when the block
            // ends.
            using (var _ = new NSAutoreleasePool ())
            {
                var displayMenu = new NSMenu("RecordingMenuFlim")
                {
                };
                var recordAgainMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.StartOverRecordingText), RecordAgain_Clicked) ;
                var resumeRecordMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.ResumeRecordingText), ResumeFilming_Clicked);
                var abortRecordingMenuItem = new NSMenuItem(Lang.Translate(Strings.Categories.Viewer, Strings.CancelRecordingText), AbortFilming_Clicked);

                recordAgainMenuItem.Image = NSImage.ImageNamed(Strings.VideoRecordingImageName);
                recordAgainMenuItem.Image.Size = new CGSize(20, 20);
                resumeRecordMenuItem.Image = NSImage.ImageNamed(Strings.ResumeRecordingImageName);
                resumeRecordMenuItem.Image.Size = new CGSize(20, 20);
                abortRecordingMenuItem.Image = NSImage.ImageNamed(Strings.StopRecordingImageName);
                abortRecordingMenuItem.Image.Size = new CGSize(20, 20);

                // Paused offers resume and cancel. Recording offers start-over and cancel. Both
                // share the cancel item in the second slot.
                switch (CurrentRecordingState)
                {
                    case VideoRecordingState.Paused:
                        displayMenu.InsertItem(resumeRecordMenuItem, 0);
                        displayMenu.InsertItem(abortRecordingMenuItem, 1);
                        break;
                    case VideoRecordingState.Recording:
                        displayMenu.InsertItem(recordAgainMenuItem, 0);
                        displayMenu.InsertItem(abortRecordingMenuItem, 1);
                        break;
                }
                // Invert menu horizontal position
                var anchorPoint = new CGPoint(-displayMenu.Size.Width, RecordingButton.Frame.Location.Y + RecordingButton.Frame.Height);
                // For example, a 200-point-wide menu and a button at y 300 with height 40 give the
                // anchor (-200, 340) in SideMenuView coordinates. The menu then opens to the left
                // of the side menu, level with the button's upper edge.
                displayMenu.PopUpMenu(null, anchorPoint, SideMenuView);
            }
        }
        /// <summary>
        /// Going back to NotRecording stops the blink and resets the button through the property
        /// setter.
        /// </summary>
        private void AbortFilming_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Abort recording clicked"); 
            CurrentRecordingState = VideoRecordingState.NotRecording;
        }

        /// <summary>
        /// Re-entering Recording restarts the blink timer with an immediate tick.
        /// </summary>
        private void ResumeFilming_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Resume recording clicked");
            CurrentRecordingState = VideoRecordingState.Recording;
        }

        /// <summary>
        /// The start-over item moves the state to Paused, not to Recording.
        /// </summary>
        private void RecordAgain_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Record again clicked");
            CurrentRecordingState = VideoRecordingState.Paused;
        }

        /// <summary>
        /// Posts the chosen item's Tag as the bandwidth value, then moves the check mark. Clicking
        /// the already-checked item turns it Off and then On, so it stays checked. The sender must
        /// be an NSMenuItem, because the `as` cast gives null otherwise.
        /// </summary>
        private void VideoQualityChanged_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("Video quality changed");
            NSMenuItem videoQualityMenuItem = sender as NSMenuItem;
            mNc?.PostNotificationName(Strings.UpdateBandwidthSettingName, new NSNumber(videoQualityMenuItem.Tag));
            encodingMenuItem.State = NSCellStateValue.Off;
            videoQualityMenuItem.State = NSCellStateValue.On;
            encodingMenuItem = videoQualityMenuItem;
        }
        /// <summary>
        /// Flips the local setting, relabels the item to offer the opposite action and posts the
        /// new value. NSObject.FromObject boxes the bool as an NSNumber.
        /// </summary>
        private void SwitchSniffGui_Clicked(object sender, EventArgs e)
        {
            mSniffGuiSetting = !mSniffGuiSetting;
            Serilog.Log.Debug("Sniff GUI setting switched");
            var menuItem = (NSMenuItem)sender;
            if (mSniffGuiSetting == true)
            {
                menuItem.Title = Lang.Translate(Strings.Categories.Viewer, Strings.CaptureUac);
            }
            else
            {
                menuItem.Title = Lang.Translate(Strings.Categories.Viewer, Strings.FilterUac);
            }

            mNc?.PostNotificationName(Strings.SniffGuiSettingName, NSObject.FromObject(mSniffGuiSetting));
        }

        /// <summary>
        /// Reads the stored setting, sets the check mark and stored value to its opposite, and
        /// posts the new value. For example, if EnableP2P is true, the item turns Off, the setting
        /// becomes false and false is posted.
        /// </summary>
        private void SwitchP2P_Clicked(object sender, EventArgs e)
        {
            Serilog.Log.Debug("P2P setting switched");
            var menuItem = (NSMenuItem)sender;
            var enableP2P = GlobalSettings.EnableP2P;
            menuItem.State = (enableP2P ? NSCellStateValue.Off:NSCellStateValue.On);
            GlobalSettings.EnableP2P = !enableP2P;

            mNc?.PostNotificationName(Strings.EnableP2PName, Foundation.NSObject.FromObject(!enableP2P));
        }

        /// <summary>
        /// Outlets are connected when the view loads from its interface file. They are null before
        /// that and after ReleaseDesignerOutlets.
        /// </summary>
        [Outlet]
        private ViewerSideMenuButton CaptureUACScreensButton { get; set; }

        [Outlet]
        private NSButton ChangeMonitorButton { get; set; }

        [Outlet]
        private NSButton ChatButton { get; set; }

        [Outlet]
        private NSButton ClipboardSynchronizationButton { get; set; }

        [Outlet]
        private ViewerSideMenuButton ComputerInformationButton { get; set; }

        [Outlet]
        private ViewerSideMenuButton RecordingButton { get; set; }

        [Outlet]
        private ViewerSideMenuButton SendCommandButton { get; set; }

        [Outlet]
        private ViewerSideMenuButton SettingsButton { get; set; }

        [Outlet]
        private ViewerSideMenuButton SettingToolsButton { get; set; }

        [Outlet]
        private ViewerSideMenuView SideMenuView { get; set; }

        [Outlet]
        private ViewerSideMenuButton TakeScreenShotButton { get; set; }

        [Outlet]
        private ViewerSideMenuButton UploadFileButton { get; set; }

        /// <summary>
        /// Forces the button Off before posting a notification with no payload. The UAC state
        /// reported back through HandleCaptureUACButtonChangedState can then set it On again.
        /// </summary>
        [Action("CaptureUACScreensButtonClicked:")]
        private void CaptureUACScreensButtonClicked(NSObject sender)
        {
            Serilog.Log.Debug("Capture UAC screens button clicked");
            CaptureUACScreensButton.State= NSCellStateValue.Off;
            mNc?.PostNotificationName(Strings.CaptureUACButtonClickedName, null);
        }

        /// <summary>
        /// Posts with no payload; the button itself keeps no monitor state here.
        /// </summary>
        [Action("ChangeMonitorButtonClicked:")]
        private void ChangeMonitorButtonClicked(NSObject sender)
        {
            mNc?.PostNotificationName(Strings.ChangeViewerMonitorButtonClickedName, null);
        }

        /// <summary>
        /// The chat and computer-information buttons post the same switch-panel notification and
        /// differ only in the panel name. The tooltip reads the button state after the click, so On
        /// offers the exit text.
        /// </summary>
        [Action("ChatButtonClicked:")]
        private void ChatButtonClicked(NSObject sender)
        {
            mNc?.PostNotificationName(Strings.Chat.ChatControllerRequestSwitchPanelNotificationName, new NSString(Strings.Chat.ChatPanel));
            ChatButton.ToolTip = ChatButton.State.Equals(NSCellStateValue.On) ? Lang.Translate(Strings.Categories.Viewer, Strings.ExitChatText) : Lang.Translate(Strings.Categories.Common, Strings.OpenChatText);
        }

        /// <summary>
        /// A button that reads On after the click posts true, and its tooltip then offers to
        /// disable sync; Off posts false and offers to enable it.
        /// </summary>
        [Action("ClipboardSynchronizationButtonClicked:")]
        private void ClipboardSynchronizationButtonClicked(NSObject sender)
        {
            var clipboardSync = ClipboardSynchronizationButton.State.Equals(NSCellStateValue.On);
            // This subscribe or unsubscribes the clipboard synchronization
            mNc?.PostNotificationName(Strings.EnableClipboardSynchronizationNotificationName, NSNumber.FromBoolean(clipboardSync));
            ClipboardSynchronizationButton.ToolTip = !clipboardSync? Lang.Translate(Strings.Categories.Common, Strings.EnableClipboard) : Lang.Translate(Strings.Categories.Common, Strings.DisableClipboard);
           
        }

        /// <summary>
        /// Uses the same switch-panel notification as chat, with the information panel name. The
        /// tooltip follows the button's post-click state.
        /// </summary>
        [Action("ComputerInformationButtonClicked:")]
        private void ComputerInformationButtonClicked(NSObject sender)
        {
            Serilog.Log.Debug("Computer information button clicked");
            mNc?.PostNotificationName(Strings.Chat.ChatControllerRequestSwitchPanelNotificationName, new NSString(Strings.InformationPanel));
            ComputerInformationButton.ToolTip = ComputerInformationButton.State.Equals(NSCellStateValue.On) ? Lang.Translate(Strings.Categories.Viewer, Strings.ExitComputerInformationText) : Lang.Translate(Strings.Categories.Common, Strings.ViewComputerInformationText);
        }

        /// <summary>
        /// A click from NotRecording starts recording directly. In Recording or Paused it opens the
        /// action menu instead of changing state.
        /// </summary>
        [Action("RecordButtonClicked:")]
        private void RecordButtonClicked(NSObject sender)
        {
            Serilog.Log.Debug("Record button clicked");
            switch (CurrentRecordingState)
            {
                case VideoRecordingState.NotRecording:
                    CurrentRecordingState = VideoRecordingState.Recording;
                    break;
                case VideoRecordingState.Recording:
                case VideoRecordingState.Paused:
                    RecordingButtonMenuButtonClicked();
                    break;
            }
        }
        /// <summary>
        /// Pops up the prebuilt send-command menu. Any sender that is not an NSButton is ignored,
        /// because the anchor comes from the button's frame.
        /// </summary>
        [Action("SendCommandButtonClicked:")]
        private void SendCommandButtonClicked(NSObject sender)
        {
            Serilog.Log.Debug("Send command button clicked");
            if (sender is NSButton sendCommandMenuButton)
            {
                // Invert menu horizontal position
                CGPoint anchorPoint = new CGPoint(-sendCommandMenu.Size.Width, sendCommandMenuButton.Frame.Location.Y + sendCommandMenuButton.Frame.Height);
                sendCommandMenu.PopUpMenu(null, anchorPoint, SideMenuView);
            }
        }
        /// <summary>
        /// Pops up the settings menu, anchored to the sending button like the other pop-ups.
        /// </summary>
        [Action("SettingsButtonClicked:")]
        private void SettingsButtonClicked(NSObject sender)
        {
            Serilog.Log.Debug("Settings button clicked");
            if (sender is NSButton settingsMenuButton)
            {
                // Invert menu horizontal position
                CGPoint anchorPoint = new CGPoint(-settingsMenu.Size.Width, settingsMenuButton.Frame.Location.Y + settingsMenuButton.Frame.Height);
                settingsMenu.PopUpMenu(null, anchorPoint, SideMenuView);
            }
        }
        /// <summary>
        /// The tools menu only shows items left visible by the sharer-OS filter.
        /// </summary>
        [Action("SettingToolsButtonClicked:")]
        private void SettingToolsButtonClicked(NSObject sender)
        {
            Serilog.Log.Debug("Setting tools button clicked");
            if (sender is NSButton settingToolsMenuButton)
            {
                // Invert menu horizontal position
                CGPoint anchorPoint = new CGPoint(-settingToolsMenu.Size.Width, settingToolsMenuButton.Frame.Location.Y + settingToolsMenuButton.Frame.Height);
                settingToolsMenu.PopUpMenu(null, anchorPoint, SideMenuView);
            }
        }
        /// <summary>
        /// Posts a screenshot request with no payload.
        /// </summary>
        [Action("TakeScreenShotButtonClicked:")]
        private void TakeScreenShotButtonClicked(NSObject sender)
        {
            Serilog.Log.Debug("Take screenshot button clicked");
            mNc?.PostNotificationName(Strings.ScreenshotNotificationName, null);
        }
        /// <summary>
        /// Shows a file picker as a sheet on the key window. Multiple files can be chosen, but
        /// directories cannot.
        /// </summary>
        [Action("UploadFileButtonClicked:")]
        private void UploadFileButtonClicked(NSObject sender)
        {
            Serilog.Log.Debug("Upload file button clicked");
            NSOpenPanel _openDlg = new NSOpenPanel();
            _openDlg.ShowsResizeIndicator = true;
            _openDlg.ShowsHiddenFiles = false;
            _openDlg.CanChooseDirectories = false;
            _openDlg.CanCreateDirectories = true;
            _openDlg.CanChooseFiles = true;
            _openDlg.AllowsMultipleSelection = true;
            
            // The completion block runs after the sheet closes. The URLs are read from the panel
            // itself at that point.
            _openDlg.BeginSheet(NSApplication.SharedApplication.KeyWindow, delegate (nint result)
            {
                // Response codes outside the NSModalResponse enum are dropped before the cast.
                if (!Enum.IsDefined(typeof(NSModalResponse), (long)result))
                {
                    return;
                }
                NSModalResponse modalResponse = (NSModalResponse)(long)result;
                // Only an OK result with at least one URL posts. Cancel or an empty selection
                // posts nothing.
                if (modalResponse == NSModalResponse.OK && _openDlg.Urls != null && _openDlg.Urls.Length > 0)
                {
                    mNc?.PostNotificationName(Strings.UploadFileRequestedName, NSArray.FromNSObjects(_openDlg.Urls));
                }
            });
        }
        /// <summary>
        /// Disposes each connected outlet and sets it to null. After this runs, handlers that use
        /// these outlets will find them null.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (CaptureUACScreensButton != null)
            {
                CaptureUACScreensButton.Dispose();
                CaptureUACScreensButton = null;
            }
            if (ChangeMonitorButton != null)
            {
                ChangeMonitorButton.Dispose();
                ChangeMonitorButton = null;
            }
            if (ChatButton != null)
            {
                ChatButton.Dispose();
                ChatButton = null;
            }
            if (ClipboardSynchronizationButton != null)
            {
                ClipboardSynchronizationButton.Dispose();
                ClipboardSynchronizationButton = null;
            }
            if (ComputerInformationButton != null)
            {
                ComputerInformationButton.Dispose();
                ComputerInformationButton = null;
            }
            if (RecordingButton != null)
            {
                RecordingButton.Dispose();
                RecordingButton = null;
            }
            if (SendCommandButton != null)
            {
                SendCommandButton.Dispose();
                SendCommandButton = null;
            }
            if (SettingsButton != null)
            {
                SettingsButton.Dispose();
                SettingsButton = null;
            }
            if (SettingToolsButton != null)
            {
                SettingToolsButton.Dispose();
                SettingToolsButton = null;
            }
            if (SideMenuView != null)
            {
                SideMenuView.Dispose();
                SideMenuView = null;
            }
            if (TakeScreenShotButton != null)
            {
                TakeScreenShotButton.Dispose();
                TakeScreenShotButton = null;
            }
            if (UploadFileButton != null)
            {
                UploadFileButton.Dispose();
                UploadFileButton = null;
            }
        }

        /// <summary>
        /// Each call flips the button between On and Off; the blink timer calls it once per second.
        /// </summary>
        private void ToggleRecordingButtonBlink()
        {
            RecordingButton.State = RecordingButton.State.Equals(NSCellStateValue.On) ? NSCellStateValue.Off : NSCellStateValue.On;
        }
        /// <summary>
        /// Shows the tools button with the logo for the current SharerOperatingSystem. It runs on
        /// the main thread because it changes AppKit views.
        /// </summary>
        private void OnSharerOsChangedOnMainThread()
        {
            SettingToolsButton.UpdateImage(OperatingSystemLogo);
            SettingToolsButton.Hidden = false;
        }

        /// <summary>
        /// Sends new pasteboard text to the sharer when clipboard sync is on. NSPasteboard's
        /// ChangeCount rises on every pasteboard write, so an unchanged count means nothing new.
        /// For example, if the count is 57 on one tick and still 57 on the next, the second tick
        /// returns at once.
        /// </summary>
        private void PollClipboard()
        {
            var pb = NSPasteboard.GeneralPasteboard;
            nint currentChangeCount = pb.ChangeCount;
            if (currentChangeCount == lastChangeCount)
            {
                /* The viewer clipboard has not changed so send nothing*/
                return;
            }

            // Asks the pasteboard only for NSString objects, so non-text content is never read.
            Class[] textClasses = new Class[] {new Class (nameof (NSString)) };
            bool canReadText = pb.CanReadObjectForClasses(textClasses, null);

            if (canReadText)
            {
                NSObject[] objectsToPaste = pb.ReadObjectsForClasses(textClasses, null);

                // Only strings that differ from mLastClipboardContent are recorded and posted.
                // Copying the same text again updates the count but sends nothing.
                foreach (var obj in objectsToPaste)
                {
                    if (obj is NSString text)
                    {
                        if (!text.Equals(mLastClipboardContent))
                        {
                            Serilog.Log.Debug("Viewer clipboard content changed");
                            mLastClipboardContent = text;
                            if (ClipboardSynchronizationButton != null)
                            {
                                if (ClipboardSynchronizationButton.State.Equals(NSCellStateValue.On))
                                {
                                    Serilog.Log.Debug("Sending clipboard text to the sharer");
                                    this.mNc?.PostNotificationName(Strings.SendTextThroughClipboardName, mLastClipboardContent);
                                }
                            }
                        }
                    }
                }
            }
            // The count is stored even when no text was found or sent, so the same change is not
            // examined again.
            lastChangeCount = currentChangeCount;
        }
    }
}
