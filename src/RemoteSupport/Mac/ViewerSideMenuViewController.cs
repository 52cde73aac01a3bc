/*
 * Runs the viewer's side menu: button clicks pop up menus, and menu item clicks become
 * notificationCenter posts carrying NSNumber tags or codes, URL arrays or copied text. Incoming
 * notifications update state such as the sharer's operating system, which hides action items whose
 * tag doesn't match, the system-user flag and the chat button mark. Two threading timers call back
 * onto the main thread: one blinks the recording button each second, the other polls the general
 * pasteboard and forwards newly copied text while the clipboard settings item is checked. Every
 * post is skipped while notificationCenter is null.
 */
namespace RemoteSupport.Mac
{
	using System;
	using System.Collections.Generic;
	using AppKit;
	using Common.Client;
	using CoreGraphics;
	using Foundation;
	using Newtonsoft.Json;
	using ObjCRuntime;
	using RemoteSupport.Mac.Models;
	using Serilog;
	using Timer = System.Threading.Timer;

	public partial class ViewerSideMenuViewController : NSViewController 
	{

		private void OnRecordingTimerTick(object state)
		{
			// Timer callbacks run on a pool thread, so the button state is flipped through
			// InvokeOnMainThread.
			this.InvokeOnMainThread(this.ToggleRecordingButtonState);
		}

		private void StartRecordingBlink()
		{
			if (this.recordingTimer == null)
			{
				// Created on the first start only; StopRecordingBlink pauses it instead of
				// disposing it, so later starts reuse the same timer.
				this.recordingTimer = new Timer(this.OnRecordingTimerTick);
			}

			this.RecordingButton.StateDontCare = false;
			this.RecordingButton.DisableHoverImageChange = true;

			// Due time 0 fires the first tick at once, then every 1000 ms, so the button
			// alternates On and Off once per second.
			this.recordingTimer.Change(0, 1000);
		}

		private void StopRecordingBlink()
		{
			if (this.recordingTimer == null)
			{
				// The timer was never started, so there is nothing to pause or restore.
				return;
			}

			// Both -1 values (Timeout.Infinite) halt further ticks; the two button flags set in
			// StartRecordingBlink are then put back.
			this.recordingTimer.Change(-1, -1);
			
			this.RecordingButton.StateDontCare = true;
			this.RecordingButton.DisableHoverImageChange = false;
		}

		private List<NSObject> observers = new List<NSObject>();
		
		private NSNotificationCenter notificationCenter;
		
		public NSMenu DisplayMenu;
		
		public NSMenu ActionsMenu;
		
		public NSMenu ActionsSubMenu;
		
		public NSMenu MonitorsMenu;
		
		public NSMenu SettingsMenu;
		
		public NSMenu QualityMenu;
		
		public NSMenu ScalingMenu;
		
		/// <summary>
		/// The item currently checked in the quality menu; it must be set before the first quality
		/// click, which dereferences it.
		/// </summary>
		private NSMenuItem selectedQualityItem;
		
		private NSMenuItem selectedMonitorItem;
		
		private Timer clipboardTimer;
		
		/// <summary>
		/// Change count last handled by CheckPasteboard; only a different count triggers a read.
		/// </summary>
		private nint lastPasteboardChangeCount = 0;
		
		private NSString lastCopiedText;
		
		private bool isFullScreen;
		
		private bool isSharerSystemUser;
		
		private OperatingSystemName sharerOperatingSystem;
		
		private VideoRecordingState currentRecordingState;
		
		private Timer recordingTimer;


		private void OnRefreshRequested(NSNotification notification)
		{
			Log.Debug(a.bn.뇬());

			this.InvokeOnMainThread(this.OnLanguageStringChanged);
		}

		private void OnPositionStateChanged(NSNotification notification)
		{
			Log.Debug(a.bn.뇚놨());

			if (notification.Object == null)
			{
				return;
			}

			if (!(notification.Object is NSString nsString))
			{
				return;
			}
			
			// Invalid JSON makes Newtonsoft throw, and a JSON "null" gives null, which returns
			// below.
			var state = JsonConvert.DeserializeObject<ViewerSideMenuPositionState>(nsString.ToString());

			if (state == null)
			{
				return;
			}
			
			this.BeginInvokeOnMainThread(() =>
			{
				
			});
		}

