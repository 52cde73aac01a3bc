using System.Collections.Generic;
using AppKit;
using Foundation;

namespace RemoteSupport.Mac.Models
{
    /// <summary>
    /// Lists texts in a combo box, in the order of the list it is given.
    /// </summary>
    public class ComboBoxDatasource : NSComboBoxDataSource
    {
        private readonly List<string> _items;

        public ComboBoxDatasource(List<string> items)
        {
            _items = items;
        }

        public override nint ItemCount(NSComboBox comboBox)
        {
            return _items.Count;
        }

        public override NSObject ObjectValueForItem(NSComboBox comboBox, nint index)
        {
            return new NSString(_items[(int)index]);
        }
    }
}
