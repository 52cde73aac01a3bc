/*
 * Connects an advanced-settings view from the main bundle to a container view and five buttons
 * through outlets, and maps each button's action selector to a private handler. The Computer
 * Information, Customization, Reporting and Unattended handlers each build the same informational
 * alert with a single OK button and run it modally. The handlers share no state beyond the
 * outlets, which are filled in from the interface file before any action can fire.
 */
using System;
using Foundation;
using AppKit;

namespace RemoteSupport.Mac
{
	/// <summary>
	/// Exposes the class to the Objective-C runtime under this name, so the interface file can
	/// instantiate it and bind its outlets and actions.
	/// </summary>
	[Register("AdvancedSettingsViewController")]
	public class AdvancedSettingsViewController : NSViewController
	{
		#region Computed Properties
		[Outlet]
		private NSView AdvancedSettingsContainerView { get; set; }

		[Outlet]
		private NSButton ComputerInformationButton { get; set; }

		[Outlet]
		private NSButton CustomizationButton { get; set; }

		[Outlet]
		private NSButton GeneralButton { get; set; }

		[Outlet]
		private NSButton ReportingButton { get; set; }

		[Outlet]
		private NSButton UnattendedButton { get; set; }
		#endregion

		#region Constructors
		public AdvancedSettingsViewController (IntPtr handle) : base (handle)
		{
		}

		public AdvancedSettingsViewController() : base(nameof(AdvancedSettingsViewController), NSBundle.MainBundle)
		{
		}
		#endregion

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
		}

		#region Actions
		/// <summary>
		/// The selector string must match the action the interface file sends, because the runtime
		/// binds the button to this method through that name.
		/// </summary>
		[Action("ComputerInformationButtonClicked:")]
		private void ComputerInformationButton_OnActivated(NSObject sender)
		{
			NSAlert alert = new NSAlert()
			{
				AlertStyle = NSAlertStyle.Informational,
				InformativeText = "I will do this later",
				MessageText = "I will do this later"
			};
			alert.AddButton("OK");

			// RunModal blocks this handler until the alert is dismissed, and its result is ignored
			// because OK is the only button.
			alert.RunModal();
		}

		[Action("CustomizationButtonClicked:")]
		private void CustomizationButton_OnActivated(NSObject sender)
		{
			NSAlert alert = new NSAlert()
			{
				AlertStyle = NSAlertStyle.Informational,
				InformativeText = "I will do this later",
				MessageText = "I will do this later"
			};
			alert.AddButton("OK");

			alert.RunModal();
		}

		[Action("GeneralButtonClicked:")]
		private void GeneralButton_OnActivated(NSObject sender)
		{
		}

		[Action("ReportingButtonClicked:")]
		private void ReportingButton_OnActivated(NSObject sender)
		{
			NSAlert alert = new NSAlert()
			{
				AlertStyle = NSAlertStyle.Informational,
				InformativeText = "I will do this later",
				MessageText = "I will do this later"
			};
			alert.AddButton("OK");

			alert.RunModal();
		}

		[Action("UnattendedButtonClicked:")]
		private void UnattendedButton_OnActivated(NSObject sender)
		{
			NSAlert alert = new NSAlert()
			{
				AlertStyle = NSAlertStyle.Informational,
				InformativeText = "I will do this later",
				MessageText = "I will do this later"
			};
			alert.AddButton("OK");

			alert.RunModal();
		}
		#endregion
	}
}
