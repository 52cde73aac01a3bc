namespace 놆
{
	using System.Collections.Generic;

	/// <summary>
	/// The rest of the chat screen: its set-up, the list that messages are forwarded to, and
	/// sending with Return.
	/// </summary>
	public partial class ChatViewController
	{
		/// <summary>
		/// Each message forwarded (sendToServer), with whether it was received, in the order forwarded.
		/// </summary>
		public readonly Conversation SentToServer = new Conversation();

		private void Initialize()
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

		public class Conversation : List<(global::녳.ChatMessage Message, bool IsReceived)>
		{
			public void Add(global::녳.ChatMessage message, bool isMessageReceived) => Add((message, isMessageReceived));
		}
	}
}
