// Stand-in for Apple's AppKit framework (Xamarin.Mac): reads a subset of the storyboard format (scenes, custom classes,
// identifiers, outlets, actions, segues, tab items, window content and embeds) and builds the objects it describes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    internal class StoryboardLoader
    {
        /// <summary>One controller of a scene, with the objects its scene has made so far, by storyboard id.</summary>
        internal class SceneObject
        {
            public StoryboardLoader Loader;
            public XElement Element;
            public Dictionary<string, NSObject> Objects = new Dictionary<string, NSObject>();
        }

        public static Assembly ProgramAssembly { get; set; }

        static readonly Dictionary<IntPtr, (StoryboardLoader Loader, XElement Element)> archived = new Dictionary<IntPtr, (StoryboardLoader, XElement)>();
        static Dictionary<string, List<Type>> registered;

        readonly NSStoryboard storyboard;
        readonly XDocument document;
        readonly Dictionary<string, XElement> elements;
        Dictionary<string, NSObject> current = new Dictionary<string, NSObject>();
        List<NSObject> created = new List<NSObject>();

        public StoryboardLoader(NSStoryboard storyboard, XDocument document)
        {
            this.storyboard = storyboard;
            this.document = document;
            elements = document.Descendants().Where(e => e.Attribute("id") != null).GroupBy(e => (string)e.Attribute("id")).ToDictionary(g => g.Key, g => g.First());
        }

        /// <summary>Called by NSObject's wrapping constructor: applies what the storyboard holds for the object being made.</summary>
        public static void ApplyArchivedValues(NSObject obj)
        {
            (StoryboardLoader Loader, XElement Element) entry;
            lock (archived)
            {
                if (!archived.Remove(obj.Handle, out entry))
                {
                    return;
                }
            }
            entry.Loader.Apply(obj, entry.Element);
        }

        public NSObject InstantiateWithIdentifier(string identifier)
        {
            var element = document.Descendants().FirstOrDefault(e => (string)e.Attribute("storyboardIdentifier") == identifier)
                ?? throw new ArgumentException($"Storyboard {storyboard.Name} has no controller with identifier {identifier}");
            return InstantiateController(element);
        }

        public NSObject InstantiateInitial()
        {
            var id = (string)document.Root.Attribute("initialViewController")
                ?? throw new ArgumentException($"Storyboard {storyboard.Name} has no initial controller");
            return InstantiateController(elements[id]);
        }

        /// <summary>The scene of that identifier, for a controller made from code that loads its view from a nib.</summary>
        public SceneObject SceneForNib(NSViewController controller, string identifier)
        {
            var element = document.Descendants().FirstOrDefault(e => (string)e.Attribute("storyboardIdentifier") == identifier);
            if (element == null)
            {
                return null;
            }
            var scene = new SceneObject { Loader = this, Element = element };
            scene.Objects[(string)element.Attribute("id")] = controller;
            return scene;
        }

        public void LoadApplicationScene(NSApplication app)
        {
            var application = document.Descendants("application").First();
            WithScope(new Dictionary<string, NSObject>(), () =>
            {
                current[(string)application.Attribute("id")] = app;
                foreach (var sibling in application.Parent.Elements("customObject").Where(e => e.Attribute("customClass") != null && (string)e.Attribute("sceneMemberID") != "firstResponder"))
                {
                    Create(sibling);
                }
                var menu = application.Elements("menu").FirstOrDefault(m => (string)m.Attribute("key") == "mainMenu");
                if (menu != null)
                {
                    app.MainMenu = (NSMenu)Create(menu);
                }
                Connect(application.Parent);
            });
        }

        /// <summary>Makes a controller of a scene; its window or view is loaded on first use.</summary>
        NSObject InstantiateController(XElement element)
        {
            var scene = new SceneObject { Loader = this, Element = element };
            NSObject controller = null;
            // The scene is set before AwakeFromNib, which may already ask for the window or view.
            WithScope(scene.Objects, () =>
            {
                controller = Create(element);
                switch (controller)
                {
                    case NSViewController viewController:
                        viewController.Scene = scene;
                        viewController.Storyboard = storyboard;
                        viewController.Title ??= (string)element.Attribute("title");
                        break;
                    case NSWindowController windowController:
                        windowController.Scene = scene;
                        windowController.Storyboard = storyboard;
                        break;
                }
            });
            // As when AppKit loads it, a window marked visible at launch is shown once made.
            if (controller is NSWindowController shown && IsYes(element.Element("window"), "visibleAtLaunch"))
            {
                shown.ShowWindow(null);
            }
            return controller;
        }

        public NSView LoadControllerView(NSViewController controller)
        {
            var scene = controller.Scene;
            NSView view = null;
            WithScope(scene.Objects, () =>
            {
                var viewElement = scene.Element.Elements().FirstOrDefault(e => (string)e.Attribute("key") == "view" || (string)e.Attribute("key") == "tabView");
                view = viewElement == null ? null : (NSView)Create(viewElement);
                if (controller is NSTabViewController tabs)
                {
                    var tabView = view as NSTabView ?? new NSTabView();
                    view = tabView;
                    var items = scene.Element.Element("tabViewItems")?.Elements().Select(e => (NSTabViewItem)Create(e)).ToList() ?? new List<NSTabViewItem>();
                    var relations = Segues(scene.Element).Where(s => (string)s.Attribute("relationship") == "tabItems").ToList();
                    for (int i = 0; i < relations.Count; i++)
                    {
                        var child = (NSViewController)InstantiateController(elements[(string)relations[i].Attribute("destination")]);
                        if (i >= items.Count)
                        {
                            items.Add(new NSTabViewItem { Identifier = new NSString(child.Title ?? i.ToString()), Label = child.Title ?? string.Empty });
                        }
                        items[i].ViewController = child;
                        tabs.AddChildViewController(child);
                    }
                    foreach (var item in items)
                    {
                        tabView.Add(item);
                    }
                }
                Connect(scene.Element);
                foreach (var container in scene.Element.Descendants("containerView"))
                {
                    foreach (var segue in Segues(container).Where(s => (string)s.Attribute("kind") == "embed"))
                    {
                        var child = (NSViewController)InstantiateController(elements[(string)segue.Attribute("destination")]);
                        controller.PrepareForSegue(new NSStoryboardSegue((string)segue.Attribute("identifier"), child), controller);
                        controller.AddChildViewController(child);
                        ((NSView)current[(string)container.Attribute("id")]).AddSubview(child.View);
                    }
                }
                // As in AppKit, the controller that owns the view is woken too, once its outlets are set.
                created.Add(controller);
            });
            return view;
        }

        /// <summary>After ViewDidLoad: a tab view controller shows its first tab when none was chosen.</summary>
        public void FinishViewLoad(NSViewController controller)
        {
            if (controller is NSTabViewController tabs && controller.View is NSTabView tabView && tabView.Selected == null)
            {
                tabView.SelectAt(0);
            }
        }

        public NSWindow LoadWindow(NSWindowController controller)
        {
            var scene = controller.Scene;
            NSWindow window = null;
            WithScope(scene.Objects, () =>
            {
                window = (NSWindow)Create(scene.Element.Element("window"));
                window.WindowController = controller;
                var content = Segues(scene.Element).FirstOrDefault(s => (string)s.Attribute("relationship") == "window.shadowedContentViewController");
                if (content != null)
                {
                    window.ContentViewController = (NSViewController)InstantiateController(elements[(string)content.Attribute("destination")]);
                }
                Connect(scene.Element);
            });
            return window;
        }

        public void PerformSegue(NSViewController source, SceneObject scene, string identifier, NSObject sender)
        {
            var segueElement = Segues(scene.Element, true).FirstOrDefault(s => (string)s.Attribute("identifier") == identifier)
                ?? throw new ArgumentException($"{source.GetType().Name} has no segue {identifier}");
            var destination = InstantiateController(elements[(string)segueElement.Attribute("destination")]);
            source.PrepareForSegue(new NSStoryboardSegue(identifier, destination), sender);
            switch (destination)
            {
                case NSWindowController windowController:
                    windowController.ShowWindow(source);
                    break;
                case NSViewController viewController when (string)segueElement.Attribute("kind") == "sheet":
                    source.PresentViewControllerAsSheet(viewController);
                    break;
                case NSViewController viewController:
                    source.PresentViewControllerAsModalWindow(viewController);
                    break;
            }
        }

        static IEnumerable<XElement> Segues(XElement element, bool deep = false) =>
            deep ? element.Descendants("segue") : element.Elements("connections").Elements("segue");

        void WithScope(Dictionary<string, NSObject> scope, Action action)
        {
            var previousScope = current;
            var previousCreated = created;
            current = scope;
            created = new List<NSObject>();
            try
            {
                action();
                foreach (var obj in created)
                {
                    obj.AwakeFromNib();
                }
            }
            finally
            {
                current = previousScope;
                created = previousCreated;
            }
        }

        /// <summary>Makes the object an element describes, through the constructor AppKit would use to wrap it.</summary>
        public NSObject Create(XElement element)
        {
            var type = ResolveType(element);
            var handle = NSObject.NewHandle();
            lock (archived)
            {
                archived[handle] = (this, element);
            }
            NSObject obj;
            var coderConstructor = Constructor(type, typeof(NSCoder));
            var handleConstructor = Constructor(type, typeof(IntPtr));
            try
            {
                if (coderConstructor != null)
                {
                    obj = (NSObject)coderConstructor.Invoke(new object[] { NSCoderFor(handle) });
                }
                else if (handleConstructor != null)
                {
                    obj = (NSObject)handleConstructor.Invoke(new object[] { handle });
                }
                else
                {
                    obj = (NSObject)Activator.CreateInstance(type, true);
                    Apply(obj, element);
                }
            }
            catch (TargetInvocationException e)
            {
                throw new InvalidOperationException($"Creating {type.FullName} from storyboard {storyboard.Name} failed: {e.InnerException?.Message}", e.InnerException);
            }
            finally
            {
                lock (archived)
                {
                    archived.Remove(handle);
                }
            }
            var id = (string)element.Attribute("id");
            if (id != null)
            {
                current[id] = obj;
            }
            created.Add(obj);
            return obj;
        }

        static ConstructorInfo Constructor(Type type, Type parameter) =>
            type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(c => c.GetParameters() is var p && p.Length == 1 && p[0].ParameterType == parameter);

        static NSCoder NSCoderFor(IntPtr handle) => (NSCoder)typeof(NSCoder).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(IntPtr) }).Invoke(new object[] { handle });

        void Apply(NSObject obj, XElement element)
        {
            switch (obj)
            {
                case NSView view:
                    view.LoadArchived(this, element);
                    break;
                case NSWindow window:
                    window.LoadArchived(this, element);
                    break;
                case NSMenu menu:
                    menu.Title = (string)element.Attribute("title") ?? string.Empty;
                    menu.Items = element.Element("items")?.Elements("menuItem").Select(e => (NSMenuItem)Create(e)).ToArray() ?? new NSMenuItem[0];
                    break;
                case NSMenuItem item:
                    item.Title = (string)element.Attribute("title") ?? string.Empty;
                    var submenu = element.Elements("menu").FirstOrDefault(m => (string)m.Attribute("key") == "submenu");
                    item.Submenu = submenu == null ? null : (NSMenu)Create(submenu);
                    break;
                case NSTabViewItem tabItem:
                    tabItem.Identifier = new NSString((string)element.Attribute("identifier") ?? string.Empty);
                    tabItem.Label = (string)element.Attribute("label") ?? string.Empty;
                    break;
            }
        }

        /// <summary>Sets outlets and actions; an action without a target goes along the responder chain.</summary>
        void Connect(XElement scope)
        {
            foreach (var connections in scope.DescendantsAndSelf().Elements("connections"))
            {
                var owner = connections.Parent;
                if (!current.TryGetValue((string)owner.Attribute("id") ?? string.Empty, out var source))
                {
                    continue;
                }
                foreach (var outlet in connections.Elements("outlet"))
                {
                    if (current.TryGetValue((string)outlet.Attribute("destination"), out var destination))
                    {
                        SetOutlet(source, (string)outlet.Attribute("property"), destination);
                    }
                }
                foreach (var action in connections.Elements("action"))
                {
                    current.TryGetValue((string)action.Attribute("target") ?? string.Empty, out var target);
                    var selector = new Selector((string)action.Attribute("selector"));
                    if (source is NSControl control)
                    {
                        control.Action = selector;
                        control.Target = target;
                    }
                    else if (source is NSMenuItem item)
                    {
                        item.Action = selector;
                        item.Target = target;
                    }
                }
            }
        }

        static void SetOutlet(NSObject source, string property, NSObject value)
        {
            if (source is NSApplication app && property == "delegate")
            {
                app.Delegate = (NSApplicationDelegate)value;
                return;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = source.GetType(); type != null; type = type.BaseType)
            {
                var prop = type.GetProperties(flags).FirstOrDefault(p => p.Name == property && p.CanWrite && p.PropertyType.IsInstanceOfType(value));
                if (prop != null)
                {
                    prop.SetValue(source, value);
                    return;
                }
                var field = type.GetField(property, flags);
                if (field != null && field.FieldType.IsInstanceOfType(value))
                {
                    field.SetValue(source, value);
                    return;
                }
            }
            throw new InvalidOperationException($"{source.GetType().FullName} has no outlet {property} for {value.GetType().Name}");
        }

        Type ResolveType(XElement element)
        {
            var customClass = (string)element.Attribute("customClass");
            if (customClass != null)
            {
                var candidates = Registered(customClass);
                var module = (string)element.Attribute("customModule");
                var match = candidates.Count == 1 && module == null ? candidates[0] : candidates.FirstOrDefault(t => t.Namespace == module);
                return match ?? throw new InvalidOperationException($"No single class registered as {customClass} (module {module ?? "none"}): {string.Join(", ", candidates.Select(t => t.FullName))}");
            }
            var name = element.Name.LocalName switch
            {
                "customView" => "NSView",
                "containerView" => "NSView",
                "customObject" => "NSObject",
                "wkWebView" => "WKWebView",
                var other => "NS" + char.ToUpperInvariant(other[0]) + other.Substring(1)
            };
            return Registered(name).FirstOrDefault(t => t.Assembly == typeof(StoryboardLoader).Assembly)
                ?? throw new InvalidOperationException($"Storyboard element {element.Name.LocalName} has no class");
        }

        /// <summary>Classes by their Register name, and the stand-in's own classes by their type name.</summary>
        static List<Type> Registered(string name)
        {
            if (registered == null)
            {
                var map = new Dictionary<string, List<Type>>();
                var stub = typeof(StoryboardLoader).Assembly;
                var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a == stub || a.GetReferencedAssemblies().Any(r => r.Name == stub.GetName().Name)).ToList();
                if (ProgramAssembly != null && !assemblies.Contains(ProgramAssembly))
                {
                    assemblies.Add(ProgramAssembly);
                }
                foreach (var type in assemblies.SelectMany(a => a.GetTypes()).Where(t => typeof(NSObject).IsAssignableFrom(t)))
                {
                    var key = type.GetCustomAttribute<RegisterAttribute>(false)?.Name ?? (type.Assembly == stub ? type.Name : null);
                    if (key != null)
                    {
                        if (!map.TryGetValue(key, out var list))
                        {
                            map[key] = list = new List<Type>();
                        }
                        list.Add(type);
                    }
                }
                registered = map;
            }
            return registered.TryGetValue(name, out var types) ? types : new List<Type>();
        }

        public static CGRect ReadRect(XElement rect) => new CGRect(Number(rect, "x"), Number(rect, "y"), Number(rect, "width"), Number(rect, "height"));

        static double Number(XElement element, string attribute) =>
            double.TryParse((string)element.Attribute(attribute), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;

        public static XElement Cell(XElement element) => element.Elements().FirstOrDefault(e => (string)e.Attribute("key") == "cell");

        public static bool IsYes(XElement element, string attribute) => (string)element?.Attribute(attribute) == "YES";

        public static bool IsNo(XElement element, string attribute) => (string)element?.Attribute(attribute) == "NO";
    }
}
