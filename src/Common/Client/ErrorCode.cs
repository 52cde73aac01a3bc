namespace Common.Client
{
    /// <summary>
    /// Why the generation of a client stopped; 0 when it did not.
    /// </summary>
    public enum ErrorCode
    {
        USER_NOT_CONFIRM_PROPERTIES = 1
    }
}
