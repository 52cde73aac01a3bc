namespace RemoteSupport.Mac
{
	using System;
	using AppKit;
	using CoreGraphics;
	using Foundation;

	[Register("RemoteComputerInformationViewController")]
	public class RemoteComputerInformationViewController : NSViewController 
	{
		[Outlet]
		NSTextView RemoteComputerInformationTextView { get; set; }

		public RemoteComputerInformationViewController(IntPtr handle) : base(handle)
		{
			this.Initialize(); 
		}

		[Export("initWithCoder:")]
		public RemoteComputerInformationViewController(NSCoder coder) : base(coder) 
		{
			this.Initialize(); 
		}

		public RemoteComputerInformationViewController() : base(a.bn.놙뇥(), NSBundle.MainBundle)
		{
			this.Initialize(); 
		}

		private void Initialize()
		{
			
		}

		/// <summary>
		/// May be called from any thread; the text view is only written on the main thread.
		/// </summary>
		public void ShowInformation(string text)
		{
			this.InvokeOnMainThread(() =>
			{
				this.RemoteComputerInformationTextView.Value = text;
			});
		}
		
		public override void ViewWillAppear()
		{
			base.ViewWillAppear();
			
			// Autoresizing constraints are turned off so the anchors below fully decide position
			// and size.
			this.View.TranslatesAutoresizingMaskIntoConstraints = false;

			// Pins the view to the full height and right edge of its superview at a quarter of its
			// width; assumes the view already has a superview.
			this.View.TopAnchor.ConstraintEqualToAnchor(this.View.Superview.TopAnchor, 0).Active = true;
			this.View.BottomAnchor.ConstraintEqualToAnchor(this.View.Superview.BottomAnchor).Active = true;
			
			this.View.WidthAnchor.ConstraintEqualToAnchor(this.View.Superview.WidthAnchor, 0.25f).Active = true;
			this.View.TrailingAnchor.ConstraintEqualToAnchor(this.View.Superview.TrailingAnchor).Active = true;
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
