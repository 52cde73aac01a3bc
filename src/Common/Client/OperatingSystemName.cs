namespace Common.Client
{
    /// <summary>
    /// The operating system a client is made for.
    /// </summary>
    public enum OperatingSystemName
    {
        Windows,
        MacOS
    }
}
