// Stand-in for Apple's AppKit framework (Xamarin.Mac): the console that takes the place of the screen, keyboard and mouse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Foundation;

namespace AppKit
{
    /// <summary>
    /// Prints each shown window with its controls and runs typed commands:
    /// click NAME, set NAME TEXT, tab IDENTIFIER, wait SECONDS, windows, menu, quit.
    /// </summary>
    public static class StandIn
    {
        public static TextWriter Output { get; set; } = Console.Out;

        /// <summary>Whether the main loop reads commands from standard input; tests send theirs with Type.</summary>
        public static bool ReadConsole { get; set; } = true;

        public static void Type(string line) => MainLoop.Type(line);

        public static void EndInput() => MainLoop.EndInput();

        /// <summary>Runs one command on the main thread; a name that fits no control is reported.</summary>
        public static void Execute(string line)
        {
            MainLoop.Invoke(() =>
            {
                try
                {
                    Run(line.Trim());
                }
                catch (ArgumentException e)
                {
                    Output.WriteLine($"[error] {e.Message}");
                }
            });
        }

        static void Run(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return;
            }
            switch (parts[0])
            {
                case "windows":
                    foreach (var window in NSWindow.Visible.ToArray())
                    {
                        Print(window);
                    }
                    return;
                case "menu":
                    PrintMenu(NSApplication.SharedApplication.MainMenu, "  ");
                    return;
                case "quit":
                    NSApplication.SharedApplication.Terminate(null);
                    return;
                case "click" when parts.Length > 1:
                    Click(Find(line.Substring(6).Trim()));
                    break;
                case "set" when parts.Length > 1:
                    var text = parts.Length > 2 ? parts[2] : string.Empty;
                    if (Find(parts[1]) is NSComboBox combo && combo.Values.Contains(text))
                    {
                        combo.Choose(text);
                        break;
                    }
                    var field = Find(parts[1]) as NSControl ?? throw new ArgumentException($"no field {parts[1]}");
                    field.StringValue = text;
                    field.KeyUp(new NSEvent());
                    // Typing tells the field's observers; a picked colour, number or file sends the action.
                    if (field is NSTextField)
                    {
                        NSNotificationCenter.DefaultCenter.PostNotificationName(NSControl.TextDidChangeNotification, field);
                    }
                    else
                    {
                        field.Activate();
                    }
                    return;
                case "wait" when parts.Length > 1 && double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds):
                    MainLoop.Wait(TimeSpan.FromSeconds(seconds));
                    break;
                case "tab" when parts.Length > 1:
                    SelectTab(parts[1]);
                    break;
                default:
                    Output.WriteLine("commands: click NAME | set NAME TEXT | tab IDENTIFIER | wait SECONDS | windows | menu | quit");
                    return;
            }
            var front = NSApplication.SharedApplication.KeyWindow;
            if (front != null && !MainLoop.Stopping)
            {
                Print(front);
            }
        }

        static void PrintMenu(NSMenu menu, string indent)
        {
            foreach (var item in menu?.Items ?? new NSMenuItem[0])
            {
                Output.WriteLine(indent + item.Title);
                PrintMenu(item.Submenu, indent + "  ");
            }
        }

        public static void Click(NSObject control)
        {
            switch (control)
            {
                case NSButton button:
                    button.PerformClick(null);
                    break;
                case NSControl other:
                    other.Activate();
                    break;
                default:
                    throw new ArgumentException($"{control} can't be clicked");
            }
        }

        static void SelectTab(string identifier)
        {
            foreach (var window in NSWindow.Visible.AsEnumerable().Reverse())
            {
                foreach (var tabView in Views(window).OfType<NSTabView>())
                {
                    var item = tabView.Items.FirstOrDefault(i => i.Identifier?.ToString() == identifier || i.Label == identifier);
                    if (item != null)
                    {
                        tabView.Select(item);
                        return;
                    }
                }
            }
            throw new ArgumentException($"no tab {identifier}");
        }

        /// <summary>The control of that name in the shown windows, the front one first.</summary>
        public static NSObject Find(string name)
        {
            foreach (var window in NSWindow.Visible.AsEnumerable().Reverse())
            {
                var names = Names(window);
                foreach (var view in Views(window))
                {
                    if (NameOf(view, names) == name)
                    {
                        return view;
                    }
                }
            }
            throw new ArgumentException($"no control named {name}");
        }

        internal static void Print(NSWindow window) => Output.Write(Describe(window));

        public static string Describe(NSWindow window)
        {
            var names = Names(window);
            var text = new StringBuilder();
            text.AppendLine($"== window \"{window.Title}\" ({window.GetType().Name})");
            foreach (var view in Views(window))
            {
                if (view is NSControl || view is NSTabView || view is NSProgressIndicator || view is NSTextView || view.GetType().Namespace == "WebKit")
                {
                    var name = NameOf(view, names);
                    if (name == null && view.Superview == window.TitleBarView)
                    {
                        continue;
                    }
                    text.AppendLine($"  {name ?? "-",-28} {Kind(view),-8} {Content(view)}{State(view)}");
                }
            }
            return text.ToString();
        }

        /// <summary>Title-bar views, then the content view and its views depth first.</summary>
        static IEnumerable<NSView> Views(NSWindow window)
        {
            foreach (var view in Walk(window.TitleBarView))
            {
                yield return view;
            }
            if (window.ContentView != null)
            {
                yield return window.ContentView;
                foreach (var view in Walk(window.ContentView))
                {
                    yield return view;
                }
            }
        }

        static IEnumerable<NSView> Walk(NSView root)
        {
            foreach (var child in root.Subviews)
            {
                yield return child;
                foreach (var view in Walk(child))
                {
                    yield return view;
                }
            }
        }

        /// <summary>Names views and tab items by the outlets and fields of the window's controllers.</summary>
        static Dictionary<NSObject, string> Names(NSWindow window)
        {
            var names = new Dictionary<NSObject, string>(ReferenceEqualityComparer.Instance);
            var ownerNames = new Dictionary<NSObject, string>(ReferenceEqualityComparer.Instance);
            var owners = new List<NSObject> { window.WindowController, window };
            void AddControllers(NSViewController controller)
            {
                owners.Add(controller);
                foreach (var child in controller.ChildViewControllers)
                {
                    AddControllers(child);
                }
            }
            if (window.ContentViewController != null)
            {
                AddControllers(window.ContentViewController);
            }
            foreach (var owner in owners.Where(o => o != null))
            {
                for (var type = owner.GetType(); type != null && type.Assembly != typeof(StandIn).Assembly; type = type.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    foreach (var property in type.GetProperties(flags).Where(p => p.GetCustomAttribute<OutletAttribute>() != null && p.GetIndexParameters().Length == 0))
                    {
                        if (property.GetValue(owner) is NSObject value && !names.ContainsKey(value))
                        {
                            names[value] = property.Name;
                            ownerNames[value] = type.Name;
                        }
                    }
                    foreach (var field in type.GetFields(flags).Where(f => !f.Name.Contains('<')))
                    {
                        if (field.GetValue(owner) is NSObject value && !names.ContainsKey(value))
                        {
                            names[value] = field.Name;
                            ownerNames[value] = type.Name;
                        }
                    }
                }
            }
            // Shown controls of the same name after the first are told apart by their controller's class.
            foreach (var sameName in Views(window).Where(names.ContainsKey).GroupBy(v => names[v]).Where(g => g.Count() > 1).ToList())
            {
                foreach (var view in sameName.Skip(1))
                {
                    names[view] = $"{ownerNames[view]}.{names[view]}";
                }
            }
            return names;
        }

        static string NameOf(NSView view, Dictionary<NSObject, string> names) =>
            names.TryGetValue(view, out var name) ? name : view.Identifier;

        static string Kind(NSView view) => view switch
        {
            NSSecureTextField _ => "secure",
            NSComboBox _ => "combo",
            NSTextField field => field.Editable ? "field" : "label",
            NSButton _ => "button",
            NSImageView _ => "image",
            NSTabView _ => "tabs",
            NSProgressIndicator _ => "progress",
            NSTextView _ => "text",
            _ => view.GetType().Name
        };

        static string Content(NSView view) => view switch
        {
            NSSecureTextField field => $"\"{new string('*', field.StringValue.Length)}\"",
            NSComboBox combo => $"\"{combo.StringValue}\" [{string.Join(", ", combo.Values)}]",
            NSButton button => $"\"{button.Title}\"" + (button.Image != null ? $" [{button.Image}]" : string.Empty) + (button.ContentTintColor != null ? $" tint {button.ContentTintColor}" : string.Empty),
            NSImageView image => image.Image?.ToString() ?? "no image",
            NSTextField field => $"\"{field.StringValue}\"",
            NSTextView text => $"\"{text.Value}\"",
            NSTabView tabs => string.Join(" ", tabs.Items.Select(i => ReferenceEquals(i, tabs.Selected) ? $"[{i.Identifier}: {i.Label}]" : $"{i.Identifier}: {i.Label}")),
            NSProgressIndicator progress => progress.Indeterminate ? (progress.Animating ? "running" : "stopped") : $"{progress.DoubleValue}",
            _ => view.ToString()
        };

        static string State(NSView view)
        {
            var state = new StringBuilder();
            if (view is NSButton button && button.State == NSCellStateValue.On)
            {
                state.Append(" on");
            }
            if (view is NSControl control && !control.Enabled)
            {
                state.Append(" disabled");
            }
            for (var v = view; v != null; v = v.Superview)
            {
                if (v.Hidden)
                {
                    state.Append(" hidden");
                    break;
                }
            }
            return state.ToString();
        }
    }
}
