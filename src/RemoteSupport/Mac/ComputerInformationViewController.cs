/*
 * Shows a view whose one label says the feature is not available yet. The label is translated when
 * the view loads, and again each time the language-changed notification arrives. The handler goes
 * through InvokeOnMainThread, so the label is updated on the main thread whichever thread posts
 * the notification.
 */
using AppKit;
using Common.Client;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
	[Register("ComputerInformationViewController")]
	public class ComputerInformationViewController : NSViewController
	{
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

        // ###########################################################

        [Outlet]
        private NSTextField FeatureNotAvailableYetLabel { get; set; }

        // ###########################################################
        public ComputerInformationViewController(System.IntPtr handle) : base(handle)
		{

        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            SetTranslations();
            // The observer is added after the first SetTranslations, so the label already has text
            // before any change can arrive.
            notificationCenter.AddObserver((NSString)Product.languageChangedNotificationString, LanguageChanged);
        }

        private void LanguageChanged(NSNotification notification)
        {
            Log.Debug("LanguageChangeNotification received");
            InvokeOnMainThread(() => SetTranslations());
        }

        private void SetTranslations()
        {
            FeatureNotAvailableYetLabel.StringValue = Lang.Translate("RemoteComputerAccessViewController", "00147 This Feature is not available yet");
        }
		/// <summary>
		/// Disposes the native label and clears the property, so a second call finds null and does
		/// nothing.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (FeatureNotAvailableYetLabel != null)
			{
				FeatureNotAvailableYetLabel.Dispose();
				FeatureNotAvailableYetLabel = null;
			}
		}
	}
}
