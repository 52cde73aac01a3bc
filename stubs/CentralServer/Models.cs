// Stand-in for the maker's central web service: the records it keeps in memory.
using System;

namespace CentralServer
{
    /// <summary>
    /// A registered computer. TrialStartedAt stays DateTime.MinValue until a trial is started.
    /// </summary>
    public sealed class Computer
    {
        public string RemoteSupportId { get; set; } = string.Empty;
        public string Fingerprint { get; set; } = string.Empty;
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }
        public DateTime TrialStartedAt { get; set; } = DateTime.MinValue;
    }

    public sealed class Subscription
    {
        public string Key { get; set; } = string.Empty;
        public int Users { get; set; }
        public DateTime Expiration { get; set; }
    }

    public sealed class User
    {
        public string UserName { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        /// <summary>Null for a user the service created on its own: the password must be reset first.</summary>
        public string? Password { get; set; }
        public Subscription? Subscription { get; set; }
    }
}