		private void OnSharerOperatingSystemReceived(NSNotification notification)
		{
			Log.Debug(a.bn.뇚놉());

			if (notification.Object == null)
			{
				return;
			}

			NSObject obj = notification.Object;

			if (!(obj is null) && Enum.TryParse<OperatingSystemName>(obj.ToString(), out var result))
			{
				this.SharerOperatingSystem = result;
				
				foreach (var item in this.ActionsMenu.Items)
				{
					// Tag 0 items always stay visible; others stay only if their tag equals the
					// numeric enum value, e.g. value 2 keeps tags 0 and 2 and hides tag 1. Nothing
					// here unhides an item.
					if (item.Tag != 0 && (int) this.SharerOperatingSystem != item.Tag)
					{
						item.Hidden = true;
					}
				}
				
				foreach (var item in this.ActionsSubMenu.Items)
				{
					if (item.Tag != 0 && (int) this.SharerOperatingSystem != item.Tag)
					{
						item.Hidden = true;
					}
				}
			}
		}


		public void OnSharerSystemUserChanged(NSNotification notification)
		{
			if (notification.Object == null)
			{
				Log.Error(a.bn.놰());
				
				return;
			}
			
			// The direct cast throws InvalidCastException if the object is not an NSNumber.
			var value = ((NSNumber)notification.Object).BoolValue;

			Log.Debug(a.bn.뇚뇡() + value);
			
			this.IsSharerSystemUser = value;
		}

		public void OnChatStateChanged(NSNotification notification)
		{
			if (!(this.ChatButton is IsCheckedButton button))
			{
				return;
			}
			
			// A null notification or a non-NSNumber object both count as false.
			var value = notification != null && notification.Object is NSNumber number && number.BoolValue;

			this.BeginInvokeOnMainThread(() =>
			{
				// With true and the button not On, it is marked and the lambda returns; a false
				// value always leads to Unmark.
				if (value)
				{
					if (!button.State.Equals(NSCellStateValue.On))
					{
						button.Mark();
						return;
					}
				}

				button.Unmark();
			});
		}

		private void OnClipboardTimerTick(object state)
		{
			// Pasteboard reads and menu checks run on the main thread, not on the timer's pool
			// thread.
			this.InvokeOnMainThread(this.CheckPasteboard);
		}

		private void SendFilesMenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.녳뇣());
			
			var panel = new NSOpenPanel();
			
			panel.ShowsResizeIndicator = true;
			panel.ShowsHiddenFiles = false;
			panel.CanChooseDirectories = true;
			panel.CanCreateDirectories = true;
			panel.CanChooseFiles = true;
			panel.AllowsMultipleSelection = true;
			
