/*
 * View controller registered as LiteMainViewController, holding a container view, a logo image and
 * a connection status label. The coder and parameterless constructors subscribe to window closing,
 * an idle-time notification and language changes; the handle constructor does not. ViewDidLoad
 * copies IsAttended from the application delegate and keeps the designer's logo image. Each
 * handler does nothing in attended mode and stops while SharerStatusLabel is still null, meaning
 * the outlets are not connected yet. Otherwise it re-runs LocalizeUi, or HandleMainWindowClosing
 * for a closing window, on the main thread.
 */
namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Common;

	using Foundation;

	using RemoteSupport.Mac;
	using RemoteSupport.Mac.Resources;

	using Serilog;

	using CommonStrings = Common.Resources.Strings;
	using Strings = RemoteSupport.Mac.Resources.Strings;

	[Register("LiteMainViewController")]
	public partial class LiteMainViewController : NSViewController
	{
		public LiteMainViewController(IntPtr handle)
			: base(handle)
		{
		}

		[Export("initWithCoder:")]
		public LiteMainViewController(NSCoder coder)
			: base(coder) => this.Initialize();

		public LiteMainViewController()
			: base(a.bn.놙놫(), NSBundle.MainBundle) => this.Initialize();

		private void Initialize()
		{
			// Registered without a sender filter, so the handler runs when any window in the
			// process posts WillCloseNotification, not only this controller's window.
			_notCenter.AddObserver(NSWindow.WillCloseNotification, this.OnMainWindowWillClose);
			_notCenter.AddObserver((NSString)a.bn.뇯(), this.IdleTimeChanged);
			_notCenter.AddObserver((NSString)LocalizationHelper.LanguageChangedNotificationName, this.OnLanguageChanged);
		}

		private void IdleTimeChanged(NSNotification notification)
		{
			this.InvokeOnMainThread(() =>
			{
				if (this._isAttended)
				{
					return;
				}

				Log.Debug(Method.Name(this, "IdleTimeChanged"), Strings.IdleTimeHasChanged);

				if (this.SharerStatusLabel == null)
				{
					//hasn't been initialized yet
					return;
				}

				this.LocalizeUi();
			});
		}

		private void Sharer_ConnectionStatusChanged()
		{
			 this.InvokeOnMainThread(() =>
			{
				if (this._isAttended)
				{
					return;
				}

				Log.Debug(Method.Name(this, "Sharer_ConnectionStatusChanged"));

				if (this.SharerStatusLabel == null)
				{
					//hasn't been initialized yet
					return;
				}

				this.LocalizeUi();
			});
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			if (AppKit.NSApplication.SharedApplication.Delegate is AppDelegate appDelegate)
			{
				_isAttended = appDelegate.IsAttended;
			}

			// Keeps the image the designer placed in LogoImageView.
			this._logoImage = this.LogoImageView.Image;

			this.InvokeOnMainThread(this.LocalizeUi);

			if (this._isAttended)
			{
				this.Sharer_ConnectionStatusChanged();
			}
		}

		private void LocalizeUi()
		{
			if (this._isAttended)
			{
				return;
			}
		}

#pragma warning disable 169

		#region instance variables

		[Outlet]
		private NSView ContainerView { get; set; }

		[Outlet]
		private RsLogotypeImageView LogoImageView { get; set; }

		[Outlet]
		private RsStatusLabel SharerStatusLabel { get; set; }

		#endregion

		/// <summary>
		/// Copied from AppDelegate.IsAttended in ViewDidLoad; it stays false before then, or when
		/// the delegate is of another type.
		/// </summary>
		private bool _isAttended;
		private NSImage _logoImage;
		private string selectedLanguageIdentifier = string.Empty;
		private readonly NSNotificationCenter _notCenter = NSNotificationCenter.DefaultCenter;

		private void OnLanguageChanged(NSNotification notification)
		{
			Log.Debug(Method.Name(this, "OnLanguageChanged"), Strings.LanguageHasChanged);

			this.InvokeOnMainThread(this.LocalizeUi);
		}

		private void OnMainWindowWillClose(NSNotification notification)
		{
			if (this._isAttended)
			{
				return;
			}

			Log.Debug(Method.Name(this, "OnMainWindowWillClose"));

			// The attended and outlet checks run on the posting thread; only the closing work is
			// dispatched to the main thread.
			if (this.SharerStatusLabel == null)
			{
				return;
			}

			this.InvokeOnMainThread(() => this.HandleMainWindowClosing(notification));
		}

		private void ReleaseDesignerOutlets()
		{
			if (this.LogoImageView != null)
			{
				this.LogoImageView.Dispose();
				this.LogoImageView = null;
			}

			if (this.SharerStatusLabel != null)
			{
				this.SharerStatusLabel.Dispose();
				this.SharerStatusLabel = null;
			}

			if (this.ContainerView != null)
			{
				this.ContainerView.Dispose();
				this.ContainerView = null;
			}
		}
	}
}
