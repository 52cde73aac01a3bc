/*
 * Lets owners decide whether a window may close by assigning a callback; with no callback
 * assigned, the window always closes.
 */
namespace 놆
{
	using AppKit;
	using Foundation;

	[Register("CustomWindowDelegate")]
	public class CustomWindowDelegate : NSWindowDelegate
	{
		public ShouldCloseHandler ShouldClose;

		public CustomWindowDelegate()
		{
		}

		public override bool WindowShouldClose(NSObject sender)
		{
			bool result = true;

			if (this.ShouldClose != null)
			{
				result = this.ShouldClose();
			}

			return result;
		}

		public delegate bool ShouldCloseHandler();
	}
}
