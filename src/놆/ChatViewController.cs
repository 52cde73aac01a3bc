/*
 * Drives a chat pane. Messages are appended to a text view as formatted lines, can be recorded
 * through SentToServer, and the view is then scrolled to the last character. AddMessage serializes
 * appends with a lock, and the text change is run on the main thread as AppKit requires. Sending
 * reads the message bar, raises MessageSent, echoes the line locally without recording it, then
 * clears the bar. When shown, the view pins itself to its superview's top, bottom and trailing
 * edges at a quarter of its width.
 */
namespace 놆
{
	using System;
	using System.Collections.Generic;
	using AppKit;
	using Foundation;
	using Serilog;

	[Register("ChatViewController")]
	public partial class ChatViewController : NSViewController
	{
		private bool isTranslationEnabled;
		private readonly object syncRoot;
		private NSTextView chatContent;
		private NSTextField chatMessageBar;
		public string UserName;
		public Action<List<NSUrl>> FilesDropped;
		public Action<bool> StatusChanged;
		public MessageSentHandler MessageSent = null;
		private NSButton translateButton;

		public ChatViewController(IntPtr handle)
			: base(handle)
		{
			// Translation starts enabled only when the stored default equals the same string used
			// as the enabled label; a missing default compares unequal and gives false.
			this.isTranslationEnabled = a.bn.녳녳().Equals(NSUserDefaults.StandardUserDefaults.StringForKey(a.bn.녳뇚()));
			this.syncRoot = new object();
			this.Initialize();
		}

		[Export("initWithCoder:")]
		public ChatViewController(NSCoder coder)
			: base(coder)
		{
			this.isTranslationEnabled = a.bn.녳녳().Equals(NSUserDefaults.StandardUserDefaults.StringForKey(a.bn.녳뇚()));
			this.syncRoot = new object();
			this.Initialize();
		}

		/// <summary>
		/// This constructor does not read the stored default, so translation starts disabled.
		/// </summary>
		public ChatViewController()
			: base(a.bn.녳놩(), NSBundle.MainBundle)
		{
			this.syncRoot = new object();
			this.Initialize();
		}

		public void ToggleTranslation(NSNotification notification)
		{
			// Each notification flips the in-memory flag whatever it carries; the stored default
			// is left as it was.
			this.isTranslationEnabled = !this.isTranslationEnabled;
			Log.Debug(a.bn.녳놛(), this.isTranslationEnabled ? a.bn.녳녳() : a.bn.녳뇈());
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
			this.ScrollToEnd();
		}

		public void AddMessage(global::녳.ChatMessage message, bool isMessageReceived, bool sendToServer = true)
		{
			// Serializes callers so each message is logged, recorded and appended before the next
			// one starts.
			lock (this.syncRoot)
			{
				this.AppendMessage(message, isMessageReceived, sendToServer);
			}
		}

		/// <summary>
		/// SendMessage calls this directly, without the lock, from the button action.
		/// </summary>
		internal void AppendMessage(global::녳.ChatMessage message, bool isMessageReceived, bool sendToServer = true)
		{
			Log.Debug(string.Format(a.bn.녳놧(),
									DateTime.Now.ToString(a.bn.녳뇪()),
									message.Username,
									message.Text));

			// SendMessage passes false, so locally typed lines are not added to SentToServer;
			// other callers record the message with its received flag.
			if (sendToServer)
			{
				this.SentToServer.Add(message, isMessageReceived);
			}

			var formattedAttributedMessage = global::RemoteSupport.Mac.Helpers.ChatHelper.CreateLine(NSColor.Black, message.Text, message.Username);

			// A local function lets the same append-and-scroll step run either inline or on the
			// main thread.
			void action()
			{
				// A null outlet, for example after ReleaseDesignerOutlets, skips the append; the
				// scroll that follows then returns early too.
				if (this.ChatContent != null)
				{
					((NSMutableAttributedString)this.ChatContent.TextStorage).Append(formattedAttributedMessage);
				}

				this.ScrollToEnd();
			}

			// On the main thread the action runs inline; otherwise InvokeOnMainThread runs it
			// there and blocks the caller until it finishes.
			if (NSThread.Current.IsMainThread)
			{
				action();
				return;
			}

			this.InvokeOnMainThread(action);
		}

		public void ScrollToEnd()
		{
			if (this.ChatContent == null)
			{
				return;
			}

			// A null string counts as length zero.
			var endOfDocument = (nint)((this.ChatContent.String != null) ? this.ChatContent.String.Length : 0);

			// Avoid an exception if there are no characters in the chat window
			if (endOfDocument <= 0)
			{
				return;
			}

			// The range is the last character; for a length of 10 it is (9, 1).
			this.ChatContent.ScrollRangeToVisible(new NSRange(endOfDocument - 1, 1));
		}

		private void SendMessage()
		{
			// Empty or null input sends nothing and leaves the bar unchanged.
			if (string.IsNullOrEmpty(this.ChatMessageBar.StringValue))
			{
				return;
			}

			Log.Debug(a.bn.녳놪() + this.ChatMessageBar.StringValue);
			// Subscribers are notified first; the local echo then passes sendToServer false, so
			// the line is not added to SentToServer.
			this.MessageSent?.Invoke(this.UserName, this.ChatMessageBar.StringValue);
			this.AppendMessage(new global::녳.ChatMessage(this.UserName, this.ChatMessageBar.StringValue), isMessageReceived: false, sendToServer: false);
			this.ChatMessageBar.StringValue = a.bn.뇂();
		}

		public override void ViewWillAppear()
		{
			base.ViewWillAppear();

			// Turning off autoresizing-mask constraints lets the anchors below decide the frame,
			// and the code needs a superview to exist. With a superview 1200 points wide, the pane
			// gets 300 points.
			View.TranslatesAutoresizingMaskIntoConstraints = false;
			View.TopAnchor.ConstraintEqualToAnchor(View.Superview.TopAnchor).Active = true;
			View.BottomAnchor.ConstraintEqualToAnchor(View.Superview.BottomAnchor).Active = true;
			View.WidthAnchor.ConstraintEqualToAnchor(View.Superview.WidthAnchor, 0.25f).Active = true;
			View.TrailingAnchor.ConstraintEqualToAnchor(View.Superview.TrailingAnchor).Active = true;
		}

		[Action("SendMessageButtonClicked:")]
		private void SendMessageButtonClicked(NSObject sender)
		{
			this.SendMessage();
		}

		private void ReleaseDesignerOutlets()
		{
			if (this.ChatContent != null)
			{
				this.ChatContent.Dispose();
				this.ChatContent = null;
			}

			if (this.ChatMessageBar != null)
			{
				this.ChatMessageBar.Dispose();
				this.ChatMessageBar = null;
			}

			if (this.TranslateButton != null)
			{
				this.TranslateButton.Dispose();
				this.TranslateButton = null;
			}
		}

		[Outlet] private NSTextView ChatContent { get => this.chatContent; set => this.chatContent = value; }
		[Outlet] private NSTextField ChatMessageBar { get => this.chatMessageBar; set => this.chatMessageBar = value; }
		[Outlet] private NSButton TranslateButton { get => this.translateButton; set => this.translateButton = value; }

		/// <summary>
		/// Signature used by MessageSent: the sender's name, then the message text.
		/// </summary>
		public delegate void MessageSentHandler(string userName, string message);
	}
}
