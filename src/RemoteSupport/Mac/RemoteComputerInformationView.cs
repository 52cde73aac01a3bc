/*
 * AppKit view registered as RemoteComputerInformationView. Both its handle and coder constructors
 * go through SetupUIComponents, and it calls ResizeView on each layout pass once it has a
 * superview.
 */
using System;
using AppKit;
using Common.Client.Helpers;
using Foundation;

namespace RemoteSupport.Mac
{
	[Register ("RemoteComputerInformationView")]
	public class RemoteComputerInformationView : NSView {
		public RemoteComputerInformationView (IntPtr handle) : base (handle)
		{
			SetupUIComponents ();
		}

		[Export ("initWithCoder:")]
        public RemoteComputerInformationView (NSCoder coder) : base (coder)
        {
			SetupUIComponents ();
        }

		#region Constructors

		void SetupUIComponents ()
		{
		}

		#endregion
		
		public override void Layout()
        {
            base.Layout();

            // Layout passes while detached from any superview stop here, after base layout,
            // without calling ResizeView.
            if (Superview == null)
                return;

            ResizeView();
        }

		public void ResizeView (bool force = false)
		{
		}

		void ResizeViewUsingTitlesWidth()
		{
		}
	}
}
