// Stand-in for Apple's UniformTypeIdentifiers framework (Xamarin.Mac): the type identifiers the program names.
namespace UniformTypeIdentifiers
{
    public class UTType
    {
        internal UTType(string identifier) { Identifier = identifier; }

        public string Identifier { get; }
    }

    public static class UTTypes
    {
        public static UTType FileUrl { get; } = new UTType("public.file-url");
    }
}
