namespace Common.Client
{
    /// <summary>
    /// The buttons of an alert, in the order they were added.
    /// </summary>
    public enum AlertButtonReturnType
    {
        First,
        Second
    }
}
