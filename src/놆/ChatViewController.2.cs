namespace 놆
{
	using System.Collections.Generic;

	/// <summary>
	/// The part of the chat screen that the obfuscated build leaves out: its set-up, the list that
	/// messages are forwarded to, and sending with Return.
	/// </summary>
	public partial class ChatViewController
	{
		/// <summary>
		/// Each message forwarded (sendToServer), with whether it was received, in the order forwarded.
		/// </summary>
		public readonly Conversation hq = new Conversation();

		private void 놆()
		{
		}

		/// <summary>
		/// Return in the message bar sends the message, as the send button does.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			if (this.ChatMessageBar is global::RemoteSupport.Mac.ChatMessageBarTextField messageBar)
			{
				messageBar.OnEnter = this.SendMessage;
			}
		}

		public class Conversation : List<(global::녳.놪 Message, bool IsReceived)>
		{
			public void 놆(global::녳.놪 message, bool isMessageReceived) => Add((message, isMessageReceived));
		}
	}
}
