using System;
using System.Threading;
using Foundation;
using STARK.Common.Client;
using AppKit;

namespace STARK.RemoteSupport.Mac
{
	public partial class HUDViewController : NSViewController
	{
		/// <summary>
		/// Upper bound on the samples kept in each speed queue; once full, the oldest sample is
		/// dropped before a new one is added.
		/// </summary>
		private const int QueueCount = 10;
		
		public long NbFrames { get; set; }
		public long LastNbFrames { get; set; }
		public long NbFrameDrops { get; set; }
		public String RelayAddress { get; set; }

		/// <summary>
		/// Timer initialization
		/// </summary>
		/// <param name="handle"></param>
		Timer _timer;
		public HUDViewController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		Timer _speedTimer;
		public HUDViewController()
		{
			Initialize();
		}

		void Initialize()
		{
			// We update the timer every second
			_timer = new Timer(Run_Timer, true, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
			// We update the speed timer every 1 second
			_speedTimer = new Timer(Run_SpeedTimer, true, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
		}

		// This corresponds to the timer call.
		void Run_Timer(object t)
		{
			// Since we are calling an AppKit method, we must do so on the main UI thread using this call:
			InvokeOnMainThread(Timer_Tick);
		}

		// The bytes up and down speed for last X seconds
		readonly System.Collections.Concurrent.ConcurrentQueue<double> _bytesUpChunk = new System.Collections.Concurrent.ConcurrentQueue<double>();
		readonly System.Collections.Concurrent.ConcurrentQueue<double> _bytesDownChunk = new System.Collections.Concurrent.ConcurrentQueue<double>();
		long _lastBytesUp;
		long _lastBytesDown;
		/// <summary>
		/// Runs on a thread-pool thread, not the main thread, so it must not touch AppKit labels.
		/// </summary>
		void Run_SpeedTimer(object t)
		{
			long totalBytesUploaded = _connectionManager.NbBytesUploaded;
			long totalBytesDownloaded = _connectionManager.NbBytesDownloaded;

			// Per-second delta of the running totals; e.g. totals of 5000 then 8000 give a sample
			// of 3000.
			long bytesUp = totalBytesUploaded - _lastBytesUp;
			long bytesDown = totalBytesDownloaded - _lastBytesDown;

			// If the Queue is full, remove element in it
			double tempBytesUp;
			// Count check and dequeue are separate steps, so this stays at ten only while a single
			// timer callback runs at a time.
			if (_bytesUpChunk.Count >= QueueCount)
			{
				_bytesUpChunk.TryDequeue(out tempBytesUp);
			}

			double tempBytesDown;
			if (_bytesDownChunk.Count >= QueueCount)
			{
				_bytesDownChunk.TryDequeue(out tempBytesDown);
			}

			// add new elemnt for up and down speed
			_bytesUpChunk.Enqueue(bytesUp);
			_bytesDownChunk.Enqueue(bytesDown);

			// update the last total value
			_lastBytesUp = totalBytesUploaded;
			_lastBytesDown = totalBytesDownloaded;
		}


		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
			// The timers stopped when the view disappeared start again one second after it is shown.
			_timer.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
			_speedTimer.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
		}

		public override void ViewDidDisappear()
		{
			base.ViewDidDisappear();
			// Both timers stop while the view is not shown, e.g. once the HUD window is closed.
			_timer.Change(Timeout.Infinite, Timeout.Infinite);
			_speedTimer.Change(Timeout.Infinite, Timeout.Infinite);
		}
	}
}
