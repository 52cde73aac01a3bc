namespace Common.Client
{
    /// <summary>
    /// Notification names about the sharing state of this computer.
    /// </summary>
    public static class MessageName
    {
        /// <summary>Object: the reason sharing is refused (NSString), or none when it is allowed again.</summary>
        public const string MsgChangedReasonForSharerStatus = "MsgChangedReasonForSharerStatus";

        /// <summary>Posted when the user's status changed, so the sharing state is checked again.</summary>
        public const string MsgUpdateShareStatus = "MsgUpdateShareStatus";
    }
}
