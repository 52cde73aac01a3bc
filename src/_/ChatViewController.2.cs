namespace 놆
{
	using System.Collections.Generic;

	/// <summary>
	/// The part of the chat screen that the obfuscated build leaves out: its set-up, and the list that
	/// every message shown is handed on to.
	/// </summary>
	public partial class ChatViewController
	{
		/// <summary>
		/// Each message shown, with whether it was received, in the order shown.
		/// </summary>
		public readonly Conversation hq = new Conversation();

		private void 놆()
		{
		}

		public class Conversation : List<(global::녳.놪 Message, bool IsReceived)>
		{
			public void 놆(global::녳.놪 message, bool isMessageReceived) => Add((message, isMessageReceived));
		}
	}
}
