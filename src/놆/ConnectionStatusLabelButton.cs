/*
 * Keeps a status button from looking pressed: its alternate image is set to the normal image, and
 * each draw clears highlighting before the base drawing runs.
 */
namespace 놆
{
	using System;
	using AppKit;
	using CoreGraphics;
	using Foundation;

	[Register("ConnectionStatusLabelButton")]
	public class ConnectionStatusLabelButton : NSButton
	{
		private NSImage defaultImage;

		public ConnectionStatusLabelButton(IntPtr handle)
			: base(handle)
		{
			if (this.Image == null)
			{
				return;
			}

			this.defaultImage = this.Image;
			this.Cell.AlternateImage = this.Image;
		}

		public override void DrawRect(CGRect dirtyRect)
		{
			this.Highlight(false);
			base.DrawRect(dirtyRect);
		}
	}
}
