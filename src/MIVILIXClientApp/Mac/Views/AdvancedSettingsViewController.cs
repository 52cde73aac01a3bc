/*
 * Hosts the advanced settings pane and answers the button actions declared in its designer file.
 * Four of the five click actions build an informational NSAlert from a.bn strings and show it
 * modally. Built with the parameterless constructor, the controller loads its nib from the main
 * bundle under the name that a.bn.놙놎() returns.
 */
using System;
using MIVILIXClientApp.Applications.Settings;
using MIVILIXClientApp.Clients;
using AppKit;
using Foundation;
using Serilog;
using MIVILIXClientApp.Mac.Languages;

namespace MIVILIXClientApp.Mac.Views
{
	public partial class AdvancedSettingsViewController : NSViewController
	{
		/// <summary>
		/// Used when the runtime wraps a native instance that already exists, such as one created
		/// while a nib or storyboard is being loaded.
		/// </summary>
		public AdvancedSettingsViewController (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// Passes the result of a.bn.놙놎() as the nib name and looks that nib up in the main
		/// application bundle.
		/// </summary>
		public AdvancedSettingsViewController() : base(a.bn.놙놎(), NSBundle.MainBundle)
		{
		}
		
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
		}
		
		partial void ComputerInformationButtonClicked (Foundation.NSObject sender)
		{
			// Message and informative text are set in the initializer, before the single button is
			// added and the alert runs.
			var alert = new NSAlert
			{
				AlertStyle = NSAlertStyle.Informational,
				InformativeText = MIVILIXClientApp.Mac.Languages.a.bn.놙녷(),
				MessageText = MIVILIXClientApp.Mac.Languages.a.bn.놙녷()
			};

			alert.AddButton(MIVILIXClientApp.Mac.Languages.a.bn.놤());
			// RunModal blocks this click handler until the user dismisses the alert with its only
			// button.
			alert.RunModal();
		}

		partial void CustomizationButtonClicked (Foundation.NSObject sender)
		{
			var alert = new NSAlert
			{
				AlertStyle = NSAlertStyle.Informational,
				InformativeText = MIVILIXClientApp.Mac.Languages.a.bn.놙녷(),
				MessageText = MIVILIXClientApp.Mac.Languages.a.bn.놙녷()
			};

			alert.AddButton(MIVILIXClientApp.Mac.Languages.a.bn.놤());
			alert.RunModal();
		}

		partial void GeneralButtonClicked (Foundation.NSObject sender)
		{
			
		}

		partial void ReportingButtonClicked (Foundation.NSObject sender)
		{
			var alert = new NSAlert
			{
				AlertStyle = NSAlertStyle.Informational,
				InformativeText = MIVILIXClientApp.Mac.Languages.a.bn.놙녷(),
				MessageText = MIVILIXClientApp.Mac.Languages.a.bn.놙녷()
			};

			alert.AddButton(MIVILIXClientApp.Mac.Languages.a.bn.놤());
			alert.RunModal();
		}

		partial void UnattendedButtonClicked (Foundation.NSObject sender)
		{
			var alert = new NSAlert
			{
				AlertStyle = NSAlertStyle.Informational,
				InformativeText = MIVILIXClientApp.Mac.Languages.a.bn.놙녷(),
				MessageText = MIVILIXClientApp.Mac.Languages.a.bn.놙녷()
			};

			alert.AddButton(MIVILIXClientApp.Mac.Languages.a.bn.놤());
			alert.RunModal();
		}
	}
}
