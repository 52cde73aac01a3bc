namespace remotesupport.mac
{
	using System;

	using AppKit;

	using Foundation;

	/// <summary>
	/// Window controller for the compact main window; the parameterless constructor loads its
	/// window from the named XIB.
	/// </summary>
	[Register("LiteMainWindowController")]
	public class LiteMainWindowController : NSWindowController
	{
		private bool _isAttended;
		private readonly NSNotificationCenter _notCenter = NSNotificationCenter.DefaultCenter;

		public static readonly string ReportsFolderPath;

		public LiteMainWindowController(IntPtr handle)
			: base(handle)
		{
		}

		/// <summary>
		/// Called when created directly from a XIB file.
		/// </summary>
		/// <param name="coder">The coder.</param>
		[Export("initWithCoder:")]
		public LiteMainWindowController(NSCoder coder)
			: base(coder) => this.Initialize();

		/// <summary>
		/// Call to load from the XIB/NIB file.
		/// </summary>
		public LiteMainWindowController()
			: base(a.bn.놙뇡()) => this.Initialize();

		private void Initialize() {
		}

		private void ReleaseDesignerOutlets()
		{
		}
	}
}
