/*
 * Registers a view that calls its update method on every layout pass while it has a superview; the
 * update, setup and release methods have empty bodies.
 */
namespace 놆
{
	using System;
	using AppKit;
	using Foundation;
	using Serilog;

	[Register("RemoteComputerInformationView")]
	public class RemoteComputerInformationView : NSView
	{
		public RemoteComputerInformationView(IntPtr handle)
			: base(handle)
		{
			this.Initialize();
		}

		[Export("initWithCoder:")]
		public RemoteComputerInformationView(NSCoder coder)
			: base(coder)
		{
			this.Initialize();
		}

		private void Initialize()
		{
		}

		public override void Layout()
		{
			base.Layout();

			// Skips the update while the view is detached from a view hierarchy.
			if (this.Superview == null)
			{
				return;
			}

			this.UpdateInformation(false);
		}

		public void UpdateInformation(bool isSameAsLocalMac = false)
		{
		}

		private void ReleaseDesignerOutlets()
		{
		}
	}
}
