/*
 * Shows remote computer details in a text view, setting it on the main thread, and disposes and
 * clears that view outlet when designer outlets are released.
 */
namespace RemoteSupport.Mac
{
	using System;
	using AppKit;
	using CoreGraphics;
	using Foundation;

	public partial class RemoteComputerInformationViewController : NSViewController 
	{
		public void ShowInformation(string text)
		{
			this.InvokeOnMainThread(() =>
			{
				this.RemoteComputerInformationTextView.Value = text;
			});
		}

		private void ReleaseDesignerOutlets()
		{
			if (this.RemoteComputerInformationTextView != null) {
				this.RemoteComputerInformationTextView.Dispose ();
				this.RemoteComputerInformationTextView = null;
			}
		}
	}
}
