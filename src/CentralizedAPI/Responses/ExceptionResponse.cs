namespace CentralizedAPI.Responses
{
    /// <summary>
    /// An error as the service reports it: its kind (for example "UserNotFound",
    /// "PasswordResetRequired", "EmailTaken", "InvalidCode") and a text for the user.
    /// </summary>
    public class ExceptionResponse
    {
        public string type { get; set; }
        public string title { get; set; }
    }
}
