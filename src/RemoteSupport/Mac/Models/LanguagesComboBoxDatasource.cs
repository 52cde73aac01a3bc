using System.Collections.Generic;
using System.Linq;
using AppKit;
using Common.Client;
using Foundation;

namespace RemoteSupport.Mac.Models
{
    /// <summary>
    /// Lists the available languages by name in a combo box, in the order of the dictionary it
    /// is given, and maps a chosen index back to its language.
    /// </summary>
    public class LanguagesComboBoxDatasource : NSComboBoxDataSource
    {
        private readonly List<Lang> _langs;

        public LanguagesComboBoxDatasource(Dictionary<string, Lang> availableLangs)
        {
            _langs = availableLangs.Values.ToList();
        }

        public override nint ItemCount(NSComboBox comboBox)
        {
            return _langs.Count;
        }

        public override NSObject ObjectValueForItem(NSComboBox comboBox, nint index)
        {
            return new NSString(_langs[(int)index].Name);
        }

        public Lang LangValueForItem(NSComboBox comboBox, nint index)
        {
            return _langs[(int)index];
        }
    }
}
