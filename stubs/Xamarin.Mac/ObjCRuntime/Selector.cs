// Stand-in for Apple's Objective-C runtime (Xamarin.Mac): a selector is the name of an exported method.
namespace ObjCRuntime
{
    public class Selector
    {
        public Selector(string name) { Name = name; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
