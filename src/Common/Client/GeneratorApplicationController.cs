namespace Common.Client
{
    /// <summary>
    /// The last error of the client generation and its message.
    /// </summary>
    public static class GeneratorApplicationController
    {
        public static ErrorCode LastErrorCode;
        public static string LastErrorMessage = string.Empty;
    }
}
