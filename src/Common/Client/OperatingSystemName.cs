namespace Common.Client
{
    /// <summary>
    /// The operating system of a computer or of the client made for it. The values are non-zero,
    /// so a menu item tagged 0 applies to every system.
    /// </summary>
    public enum OperatingSystemName
    {
        Windows = 1,
        MacOS = 2,
        Linux = 3
    }
}
