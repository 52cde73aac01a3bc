namespace Common.Client.Mac.Models
{
    /// <summary>
    /// macOS virtual key codes.
    /// </summary>
    public enum KeyCode
    {
        kVK_Command = 0x37
    }
}
