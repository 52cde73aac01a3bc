/*
 * Shows which macOS privacy permissions the app holds and opens the matching system settings
 * panes. The full-disk-access row is hidden as soon as the view loads. While the window is
 * visible, two notification observers stay registered. A language change rebuilds every label, and
 * app activation re-reads the permission states. The user may change a setting in System Settings
 * and then return, which is when activation fires. Observers are added on appear and removed on
 * disappear, so repeated showings do not stack duplicates.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Common.Client;
using Common.Client.Mac.Extensions;
using Foundation;
using RemoteSupport.Mac.Helpers;
using Serilog;

namespace RemoteSupport.Mac.Controllers
{
    [Register("PermissionsViewController")]
    public class PermissionsViewController : NSViewController
    {
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
        /// <summary>
        /// Tokens returned by AddObserver; they are needed to unregister the block-based observers
        /// in ViewDidDisappear.
        /// </summary>
        private List<NSObject> observerReferences = new List<NSObject>();

        public PermissionsViewController(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        [Outlet]
        NSTextField AccessibilityDescriptionLabel { get; set; }

        [Outlet]
        NSTextField AccessibilityLabel { get; set; }

        [Outlet]
        NSButton AccessibilityStatusButton { get; set; }

        [Outlet]
        NSTextField FullDiskAccessDescriptionLabel { get; set; }

        [Outlet]
        NSTextField FullDiskAccessLabel { get; set; }

        [Outlet]
        NSButton FullDiskAccessStatusButton { get; set; }

        [Outlet]
        NSButton OpenAccessibilityButton { get; set; }

        [Outlet]
        NSButton OpenFullDiskAccessButton { get; set; }

        [Outlet]
        NSButton OpenScreenRecordingButton { get; set; }

        [Outlet]
        NSTextField PermissionInquiryLabel { get; set; }

        [Outlet]
        NSTextField PermissionsWarningLabel { get; set; }

        [Outlet]
        NSTextField ReviewSystemAccessLabel { get; set; }

        [Outlet]
        NSButton ScreenRecordingStatusButton { get; set; }

        [Outlet]
        NSTextField SessionRecordingDescriptionLabel { get; set; }

        [Outlet]
        NSTextField SessionRecordingLabel { get; set; }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Hide full disk access
            FullDiskAccessLabel.Hidden = true;
            FullDiskAccessDescriptionLabel.Hidden = true;
            FullDiskAccessStatusButton.Hidden = true;
            OpenFullDiskAccessButton.Hidden = true;
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();

            // Clearing the Resizable bit keeps the window at the storyboard's size.
            View.Window.StyleMask &= ~NSWindowStyle.Resizable;

            RefreshTranslation();

            // Block observers run on the posting thread, so each UI update is marshalled to the
            // main thread. Registration happens per appearance and is balanced by
            // ViewDidDisappear.
            observerReferences.Add(notificationCenter.AddObserver(new NSString(Constants.SelectedLanguageChangedName), (e) =>
            {
                Log.Debug(Constants.LanguageChange);
                InvokeOnMainThread(() => { RefreshTranslation(); });
            }));
            observerReferences.Add(notificationCenter.AddObserver(new NSString(Constants.ApplicationDidBecomeActiveName), (e) =>
            {
                Log.Debug(Constants.DidBecomeActiveNotificationWasReceived);
                InvokeOnMainThread(() => { RefreshPermissionsStatus(); });
            }));
        }

        public override void ViewDidDisappear()
        {
            base.ViewDidDisappear();

            // Removing every token and clearing the list keeps the next ViewDidAppear from leaving
            // two live observers per notification.
            foreach (var observeReference in observerReferences)
            {
                notificationCenter.RemoveObserver(observeReference);
            }
            observerReferences.Clear();
        }

        /// <summary>
        /// Each of the three rows uses one PermissionHelper flag to choose both its translated
        /// Allowed/Not allowed title and its available or unavailable status image.
        /// </summary>
        public void RefreshPermissionsStatus()
        {
            ScreenRecordingStatusButton.Title = PermissionHelper.ScreenRecordingStatusAllowed ? Lang.Translate(Constants.Permissions, Constants.AllowedPermitted) : Lang.Translate(Constants.Permissions, Constants.NotAllowedForPermitted);
            ScreenRecordingStatusButton.Image = PermissionHelper.ScreenRecordingStatusAllowed ? NSImage.ImageNamed(NSImageName.StatusAvailable) : NSImage.ImageNamed(NSImageName.StatusUnavailable);

            AccessibilityStatusButton.Title = PermissionHelper.AcessibilityStatusAllowed ? Lang.Translate(Constants.Permissions, Constants.AllowedPermitted) : Lang.Translate(Constants.Permissions, Constants.NotAllowedForPermitted);
            AccessibilityStatusButton.Image = PermissionHelper.AcessibilityStatusAllowed ? NSImage.ImageNamed(NSImageName.StatusAvailable) : NSImage.ImageNamed(NSImageName.StatusUnavailable);

            FullDiskAccessStatusButton.Title = PermissionHelper.FullDiskAccessStatusAllowed ? Lang.Translate(Constants.Permissions, Constants.AllowedPermitted) : Lang.Translate(Constants.Permissions, Constants.NotAllowedForPermitted);
            FullDiskAccessStatusButton.Image = PermissionHelper.FullDiskAccessStatusAllowed ? NSImage.ImageNamed(NSImageName.StatusAvailable) : NSImage.ImageNamed(NSImageName.StatusUnavailable);
        }

        /// <summary>
        /// Window title and labels come from the Permissions translation section, and Product.Name
        /// fills the placeholder in the longer texts. Single-line mode is turned off so long
        /// descriptions wrap. The method ends by refreshing status, because status titles are
        /// translated too.
        /// </summary>
        public void RefreshTranslation()
        {
            View.Window.Title = Lang.Translate(Constants.Permissions, Constants.WindowTitle);
            PermissionInquiryLabel.UsesSingleLineMode = false;
            PermissionsWarningLabel.UsesSingleLineMode = false;
            SessionRecordingDescriptionLabel.UsesSingleLineMode = false;
            AccessibilityDescriptionLabel.UsesSingleLineMode = false;
            FullDiskAccessDescriptionLabel.UsesSingleLineMode = false;
            ReviewSystemAccessLabel.StringValue = Lang.Translate(Constants.Permissions, Constants.WindowTitle);
            PermissionInquiryLabel.StringValue = Lang.Translate(Constants.Permissions, Constants.PermissionInquiryLabelText).Replace(Constants.Placeholder, Product.Name);
            PermissionsWarningLabel.StringValue = Lang.Translate(Constants.Permissions, Constants.PermissionsWarningLabelText).Replace(Constants.Placeholder, Product.Name);
            SessionRecordingLabel.StringValue = Lang.Translate(Constants.Permissions, Constants.ScreenRecordingLabelText);
            AccessibilityLabel.StringValue = Lang.Translate(Constants.Permissions, Constants.AccessibilityLabelText);
            FullDiskAccessLabel.StringValue = Lang.Translate(Constants.Permissions, Constants.FullDiskAccessLabelText);
            SessionRecordingDescriptionLabel.StringValue = Lang.Translate(Constants.Permissions, Constants.SessionRecordingDescriptionLabelText).Replace(Constants.Placeholder, Product.Name);
            AccessibilityDescriptionLabel.StringValue = Lang.Translate(Constants.Permissions, Constants.AccessibilityDescriptionLabelText).Replace(Constants.Placeholder, Product.Name);
            FullDiskAccessDescriptionLabel.StringValue = Lang.Translate(Constants.Permissions, Constants.FullDiskAccessDescriptionLabelText).Replace(Constants.Placeholder, Product.Name);

            OpenScreenRecordingButton.Title = Lang.Translate(Constants.Permissions, Constants.OpenScreenRecordingButtonTitle);
            OpenAccessibilityButton.Title = Lang.Translate(Constants.Permissions, Constants.OpenAccessibilityButtonTitle);
            OpenFullDiskAccessButton.Title = Lang.Translate(Constants.Permissions, Constants.OpenFullDiskAccessButtonTitle);

            RefreshPermissionsStatus();
        }

        /// <summary>
        /// The selector strings in these Action attributes must match the storyboard connections,
        /// or the buttons do nothing.
        /// </summary>
        [Action("OpenAccessibilityButtonClicked:")]
        void OpenAccessibilityButtonClicked(NSObject sender)
        {
            Log.Debug(Constants.AccessibilityPreferencesButtonClicked);
            PermissionHelper.OpenAccessibilityPreference();
        }

        [Action("OpenFullDiskButtonClicked:")]
        void OpenFullDiskButtonClicked(NSObject sender)
        {
            Log.Debug(Constants.FullDiskAccessButtonClicked);
            PermissionHelper.OpenFullDiskAccessPreference();
        }

        [Action("OpenScreenRecordingButtonClicked:")]
        void OpenScreenRecordingButtonClicked(NSObject sender)
        {
            Log.Debug(Constants.ScreenRecordingPreferencesButtonClicked);
            PermissionHelper.OpenScreenRecordingPreference();
        }
    }
}
