// Stand-in for Apple's Objective-C runtime (Xamarin.Mac): a selector is the name of an exported method.
namespace ObjCRuntime
{
    public class Selector
    {
        public Selector(string name) { Name = name; }

        public string Name { get; }

        public override string ToString() => Name;
    }

    /// <summary>An Objective-C class, by its name.</summary>
    public class Class
    {
        public Class(string name) { Name = name; }

        public string Name { get; }
    }
}
