/*
 * Drives a permissions page. Its buttons log and then open the settings panels for accessibility,
 * full disk access and screen recording through PermissionCheckManager. Each appearance re-checks
 * permission status and subscribes to Offline and OfflineGui, keeping the returned observer tokens
 * in a list. Each disappearance removes those observers and empties the list, so subscriptions do
 * not pile up across repeated appearances. Notification handlers hop to the main thread before
 * doing their work.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using AppKit;
using Common.Client;
using Common.Client.Delegates;

using Common.Client.Permissions;
using Foundation;
using OpenTK;
using RemoteSupport.Mac.Constants;
using Serilog;

namespace RemoteSupport.Mac
{
    [Register("PermissionsViewController")]
    public partial class PermissionsViewController : NSViewController
    {
        private readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;
        /// <summary>
        /// Holds the observer tokens added in ViewDidAppear, which ViewDidDisappear removes,
        /// keeping subscriptions paired with appearances.
        /// </summary>
        private List<NSObject> _nsObjects = new List<NSObject>();

        public PermissionsViewController(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        private void Initialize()
        {
        
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            
            // All four controls of the full disk access row are hidden together so no part of the
            // row is left showing.
            FullDiskAccessLabel.Hidden = true;
            FullDiskAccessDescriptionLabel.Hidden = true;
            FullDiskAccessStatusButton.Hidden = true;
            OpenFullDiskAccessButton.Hidden = true;
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // Clears only the resizable bit. For example, a mask of Titled|Closable|Resizable
            // becomes Titled|Closable, so the window can no longer be resized.
            View.Window.StyleMask &= ~NSWindowStyle.Resizable;
            CheckPermissionStatus();
            _nsObjects.Add(_notificationCenter.AddObserver((NSString)MacNotificationConstants.Offline, MainThreadSwitch));
            _nsObjects.Add(_notificationCenter.AddObserver((NSString)MacNotificationConstants.OfflineGui, OfflineStateChanged));
        }

        public override void ViewDidDisappear()
        {
            base.ViewDidDisappear();

            foreach (var nsObject in _nsObjects)
            {
                _notificationCenter.RemoveObserver(nsObject);
            }
            _nsObjects.Clear();
        }

        private void OfflineStateChanged(NSNotification notification)
        {
            Log.Debug(DesktopClientConstants.DebugOfflineChanged);
            // Notifications arrive on the posting thread, so the page check is queued to the main
            // thread.
            InvokeOnMainThread(CheckOfflinePageStatus);
        }

        private void MainThreadSwitch(NSNotification notification)
        {
            Log.Debug(DesktopClientConstants.DebugThreadSwitch);
            InvokeOnMainThread(CheckPermissionStatus);
        }

        [Action("OpenAccessibilityButtonClicked:")]
        private void OpenAccessibilityPanel(NSObject sender)
        {
            Log.Debug(DesktopClientConstants.DebugOpenAccessibilityPermissions);
            PermissionCheckManager.OpenAccessibilitySettings();
        }

        [Action("OpenFullDiskButtonClicked:")]
        private void OpenFullDiskAccessPanel(NSObject sender)
        {
            Log.Debug(DesktopClientConstants.DebugOpenFullDisk);
            PermissionCheckManager.OpenFullDiskSettings();
        }

        [Action("OpenScreenRecordingButtonClicked:")]
        private void OpenScreenRecordingPanel(NSObject sender)
        {
            Log.Debug(DesktopClientConstants.DebugOpenScreenCapture);
            PermissionCheckManager.OpenScreenCaptureSettings();
        }
    }
}
