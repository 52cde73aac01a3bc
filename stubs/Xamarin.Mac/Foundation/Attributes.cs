// Stand-in for Apple's Foundation framework (Xamarin.Mac): plain in-memory objects, no Objective-C runtime.
using System;

namespace Foundation
{
    /// <summary>Name under which a class is found by storyboards.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute() { }
        public RegisterAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Selector a method answers to.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string selector) { Selector = selector; }
        public string Selector { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : ExportAttribute
    {
        public ActionAttribute(string selector) : base(selector) { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OutletAttribute : ExportAttribute
    {
        public OutletAttribute() { }
        public OutletAttribute(string name) : base(name) { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ConnectAttribute : Attribute
    {
    }
}
