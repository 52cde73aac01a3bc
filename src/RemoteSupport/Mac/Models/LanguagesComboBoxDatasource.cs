using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using Common.Client;
using Foundation;

namespace RemoteSupport.Mac.Models
{
    /// <summary>
    /// Lists the available languages by name in a combo box, in the order of their codes, and
    /// gives back the language of a chosen item.
    /// </summary>
    public class LanguagesComboBoxDatasource : NSComboBoxDataSource
    {
        private readonly List<Lang> _langs;

        public LanguagesComboBoxDatasource(Dictionary<string, Lang> availableLangs)
        {
            _langs = availableLangs.Values.ToList();
        }

        public override nint ItemCount(NSComboBox comboBox) => _langs.Count;

        public override NSObject ObjectValueForItem(NSComboBox comboBox, nint index) => new NSString(_langs[(int)index].Name);

        /// <summary>The language of the item at index; null when there is none.</summary>
        public Lang LangValueForItem(NSComboBox comboBox, nint index) =>
            index >= 0 && index < _langs.Count ? _langs[(int)index] : null;
    }
}
