/*
 * Drives the remote access form from notifications: the handlers for disabling, colour changes,
 * chosen items and refresh requests each switch to the main thread before touching controls,
 * except OnColorChanged. The isConnecting flag gates two of them: colour changes apply only while
 * it is true, and chosen items are ignored while it is true. A chosen item arrives as an
 * NSDictionary, and its entries are turned into strings for ItemChosen.
 */
using System;
using System.Linq;
using AppKit;
using CloudClient;
using Foundation;
using Serilog;
using MIVILIXClientApp.Applications.Settings;
using MIVILIXClientApp.Applications.Utils;
using MIVILIXClientApp.Clients;
using MIVILIXClientApp.Connection.Models;
using MIVILIXClientApp.Mac.Controllers;
using MIVILIXClientApp.Mac.Customizations;
using MIVILIXClientApp.Mac.Extensions;
using MIVILIXClientApp.Mac.Languages;
using static MIVILIXClientApp.Strings.Strings;
using _ = MIVILIXClientApp.Mac.Languages.a;

namespace MIVILIXClientApp.Mac.Views
{	
	public partial class RemoteComputerAccessViewController : NSViewController
	{
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		/// <summary>
		/// OnColorChanged and OnItemChosen both read this flag, with opposite effects.
		/// </summary>
		private bool isConnecting;

		public RemoteComputerAccessViewController (IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Foundation.Export("initWithCoder:")]
		public RemoteComputerAccessViewController (NSCoder coder)
			: base(coder)
		{
			Initialize();
		}

		public RemoteComputerAccessViewController() : base(a.bn.놙뇞(), NSBundle.MainBundle)
		{
			Initialize();
		}
		
		/// <summary>
		/// All three constructors call this, so setup placed here runs however the controller is
		/// created.
		/// </summary>
		private void Initialize()
		{
		}
		
		/// <summary>
		/// Hides the base View with a typed one; the cast throws InvalidCastException if the loaded
		/// view is some other class.
		/// </summary>
		public new RemoteComputerAccessView View => (RemoteComputerAccessView) base.View;

		/// <summary>
		/// Makes the id combo box and the password field read-only without hiding or clearing them.
		/// </summary>
		internal void Disable()
		{
            RemoteIdCombobox.Editable = false;
            PasswordTextField.Editable = false;

        }

        private void OnDisableRequested(NSNotification notification)
		{
			Log.Debug(_.bn.뇬());
			
			//invoke on the UI thread
			InvokeOnMainThread((Action)ShowDisabled);
		}

		private void OnColorChanged(NSNotification notification)
		{
			if (!isConnecting)
			{
				return;
			}
			
			if (notification.Object == null)
			{
				Log.Error(_.bn.놰());
				return;
			}
			
			// This is a direct cast, so a non-null object of another type throws
			// InvalidCastException instead of being skipped.
			var color = (NSColor)notification.Object;
			
			RemoteComputerAccessLabel.TextColor = color;
			ConnectButton.SetColor(color);
		}

		private void OnItemChosen(NSNotification notification)
		{
			// Captured by the queued action, so ItemChosen runs on this instance after the handler
			// has returned.
			var self = this;

			if (isConnecting)
			{
				return;
			}

			Log.Debug(_.bn.놙뇑());
			
			var dictionary = notification.Object as NSDictionary;
			if (dictionary == null)
			{
				Log.Error(_.bn.놰());
				return;
			}
			
			//prepare data from dictionary
			string roomId = ((NSObject)dictionary[_.bn.놳()]).ToString();
			string password = ((NSObject)dictionary[_.bn.녱()]).ToString();
			// Starts as the string from _.bn.뇂() and is replaced only when the dictionary holds a
			// non-null entry under _.bn.놥().
			NSObject isInteractive = new NSString(_.bn.뇂());
			NSObject value;
			if (dictionary.TryGetValue((NSObject)new NSString(_.bn.놥()), out value) && value != null)
			{
				isInteractive = value;
			}
			
			//prepare data from dictionary END
			BeginInvokeOnMainThread(new Action(() =>
			{
				// Queued with BeginInvokeOnMainThread, which returns at once, unlike the
				// InvokeOnMainThread calls in the other handlers, which wait for completion.
				self.ItemChosen(roomId, password, isInteractive.ToString());
			}));
		}

		private void OnRefreshRequested(NSNotification notification)
		{
			Log.Debug(_.bn.놙뇨());
			
			InvokeOnMainThread((Action)RefreshForm);
		}

		/// <summary>
		/// Only forwards to UpdateForm, which gives the refresh handler a parameterless method to
		/// marshal as an Action.
		/// </summary>
		private void RefreshForm()
		{
			UpdateForm();
		}
	}
}
