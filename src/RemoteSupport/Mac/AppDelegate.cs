/*
 * Runs application startup and app-wide events. At launch it starts a launch agent through a
 * shell. It then uses auto-update settings and command-line arguments to decide whether an update
 * is needed or requested, applies any customization, and rewrites menu titles. After that it shows
 * one of three storyboard windows (update progress, small sharer or full sharer) and marks launch
 * as finished, a flag that window controllers copy to choose their behavior. Activation changes
 * are rebroadcast as "ApplicationIsActive" with a boolean, and the keyboard-mapping observer added
 * in the constructor is removed on termination.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using System.Diagnostics;
using Common.Client;
using Common.Client.Settings;
using RemoteSupport.Mac.Controllers;
using RemoteSupport.Mac.Models;
using Common.Client.Models;
using Serilog;
using IO = System.IO;
using RemoteSupport.Mac.Helpers;
using UpdateProgressViewController = 놆.UpdateProgressViewController;

namespace RemoteSupport.Mac
{
    [Register("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
    {
        /// <summary>
        /// Read by MainWindowController.OnMainWindowClosing to consult the sharer window's close
        /// delegate before quitting; while null, that check is skipped and closing proceeds.
        /// </summary>
        public SharerWindowController? sharerWindowController { get; set; } = null;
        public Dictionary<Guid, ViewerWindowController> viewerWindowControllersDictionary { get; set; } = new Dictionary<Guid, ViewerWindowController>();
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
        /// <summary>
        /// Token returned by AddObserver, kept so WillTerminate can unregister exactly this
        /// observer.
        /// </summary>
        private readonly NSObject virtualKeyObserver;
        /// <summary>
        /// Set true at the end of DidFinishLaunching; MainWindowController copies it in
        /// WindowDidLoad to switch between its two modes.
        /// </summary>
        public bool isLaunchFinished = false;
        public bool isOem = false;
        [Outlet]
        private NSMenu? TopMainMenu { get; set; }
        public AppDelegate()
        {
            // Registered in the constructor, so the mapping is rebuilt for any update posted from
            // then on, including during launch.
            virtualKeyObserver = notificationCenter.AddObserver(new NSString("VirtualKeyDictionaryUpdated"), VirtualKeyDictionaryUpdated);
        }

        private void VirtualKeyDictionaryUpdated(NSNotification obj)
        {
            // The whole dictionary is rebuilt and replaced on each notification rather than
            // patched.
            Models.Keyboard.VirtualKeyMappings = Models.Keyboard.BuildMappingDictionary();
        }

        public override void DidFinishLaunching(NSNotification notification)
        {
            // Started first, whichever window is shown afterwards; the shell process is started
            // but not waited for.
            StartLaunchAgentIfNeeded();
            bool updateNeeded = false;
            bool isUpdateMode = false;
            // The check is skipped when auto-update is off or when the arguments report that the
            // check was already done.
            if (GlobalSettings.AutoUpdate && !CommandLineArguments.Arguments.UpdateChecked)
            {
                updateNeeded = Product.IsUpdateNeeded(out _);
                Log.Debug("Update needed ? " + updateNeeded);
            }
            // Update mode hands the update window its inputs through static properties: the
            // process id to wait for, the destination folder made absolute, and the first step.
            if (CommandLineArguments.Arguments.IsUpdate)
            {
                Log.Information("Update mode has been provided to the application. Opening update progress window...");
                isUpdateMode = true;
                UpdateProgressViewController.ProcessId = CommandLineArguments.Arguments.WaitForPid;
                UpdateProgressViewController.UpdateSource = IO.Path.GetFullPath(CommandLineArguments.Arguments.UpdateDestinationFolder);
                UpdateProgressViewController.CurrentStep = UpdateStep.UpdateApp;
            }
            if (CommandLineArguments.Arguments.IsOem)
            {
                Log.Information("Customization mode has been provided to the application.");
                isOem = true;
            }
            var storyboard = NSStoryboard.FromName("Main", null);
            // A non-empty customization id waits for its info with a limit of 10 and applies it
            // only if the info is available afterwards.
            if (!Guid.Empty.Equals(CustomizationHelper.CurrentCustomizationId))
            {
                CustomizationHelper.WaitForCurrentCustomizationInfo(10);
                Log.Information("New customization Id specified: {CustomizationId}", CustomizationHelper.CurrentCustomizationId);
                if (CustomizationHelper.Info != null)
                {
                    CustomizationHelper.ApplyCustomization(CustomizationHelper.Info);
                }
            }

            // Menu titles are rewritten before any window is shown.
            FixMenubarMenuprefix(TopMainMenu);

            // An update, needed or requested, takes priority over lite mode; otherwise
            // ForceLiteMode picks the small sharer window and every other case the full one.
            if (updateNeeded || isUpdateMode)
            {
                NSWindowController? updateProgressWindowController = storyboard.InstantiateControllerWithIdentifier("UpdateProgressWindowController") as NSWindowController;

                updateProgressWindowController.Window.Title = Product.Name;
                updateProgressWindowController.ShowWindow(this);
            }
            else if (CommandLineArguments.Arguments.ForceLiteMode)
            {
                NSWindowController? sharerWindowController = storyboard.InstantiateControllerWithIdentifier("SmallSharerWindowController") as NSWindowController;
                sharerWindowController.ShowWindow(this);
            }
            else
            {
                NSWindowController? sharerWindowController = storyboard.InstantiateControllerWithIdentifier("SharerWindowController") as NSWindowController;
                sharerWindowController.ShowWindow(this);
            }
            // Reads the registered delegate back from the shared application and sets the flag
            // there; it stays false if the registered delegate is not an AppDelegate.
            var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
            if (appDelegate != null)
            {
                appDelegate.isLaunchFinished = true; // on est un lancement "normaux"
            }
        }

        /// <summary>
        /// Replaces "$product" with the product name in each item title and recurses into submenus,
        /// so items at any depth are covered; for example "About $product" becomes "About "
        /// followed by the name.
        /// </summary>
        void FixMenubarMenuprefix(NSMenu menu)
        {
            foreach (var menuItem in menu.Items)
            {
                menuItem.Title = menuItem.Title.Replace("$product", Product.Name);
                if (menuItem.Submenu != null)
                {
                    FixMenubarMenuprefix(menuItem.Submenu);
                }
            }
        }

        /// <summary>
        /// Runs launchctl through /bin/sh to bootstrap the viewer launch agent for the current GUI
        /// user id and then kickstart it. The ';' makes kickstart run even when bootstrap fails.
        /// The current process id is appended after the quoted script, where sh receives it as $0.
        /// </summary>
        void StartLaunchAgentIfNeeded()
        {
            using Process? process = new Process();
            process.StartInfo.FileName = "/bin/sh";
            process.StartInfo.Arguments = $"-c \"launchctl bootstrap gui/`id -u` /Applications/MelvoVo\\ Remote\\ Support.app/Contents/Library/LaunchAgents/MelvoVo-RemoteSupport-Viewer.plist ; launchctl kickstart -p gui/`id -u`/MelvoVo-RemoteSupport-Viewer\" {Process.GetCurrentProcess().Id}";
            process.StartInfo.UseShellExecute = false;
            process.Start();
        }

        public override void WillTerminate(NSNotification notification)
        {
            // Removes the observer added in the constructor.
            notificationCenter.RemoveObserver(virtualKeyObserver);
        }

        public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
        {
            // Returning true quits the application once its last window closes.
            return true;
        }

        public override void DidBecomeActive(NSNotification notification)
        {
            Log.Debug("DidBecomeActive");
            // The posted object is NSNumber true here and false in DidResignActive, so observers
            // can read the new state from the notification.
            notificationCenter.PostNotificationName(new NSString("ApplicationIsActive"), NSNumber.FromBoolean(true));
        }

        public override void DidResignActive(NSNotification notification)
        {
            Log.Debug("DidResignActive");
            notificationCenter.PostNotificationName(new NSString("ApplicationIsActive"), NSNumber.FromBoolean(false));
        }

        void cleanup()
        {
            // Disposes the menu outlet and clears it, so a second call does nothing.
            if (TopMainMenu != null)
            {
                TopMainMenu.Dispose();
                TopMainMenu = null;
            }
        }
    }
}
