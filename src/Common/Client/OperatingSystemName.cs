namespace Common.Client
{
    /// <summary>
    /// Operating system of a computer. The values are non-zero, so a menu item tagged 0 applies to
    /// every system.
    /// </summary>
    public enum OperatingSystemName
    {
        Windows = 1,
        MacOS = 2,
        Linux = 3
    }
}
