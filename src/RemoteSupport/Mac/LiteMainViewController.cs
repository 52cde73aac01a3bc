/*
 * Main view controller of the application window, registered as LiteMainViewController, showing a
 * logo and a connection status label. The coder and parameterless constructors subscribe to three
 * notifications: sharer status, a double-click on the logo and language changes. ViewDidLoad
 * records whether the application delegate had finished launching, keeps the designer logo as the
 * size reference and swaps in Product.Logo resized to it. Status updates are honoured only before
 * launch has finished, and logo replacement only after. The last error text is kept so that a
 * language change can rebuild the status line.
 */
using System;
using AppKit;
using Common.Client;
using Common.Client.Mac.Extensions;
using Common.Client.Mac.Helpers;
using Foundation;
using RemoteSupport.Mac.Components;
using Serilog;

namespace RemoteSupport.Mac
{
	[Register(nameof(LiteMainViewController))]
	public class LiteMainViewController : NSViewController
	{
		readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
		bool isDelegateLaunchFinished;
		NSImage logoNSImage;
		/// <summary>
		/// Empty means no error. The language handler uses it to choose between the normal status
		/// text and the translated error prefix followed by this message.
		/// </summary>
		string sharerErrorMessage = string.Empty;

		public LiteMainViewController(IntPtr handle) : base(handle)
		{ }

		[Export("initWithCoder:")]
		public LiteMainViewController(NSCoder coder) : base(coder)
		{
			InitNotificationsHandlers();
		}

		public LiteMainViewController() : base(nameof(LiteMainViewController), NSBundle.MainBundle)
		{
			InitNotificationsHandlers();
		}

		[Outlet]
		NSView ContainerView { get; set; }

		[Outlet]
		ClickableImageView LogoImageView { get; set; }

		[Outlet]
		ConnectionStatusLabelButton SharerStatusLabel { get; set; }

		void InitNotificationsHandlers()
		{
			notificationCenter.AddObserver((NSString)NotificationsNames.StartSharingDelegateLaunchFinish, HandleSharerStatusNotification);
			notificationCenter.AddObserver((NSString)NotificationsNames.ImageLogoDblClick, HandleBrowseImage);
			notificationCenter.AddObserver((NSString)Strings.nsnotification_LanguageChanged, HandleLangChange);
		}

		void HandleBrowseImage(NSNotification notification)
		{
			// isDelegateLaunchFinished is set only in ViewDidLoad, so this guard also keeps
			// logoNSImage from being read before it is captured.
			if (!isDelegateLaunchFinished)
			{
				return;
			}

			// Ensure that the received NSString is not null
			if (notification.Object == null)
			{
				Log.Error("Notification received but UnknownFormat");
				return;
			}

			try
			{
				var url = new NSUrl((NSString)notification.Object);
				// The object carries a file URL string. The prefix is removed and percent escapes
				// are decoded, so %20 in a path becomes a space before the image is loaded.
				string imgPath = Uri.UnescapeDataString(PathHelper.GetFilePathWithoutPrefix(url));
				Log.Debug($"{url} - {imgPath}");

				var logoImage = new NSImage(imgPath);
				// Resized by NSImageExtension to fit the designer logo's width and height.
				NSImageExtension.ResizeImageWithRatio(ref logoImage, logoNSImage.Size.Width, logoNSImage.Size.Height);
				LogoImageView.Image = logoImage;
			}
			catch (Exception ex)
			{
				Log.Error(messageTemplate: "Notification received but error with image change: {@ex}", ex);
			}
		}

		void HandleLangChange(NSNotification notification)
		{
			if (SharerStatusLabel == null)
			{
				return;
			}

			InvokeOnMainThread(() => SharerStatusLabel.StringValue = sharerErrorMessage == string.Empty
				? Lang.Translate(Strings.Section, Strings.SessionStatus)
				: Lang.Translate(Strings.ErrorSection, Strings.SessionStatusError) + sharerErrorMessage);
		}

		void UpdateSharerLabelText()
		{
			SharerStatusLabel.Title = Lang.Translate(Strings.Section, Strings.SessionStatus);
			SharerStatusLabel.UpdateStatus(NSColor.FromCalibratedRgb(0, 162, 0),
										   Lang.Translate(Strings.Section, Strings.SessionStatus));
		}

		void HandleSharerStatusNotification(NSNotification notification)
		{
			if (isDelegateLaunchFinished)
			{
				return;
			}

			Log.Debug(nameof(HandleSharerStatusNotification));

			if (SharerStatusLabel == null)
			{
				return;
			}

			InvokeOnMainThread(() =>
			{
				if (notification.Object != null)
				{
					// A string object is treated as an error message and shown in red; any other
					// object, or none, resets the label to the normal green status.
					if (notification.Object is NSString str)
					{
						sharerErrorMessage = str;
						SharerStatusLabel.UpdateStatus(NSColor.Red,
													   Lang.Translate(Strings.ErrorSection, Strings.SessionStatusError) + sharerErrorMessage);
						return;
					}
				}

				sharerErrorMessage = string.Empty;
				SharerStatusLabel.Title = Lang.Translate(Strings.Section, Strings.SessionStatus);
				SharerStatusLabel.UpdateStatus(NSColor.FromCalibratedRgb(0, 162, 0),
											   Lang.Translate(Strings.Section, Strings.SessionStatus));
			});
		}

		void StartSharingInApp()
		{
			InvokeOnMainThread(UpdateSharerLabelText);
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
			if (appDelegate != null)
			{
				isDelegateLaunchFinished = appDelegate.isLaunchFinished;
			}

			// Captured before setLogoImageInUi runs, because the replacement logo is resized to
			// this image's size.
			logoNSImage = LogoImageView.Image;
			InvokeOnMainThread(setLogoImageInUi);

			if (isDelegateLaunchFinished)
			{
				StartSharingInApp();
			}
		}
		
		void setLogoImageInUi()
		{
			if (Product.Logo != null)
			{
				var nsimage = (NSImage)Product.Logo;
				NSImageExtension.ResizeImageWithRatio(ref nsimage, logoNSImage.Size.Width, logoNSImage.Size.Height);
				LogoImageView.Image = nsimage;
			}
		}

		void ReleaseDesignerOutlets()
		{
			if (LogoImageView != null)
			{
				LogoImageView.Dispose();
				LogoImageView = null;
			}

			if (SharerStatusLabel != null)
			{
				SharerStatusLabel.Dispose();
				SharerStatusLabel = null;
			}

			if (ContainerView != null)
			{
				ContainerView.Dispose();
				ContainerView = null;
			}
		}
	}
}