			panel.BeginSheet(NSApplication.SharedApplication.KeyWindow, (result) =>
			{
				// Responses outside the NSModalResponse enum are ignored rather than cast.
				if (!Enum.IsDefined(typeof(NSModalResponse), (long) result))
				{
					return;
				}
				
				if ((NSModalResponse) (long) result == NSModalResponse.OK)
				{
					if (panel.Urls != null && panel.Urls.Length > 0)
					{
						// All chosen files and folders go out in one NSArray post; a cancelled or
						// empty selection posts nothing.
						this.notificationCenter?.PostNotificationName(a.bn.뇚놎(), NSArray.FromNSObjects(panel.Urls));
					}
				}
			});
		}

		private void NextMonitorMenuItemClicked(object sender, EventArgs e)
		{
			this.notificationCenter?.PostNotificationName(a.bn.뇚뇃(), null);
		}

		/// <summary>
		/// Each CommandN handler posts the same notification name with its own byte code boxed as
		/// an NSNumber, here 9.
		/// </summary>
		private void Command9MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚뇐());
			
			this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)9));
		}

		private void Command2MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚놢());

			this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)2));
		}

		private void Command20MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚뇜());

			var chat = false;
			
			this.InvokeOnMainThread(() =>
			{
			});

			if (chat)
			{
				Log.Debug(a.bn.뇚뇉());
				
				this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)20));
			}
			else
			{
				Log.Debug(a.bn.뇚놀());
			}
		}

		private void Command14MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚뇢());

			this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)14));
		}

		private void Command15MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚놏());

			this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)15));
		}

		private void Command16MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚뇀());

			this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)16));
		}

		private void Command17MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚놐());

			this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)17));
		}

		private void Command18MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚놔());
			
			this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)18));
		}

		private void Command19MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚뇗());

			this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)19));
		}

		/// <summary>
		/// Same pattern as the other command handlers, with code 101.
		/// </summary>
		private void Command101MenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚놟());

			this.notificationCenter?.PostNotificationName(a.bn.뇚뇋(), (NSNumber) ((byte)101));
		}

		private void StopRecordingMenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚놅());

			// The three recording handlers only assign CurrentRecordingState; that property's
			// setter decides what follows.
			this.CurrentRecordingState = VideoRecordingState.Inactive;
		}

		private void StartRecordingMenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚뇓());
			
			this.CurrentRecordingState = VideoRecordingState.AttemptingToRecord;
		}

		private void RecordingReadyMenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚놽());

			this.CurrentRecordingState = VideoRecordingState.Ready;
		}

		private void MonitorMenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚놓());
			
			var item = (NSMenuItem) sender;

			// The monitor is identified to listeners by the clicked item's Tag.
			this.notificationCenter?.PostNotificationName(a.bn.뇚뇃(), (NSNumber) item.Tag);

			// Moves the check mark from the previous item to the clicked one; selectedMonitorItem
			// must already be set.
			this.selectedMonitorItem.State = NSCellStateValue.Off;
			item.State = NSCellStateValue.On;
			this.selectedMonitorItem = item;
		}

		private void QualityMenuItemClicked(object sender, EventArgs e)
		{
			Log.Debug(a.bn.뇚놢());

			var item = (NSMenuItem) sender;

			this.notificationCenter?.PostNotificationName(a.bn.뇚놂(), (NSNumber) item.Tag);

			this.selectedQualityItem.State = NSCellStateValue.Off;
			item.State = NSCellStateValue.On;
			this.selectedQualityItem = item;
		}


		
		

		[Outlet] private IsCheckedButton DisplayButton { get; set; }
		
		[Outlet] private IsCheckedButton FullScreenButton { get; set; }
		
		
		
		

		[Action("ActionsButtonClicked:")]
		private void ActionsButtonClicked(NSObject sender)
		{
			Log.Debug(a.bn.뇚놱());

			if (!(sender is NSButton button)) 
			{
				return;
			}
			
			// X is minus the menu width, so the menu opens to the left of SideMenuView's origin; Y
			// is the button's origin plus height, e.g. width 200, button Y 40, height 30 gives
			// (-200, 70).
			var pos = new CGPoint(-this.ActionsMenu.Size.Width, button.Frame.Location.Y + button.Frame.Height);
			
			this.ActionsMenu.PopUpMenu(null, pos, this.SideMenuView);
		}

		[Action("DisplayButtonClicked:")]
		private void DisplayButtonClicked(NSObject sender)
		{
			if (!(sender is NSButton button)) 
			{
				return;
			}
			
			var pos = new CGPoint(-DisplayMenu.Size.Width, button.Frame.Location.Y + button.Frame.Height);
			DisplayMenu.PopUpMenu(null, pos, this.SideMenuView);
		}

		
		private void ToggleRecordingButtonState()
		{
			// Any state other than On, including Mixed, becomes On.
			this.RecordingButton.State = this.RecordingButton.State.Equals(NSCellStateValue.On) ? NSCellStateValue.Off : NSCellStateValue.On;
		}

		private void CheckPasteboard()
		{
			var pasteboard = NSPasteboard.GeneralPasteboard;
			
			var count = pasteboard.ChangeCount;
			
			// An unchanged count means nothing new was copied since the last tick, so the read is
			// skipped.
			if (count == this.lastPasteboardChangeCount)
			{
				return;
			}
			
			var copiedItems = new[] { new Class(a.bn.놙놑()) };

			var canReadText = pasteboard.CanReadObjectForClasses(copiedItems, null);

			if (canReadText)
			{
				var objectsToPaste = pasteboard.ReadObjectsForClasses(copiedItems, null);

				foreach (var obj in objectsToPaste)
				{
					// Skipping text equal to lastCopiedText keeps the same copy from being sent
					// twice.
					if (!(obj is NSString nsText) || nsText.Equals(this.lastCopiedText))
					{
						continue;
					}
					
					Log.Debug(a.bn.놙뇋());
							
					// Recorded before the settings check, so text copied while sharing is off is
					// not sent when it is later turned on.
					this.lastCopiedText = nsText;
					
					// The item at index 1 of SettingsMenu acts as the clipboard-sharing switch;
					// text is posted only while it is On.
					var clipboardItem = this.SettingsMenu.ItemAt(1);

					if (clipboardItem == null)
					{
						continue;
					}
					
					if (!clipboardItem.State.Equals(NSCellStateValue.On))
					{
						continue;
					}
					
					Log.Debug(a.bn.놙뇍());
							
					this.notificationCenter?.PostNotificationName(a.bn.뇚뇍(), this.lastCopiedText);
				}
			}
			
			// Stored even when no text was readable, so that change is not processed again.
			this.lastPasteboardChangeCount = count;
		}
	}
}
