namespace RemoteSupport.Mac
{
    /// <summary>
    /// Nib names of the pages that can be created in code.
    /// </summary>
    public static class NibController
    {
        public static class Register
        {
            public const string NibName = "RegisterViewController";
        }
    }
}
