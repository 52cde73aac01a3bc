/*
 * Progress window controller registered as ProgressViewController. Its behaviour comes from three
 * public fields the caller sets before showing it: a cancel callback, a window-closed callback and
 * a title. Progress arrives through ProcessProgressUpdate from any thread and is applied on the
 * main thread; at 100 or more, the closed callback runs and the window closes. Cancelling runs the
 * cancel callback first, then the closed callback and the close on the main thread.
 */
namespace remotesupport.mac
{
	using System;
	using AppKit;

	using Foundation;

	using Serilog;

	[Register("ProgressViewController")]
	public class ProgressViewController : NSViewController
	{

		#region Properties
		public Action CancelButtonClickedMethod;

		public Action WindowClosedMethod;

		public string WindowTitle;

		#endregion

		#region Constructors

		/// <summary>
		/// Called when created from unmanaged code
		/// </summary>
		public ProgressViewController(IntPtr handle)
			: base(handle) => this.Initialize();

		/// <summary>
		/// Called when created directly from a XIB file
		/// </summary>
		/// <param name="coder">The coder.</param>
		[Export("initWithCoder:")]
		public ProgressViewController(NSCoder coder)
			: base(coder) => this.Initialize();

		/// <summary>
		/// Call to load from the XIB/NIB file
		/// </summary>
		public ProgressViewController()
			: base(a.bn.놙높(), NSBundle.MainBundle) => this.Initialize();

		/// <summary>
		/// Shared initialization code
		/// </summary>
		private void Initialize()
		{

		}

		#endregion

		//strongly typed view accessor
		public new ProgressWindowView View => (ProgressWindowView)base.View;

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			this.ProgressBar.DoubleValue = 0;
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();

			if (this.WindowClosedMethod != null)
			{
				// A RemoteSupportWindowDelegate is installed only when a closed callback exists
				// and the window does not already have one, so an existing delegate of that type
				// is kept.
				if (!(this.View.Window?.Delegate is RemoteSupportWindowDelegate))
				{
					var windowDelegate = new RemoteSupportWindowDelegate
					{
						ClosedMethod = this.WindowWillClose
					};

					this.View.Window.Delegate = windowDelegate;
				}
			}

			if (!string.IsNullOrEmpty(this.WindowTitle))
			{
				this.View.Window.Title = this.WindowTitle;
			}
		}

		public void ProcessProgressUpdate(int progress)
		{
			this.InvokeOnMainThread(delegate
			{
				this.ProgressBar.DoubleValue = progress;

				// Values above 100 count as done; for example, 105 sets the bar and still closes
				// the window.
				if (progress >= 100)
				{
					this.WindowClosedMethod?.Invoke();
					this.View?.Window?.Close();
				}
			});
		}

		#region instance variables

		[Outlet]
		private NSButton CancelButton { get; set; }

		[Outlet]
		private NSProgressIndicator ProgressBar { get; set; }

		#endregion

		#region actions

		[Action("CancelButtonClicked:")]
		private void CancelButtonClicked(NSObject sender)
		{

			Log.Debug(Method.Name(this, "CancelButtonClicked"));

			this.CancelButtonClickedMethod?.Invoke();

			this.InvokeOnMainThread(() =>
			{
				this.WindowClosedMethod?.Invoke();

				this.View?.Window?.Close();
			});
		}

		#endregion

		private void ReleaseDesignerOutlets()
		{
			if (this.CancelButton != null)
			{
				this.CancelButton.Dispose();
				this.CancelButton = null;
			}

			if (this.ProgressBar != null)
			{
				this.ProgressBar.Dispose();
				this.ProgressBar = null;
			}
		}

		private bool WindowWillClose()
		{
			// Reached only through the delegate installed in ViewDidAppear, which requires
			// WindowClosedMethod to be non-null.
			this.WindowClosedMethod.Invoke();
			return true;
		}
	}
}
