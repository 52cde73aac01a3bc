// Stand-in for Apple's AppKit framework (Xamarin.Mac): controls keep their values and send their actions.
using System;
using System.Linq;
using System.Xml.Linq;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSControl : NSView
    {
        string stringValue = string.Empty;
        NSAttributedString attributedStringValue;

        public NSControl() { }
        public NSControl(IntPtr handle) : base(handle) { }
        public NSControl(NSCoder coder) : base(coder) { }

        public virtual string StringValue
        {
            get => stringValue;
            set { stringValue = value ?? string.Empty; attributedStringValue = null; }
        }

        public virtual NSAttributedString AttributedStringValue
        {
            get => attributedStringValue ?? new NSAttributedString(StringValue);
            set { stringValue = value?.Value ?? string.Empty; attributedStringValue = value; }
        }

        public static readonly NSString TextDidChangeNotification = new NSString("NSControlTextDidChangeNotification");

        public double DoubleValue { get => double.TryParse(StringValue, out var v) ? v : 0; set => StringValue = value.ToString(); }
        public int IntValue { get => (int)DoubleValue; set => StringValue = value.ToString(); }
        public virtual bool Enabled { get; set; } = true;
        public NSTextAlignment Alignment { get; set; }
        public NSFont Font { get; set; } = NSFont.SystemFontOfSize(13);
        public Selector Action { get; set; }
        public NSObject Target { get; set; }

        /// <summary>The field editor while the control is being edited; the console types without one.</summary>
        public NSText CurrentEditor => null;

        /// <summary>Sends the control's action to its target, or along the responder chain when it has none.</summary>
        public bool SendAction(Selector theAction, NSObject theTarget) =>
            theAction != null && NSApplication.SharedApplication.SendAction(theAction, theTarget, this);

        public event EventHandler Activated;

        internal void Activate()
        {
            Activated?.Invoke(this, EventArgs.Empty);
            SendAction(Action, Target);
        }

        internal override void LoadArchived(StoryboardLoader loader, XElement element)
        {
            base.LoadArchived(loader, element);
            var cell = StoryboardLoader.Cell(element);
            var title = (string)cell?.Attribute("title") ?? (string)element.Attribute("title");
            if (title != null)
            {
                stringValue = title;
            }
            Enabled = !StoryboardLoader.IsNo(cell ?? element, "enabled");
            if (cell?.Attribute("alignment") is XAttribute alignment && Enum.TryParse<NSTextAlignment>(alignment.Value, true, out var a))
            {
                Alignment = a;
            }
        }
    }

    public class NSText : NSView
    {
        public NSText() { }
        public NSText(IntPtr handle) : base(handle) { }

        public NSRange SelectedRange { get; set; }
    }

    public class NSButtonCell : NSObject
    {
        public NSImage AlternateImage { get; set; }
        public bool ImageDimsWhenDisabled { get; set; } = true;
    }

    public class NSButton : NSControl
    {
        NSCellStateValue state;
        NSImage image;
        bool togglesState;

        public NSButton() { }
        public NSButton(IntPtr handle) : base(handle) { }
        public NSButton(NSCoder coder) : base(coder) { }

        public NSButtonCell Cell { get; } = new NSButtonCell();
        public virtual string Title { get => StringValue; set => StringValue = value; }
        public NSAttributedString AttributedTitle { get => AttributedStringValue; set => AttributedStringValue = value; }
        public virtual NSImage Image { get => image; set => image = value; }
        public NSImage AlternateImage { get => Cell.AlternateImage; set => Cell.AlternateImage = value; }
        public bool Bordered { get; set; } = true;
        public NSColor ContentTintColor { get; set; }
        public NSImageScale ImageScaling { get; set; }
        public NSCellImagePosition ImagePosition { get; set; }
        public bool ImageHugsTitle { get; set; }
        public string KeyEquivalent { get; set; } = string.Empty;
        public virtual NSCellStateValue State { get => state; set => state = value; }

        public void Highlight(bool flag) { }

        /// <summary>Flips a check box or radio button, then sends the action.</summary>
        public void PerformClick(NSObject sender)
        {
            if (!Enabled)
            {
                return;
            }
            if (togglesState)
            {
                State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
            }
            Activate();
        }

        internal override void LoadArchived(StoryboardLoader loader, XElement element)
        {
            base.LoadArchived(loader, element);
            var cell = StoryboardLoader.Cell(element);
            image = NSImage.ImageNamed((string)cell?.Attribute("image") ?? (string)element.Attribute("image"));
            state = (string)(cell ?? element).Attribute("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
            var type = (string)(cell ?? element).Attribute("type");
            togglesState = type == "check" || type == "radio" || (string)cell?.Element("behavior")?.Attribute("changeContents") == "YES";
            Bordered = !StoryboardLoader.IsNo(cell ?? element, "bordered");
        }
    }

    public class NSTextField : NSControl
    {
        public NSTextField() { }
        public NSTextField(IntPtr handle) : base(handle) { }
        public NSTextField(NSCoder coder) : base(coder) { }
        public NSTextField(CoreGraphics.CGRect frameRect) { Frame = frameRect; }

        public NSColor TextColor { get; set; } = NSColor.Black;
        public NSColor BackgroundColor { get; set; }
        public bool Editable { get; set; }
        public bool Bordered { get; set; }
        public bool UsesSingleLineMode { get; set; }

        internal override void LoadArchived(StoryboardLoader loader, XElement element)
        {
            base.LoadArchived(loader, element);
            var cell = StoryboardLoader.Cell(element);
            Editable = StoryboardLoader.IsYes(cell ?? element, "editable");
        }
    }

    /// <summary>The stand-in draws no cells: a text field cell is kept as the text field that shows it.</summary>
    public class NSTextFieldCell : NSTextField
    {
        public NSTextFieldCell() { }
        public NSTextFieldCell(IntPtr handle) : base(handle) { }
    }

    public class NSComboBoxDataSource : NSObject
    {
        public virtual nint ItemCount(NSComboBox comboBox) => 0;
        public virtual NSObject ObjectValueForItem(NSComboBox comboBox, nint index) => null;
    }

    /// <summary>A combo box whose list comes from its data source; choosing an item posts SelectionDidChangeNotification.</summary>
    public class NSComboBox : NSTextField
    {
        public static readonly NSString SelectionDidChangeNotification = new NSString("NSComboBoxSelectionDidChangeNotification");

        public NSComboBox() { }
        public NSComboBox(IntPtr handle) : base(handle) { }

        public NSComboBoxDataSource DataSource { get; set; }
        public nint SelectedIndex { get; private set; } = -1;

        internal string[] Values => Enumerable.Range(0, (int)(DataSource?.ItemCount(this) ?? 0)).Select(i => DataSource.ObjectValueForItem(this, i)?.ToString()).ToArray();

        public void SelectItem(nint index)
        {
            SelectedIndex = index;
            StringValue = index >= 0 && index < Values.Length ? Values[index] : string.Empty;
            NSNotificationCenter.DefaultCenter.PostNotificationName(SelectionDidChangeNotification, this);
        }

        /// <summary>Chooses the item shown with that text, as a click in the list does.</summary>
        internal void Choose(string text)
        {
            var index = Array.IndexOf(Values, text);
            SelectItem(index >= 0 ? index : throw new ArgumentException($"no item {text}"));
        }
    }

    public class NSSecureTextField : NSTextField
    {
        public NSSecureTextField() { }
        public NSSecureTextField(IntPtr handle) : base(handle) { }
    }

    public class NSImageView : NSControl
    {
        public NSImageView() { }
        public NSImageView(IntPtr handle) : base(handle) { }
        public NSImageView(NSCoder coder) : base(coder) { }

        public NSImage Image { get; set; }

        internal override void LoadArchived(StoryboardLoader loader, XElement element)
        {
            base.LoadArchived(loader, element);
            var cell = StoryboardLoader.Cell(element);
            Image = NSImage.ImageNamed((string)cell?.Attribute("image") ?? (string)element.Attribute("image"));
        }
    }

    /// <summary>The colour picker; its text is the colour as #rrggbb.</summary>
    public class NSColorWell : NSControl
    {
        public NSColorWell() { }
        public NSColorWell(IntPtr handle) : base(handle) { }

        public NSColor Color { get; set; } = NSColor.Black;

        public override string StringValue
        {
            get => $"#{(int)(Color.RedComponent * 255):x2}{(int)(Color.GreenComponent * 255):x2}{(int)(Color.BlueComponent * 255):x2}";
            set
            {
                var hex = (value ?? string.Empty).TrimStart('#');
                if (hex.Length == 6 && int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out var rgb))
                {
                    Color = NSColor.FromRgba(rgb >> 16 & 255, rgb >> 8 & 255, rgb & 255, 255);
                }
            }
        }

        public override string ToString() => Color.ToString();
    }

    public class NSStepper : NSControl
    {
        public NSStepper() { }
        public NSStepper(IntPtr handle) : base(handle) { }

        public override string ToString() => StringValue;
    }

    /// <summary>The file path picker; its text is the chosen file's path.</summary>
    public class NSPathControl : NSControl
    {
        public NSPathControl() { }
        public NSPathControl(IntPtr handle) : base(handle) { }

        public NSUrl Url { get; set; }
        public NSString[] AllowedTypes { get; set; }
        public string PlaceholderString { get; set; }

        public override string StringValue
        {
            get => Url?.Path ?? string.Empty;
            set => Url = string.IsNullOrEmpty(value) ? null : new NSUrl(new Uri(System.IO.Path.GetFullPath(value)).AbsoluteUri);
        }

        public override string ToString() => Url?.ToString() ?? PlaceholderString ?? string.Empty;
    }

    public class NSProgressIndicator : NSView
    {
        public NSProgressIndicator() { }
        public NSProgressIndicator(IntPtr handle) : base(handle) { }

        public bool UsesThreadedAnimation { get; set; }
        public bool Indeterminate { get; set; } = true;
        public double DoubleValue { get; set; }
        public bool Animating { get; private set; }

        public void StartAnimation(NSObject sender) => Animating = true;

        internal override void LoadArchived(StoryboardLoader loader, XElement element)
        {
            base.LoadArchived(loader, element);
            Indeterminate = !StoryboardLoader.IsNo(element, "indeterminate");
        }
    }
}
