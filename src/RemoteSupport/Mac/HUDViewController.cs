/*
 * Shows a live HUD of connection statistics: the relay address, average latency, frame count,
 * total bytes moved, recent transfer speeds and direct-message status. One timer samples the byte
 * counters every second into two bounded queues of per-second deltas. The other timer marshals
 * UpdateHUD onto the main thread, which reads those queues and the injected Latency,
 * UploadDownloadInfo and status getter. UploadDownloadInfo and Latency must be assigned before the
 * first tick, since both are dereferenced without null checks.
 */
namespace RemoteSupport.Mac
{
	using System;
	using System.Collections.Concurrent;
	using System.Linq;
	using System.Threading;
	using AppKit;
	using Common.Client;
	using Common.Client.Interfaces;
	using Common.Client.Models;

	public partial class HUDViewController : NSViewController
	{
		/// <summary>
		/// Holds the bytes downloaded during each of the most recent one-second samples, oldest
		/// first. A timer thread writes it and the main thread reads it, so it uses a concurrent
		/// queue.
		/// </summary>
		private readonly ConcurrentQueue<double> _downloadSpeedList = new ConcurrentQueue<double>();

		private readonly ConcurrentQueue<double> _uploadSpeedList = new ConcurrentQueue<double>();

		/// <summary>
		/// This is the averaging window in samples. At one sample per second, the speed labels
		/// average roughly the last ten seconds.
		/// </summary>
		private const int NbSpeedRecords = 10;

		private long _nbFrames;

		private string _relayAddress;

		public long NbFrames
		{
			get => this._nbFrames;
			set => this._nbFrames = value;
		}

		public string RelayAddress
		{
			get => this._relayAddress;
			set => this._relayAddress = value;
		}

		internal IUploadDownloadInfo? UploadDownloadInfo;

		internal Latency? Latency;

		private Timer _updateTimer;

		private Timer _updateSpeedTimer;

		/// <summary>
		/// These are the counter readings from the previous sample. They start at zero, so the
		/// first delta equals the whole total so far: 5000 bytes already uploaded gives a first
		/// sample of 5000.
		/// </summary>
		private long _lastUploadNbBytes;

		private long _lastDownloadNbBytes;
		public IReceivingDirectMessageStatus? receivingDirectMessageStatusGetter;

