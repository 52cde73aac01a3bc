namespace Common.Models
{
    /// <summary>
    /// The kinds of characters a generated sharer password is made of.
    /// </summary>
    public enum PasswordElement
    {
        CharsLower,
        CharsUpper,
        Numbers,
        SpecialChars
    }
}
