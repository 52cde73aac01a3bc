/*
 * Backs a panel whose text view shows remote computer information, and pins that panel to the
 * right-hand quarter of its superview when it appears. RefreshText can be called from any thread
 * because it moves the text assignment onto the main thread.
 */
using System;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register("RemoteComputerInformationViewController")]
	public partial class RemoteComputerInformationViewController : NSViewController
	{
		#region Computed Properties
		[Outlet]
		private NSTextView RemoteComputerInformationTextView { get; set; }
		#endregion

		#region Constructors
		public RemoteComputerInformationViewController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public RemoteComputerInformationViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public RemoteComputerInformationViewController() : base(nameof(RemoteComputerInformationViewController), NSBundle.MainBundle)
		{
			Initialize();
		}

		// Shared initialization code
		private void Initialize()
		{
		}
		#endregion

		public void RefreshText(String text)
		{
			InvokeOnMainThread(() => {
				RemoteComputerInformationTextView.Value = text;
			});
		}

		/// <summary>
		/// Requires the view to already have a superview. Constraints are added on each appearance,
		/// e.g. in an 800-point-wide superview the view is 200 points wide and flush with the top,
		/// bottom and trailing edges.
		/// </summary>
		public override void ViewWillAppear()
		{
			base.ViewWillAppear();
			this.View.TranslatesAutoresizingMaskIntoConstraints = false;
			this.View.TopAnchor.ConstraintEqualToAnchor(View.Superview.TopAnchor).Active = true;
			this.View.BottomAnchor.ConstraintEqualToAnchor(View.Superview.BottomAnchor).Active = true;
			this.View.WidthAnchor.ConstraintEqualToAnchor(View.Superview.WidthAnchor, 0.25f).Active = true;
			this.View.TrailingAnchor.ConstraintEqualToAnchor(View.Superview.TrailingAnchor).Active = true;
		}
	}
}