		// Called when created from unmanaged code
		public HUDViewController(IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		public HUDViewController()
		{
			Initialize();
		}
		
		// Shared initialization code
		void Initialize ()
		{
			// Both timers start one second after construction and fire every second on thread-pool
			// threads, not the main thread, until the view disappears.
			this._updateTimer = new Timer(this.UpdateTimerFunc, true,  TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
			this._updateSpeedTimer = new Timer(this.UpdateSpeedTimerFunc, true, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
		}

		private void UpdateTimerFunc(object data)
		{
			// NSTextField outlets may only be touched on the main thread, so the thread-pool
			// callback hands UpdateHUD over instead of running it here.
			this.InvokeOnMainThread(this.UpdateHUD);
		}

		private void UpdateSpeedTimerFunc(object data)
		{
			// If UploadDownloadInfo is still null at the first tick, this throws on a thread-pool
			// thread.
			var newUploadNbBytes = this.UploadDownloadInfo!.NbBytesUploaded;
			var newDownloadNbBytes = this.UploadDownloadInfo!.NbBytesDownloaded;

			var nbBytesUploaded = newUploadNbBytes - this._lastUploadNbBytes;
			var nbBytesDownloaded = newDownloadNbBytes - this._lastDownloadNbBytes;

			// The oldest sample is dropped before the new one is added, so each queue holds at
			// most NbSpeedRecords entries afterwards.
			if (this._downloadSpeedList.Count >= NbSpeedRecords)
			{
				this._downloadSpeedList.TryDequeue(out _);
			}

			if (this._uploadSpeedList.Count >= NbSpeedRecords)
			{
				this._uploadSpeedList.TryDequeue(out _);
			}

			this._downloadSpeedList.Enqueue(nbBytesDownloaded);
			this._uploadSpeedList.Enqueue(nbBytesUploaded);

			this._lastUploadNbBytes = newUploadNbBytes;
			this._lastDownloadNbBytes = newDownloadNbBytes;
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			// Do any additional setup after loading the view.
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
			// The timers stopped when the view disappeared start again one second after it is shown.
			this._updateTimer.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
			this._updateSpeedTimer.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
		}

		public override void ViewDidDisappear()
		{
			base.ViewDidDisappear();
			// Both timers stop while the view is not shown, e.g. once the HUD window is closed.
			this._updateTimer.Change(Timeout.Infinite, Timeout.Infinite);
			this._updateSpeedTimer.Change(Timeout.Infinite, Timeout.Infinite);
		}

		private void UpdateHUD()
		{
			// Shows false when no status getter has been assigned.
			var relayConnected = false;

			if (this.receivingDirectMessageStatusGetter != null)
			{
				relayConnected = this.receivingDirectMessageStatusGetter.IsReceivingDirectMessages;
			}

			this.RelayLabel!.StringValue = Lang.Translate(ClientEntryPoint.SectionName, ClientEntryPoint.RelayKey) + ClientEntryPoint.LabelSeparator + this.RelayAddress;

			this.LatencyLabel!.StringValue = string.Format(ClientEntryPoint.LatencyFormat, Lang.Translate(ClientEntryPoint.SectionName,ClientEntryPoint.LatencyKey), this.Latency!.GetAverageLatency(), Lang.Translate(ClientEntryPoint.SectionName,ClientEntryPoint.LatencyUnitKey));

			this.FPSLabel!.StringValue = Lang.Translate(ClientEntryPoint.SectionName,ClientEntryPoint.FramesKey) + ClientEntryPoint.LabelSeparator + this.NbFrames;

			// Totals fall back to 0 bytes here when UploadDownloadInfo is null, unlike the speed
			// sampler.
			this.DataDownloadedLabel!.StringValue = Lang.Translate(ClientEntryPoint.SectionName,ClientEntryPoint.DownloadedKey) + ClientEntryPoint.DataLabelSeparator + Common.Client.Helpers.ConvertHelper.ConvertNbBytesIntoReadableString(this.UploadDownloadInfo?.NbBytesDownloaded ?? 0);

			this.DataUploadedLabel!.StringValue = Lang.Translate(ClientEntryPoint.SectionName, ClientEntryPoint.UploadedKey) + ClientEntryPoint.DataLabelSeparator + Common.Client.Helpers.ConvertHelper.ConvertNbBytesIntoReadableString(this.UploadDownloadInfo?.NbBytesUploaded ?? 0);

			// DefaultIfEmpty supplies a single 0 so Average does not throw on an empty queue. The
			// mean is truncated to long: samples 1000, 2000 and 4000 give 2333.
			this.AverageDataDownloadedLabel!.StringValue = Lang.Translate(ClientEntryPoint.SectionName, ClientEntryPoint.DownloadSpeedKey) + ClientEntryPoint.DataLabelSeparator + Common.Client.Helpers.ConvertHelper.ConvertNbBytesIntoReadableString((long)this._downloadSpeedList.DefaultIfEmpty().Average());

			this.AverageDataUploadedLabel!.StringValue = Lang.Translate(ClientEntryPoint.SectionName, ClientEntryPoint.UploadSpeedKey) + ClientEntryPoint.DataLabelSeparator + Common.Client.Helpers.ConvertHelper.ConvertNbBytesIntoReadableString((long)this._uploadSpeedList.DefaultIfEmpty().Average());

			this.DirectConnectionLabel!.StringValue = string.Format(ClientEntryPoint.DirectConnectionFormat, Lang.Translate(ClientEntryPoint.SectionName, ClientEntryPoint.DirectConnectionKey), relayConnected);
		}
	}
}
