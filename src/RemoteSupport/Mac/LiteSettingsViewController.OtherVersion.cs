/*
 * Settings view controller registered as LiteSettingsViewController. Its outlets cover the
 * language combo box and its label, the version labels, the update button and the automatic-update
 * checkbox. OnLanguageChanged re-runs LocalizeUi on the main thread, since the notification can
 * come from any thread. ReleaseDesignerOutlets disposes and nulls each of the six outlets that is
 * set, so calling it again skips them.
 */
namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	using RemoteSupport.Mac;

	using Serilog;

	using CommonStrings = Common.Resources.Strings;
	using Strings = RemoteSupport.Mac.Resources.Strings;

	[Register("LiteSettingsViewController")]
	public partial class LiteSettingsViewController : NSViewController
	{
		public LiteSettingsViewController(IntPtr handle)
			: base(handle)
		{
		}

		private readonly NSNotificationCenter _notCenter = NSNotificationCenter.DefaultCenter;

		private void OnLanguageChanged(NSNotification notification)
		{
			Log.Debug(Method.Name(this, "OnLanguageChanged"));

			this.InvokeOnMainThread(this.LocalizeUi);
		}

#pragma warning restore 169

		#region instance variables

		[Outlet]
		private NSButton AutomaticUpdateCheckbox { get; set; }

		[Outlet]
		private NSComboBox ChangeLanguageCombobox { get; set; }

		[Outlet]
		private NSTextField LanguageLabel { get; set; }

		[Outlet]
		private NSButton UpdateButton { get; set; }

		[Outlet]
		private NSTextField VersionAvailableLabel { get; set; }

		[Outlet]
		private NSTextField YourVersionLabel { get; set; }

		#endregion

		private void ReleaseDesignerOutlets()
		{
			if (this.ChangeLanguageCombobox != null)
			{
				this.ChangeLanguageCombobox.Dispose();
				this.ChangeLanguageCombobox = null;
			}

			if (this.LanguageLabel != null)
			{
				this.LanguageLabel.Dispose();
				this.LanguageLabel = null;
			}

			if (this.YourVersionLabel != null)
			{
				this.YourVersionLabel.Dispose();
				this.YourVersionLabel = null;
			}

			if (this.VersionAvailableLabel != null)
			{
				this.VersionAvailableLabel.Dispose();
				this.VersionAvailableLabel = null;
			}

			if (this.UpdateButton != null)
			{
				this.UpdateButton.Dispose();
				this.UpdateButton = null;
			}

			if (this.AutomaticUpdateCheckbox != null)
			{
				this.AutomaticUpdateCheckbox.Dispose();
				this.AutomaticUpdateCheckbox = null;
			}
		}
	}
}
