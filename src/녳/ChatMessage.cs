namespace 녳
{
    /// <summary>
    /// One chat message: who wrote it and its text.
    /// </summary>
    public class ChatMessage
    {
        public ChatMessage(string userName, string text)
        {
            Username = userName;
            Text = text;
        }

        public string Username { get; }
        public string Text { get; }
    }
}
