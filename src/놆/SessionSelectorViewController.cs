/*
 * Shows sessions in a table. Rows are held as string arrays with one entry per column. The data
 * source reports the row count, and the delegate fills each cell from the matching array entry,
 * reusing text field cells by identifier. The chosen session is exposed through SelectedSession
 * and the SessionSelected callback.
 */
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;
using global::녳;
using 놆.a;
using System;

namespace 놆
{
    [Register("SessionSelectorViewController")]
    public class SessionSelectorViewController : NSViewController
    {
        public global::녳.뇡 SelectedSession;

        public string SessionName;

        public Action<global::녳.뇡> SessionSelected;

        public 놞.놆 WindowEventHandler;

        /// <summary>
        /// Each inner array is one row with one string per column; arrays may differ in length.
        /// </summary>
        private List<string[]> rows = new List<string[]>();

        public class SessionDataSource : NSTableViewDataSource
        {
            /// <summary>
            /// Keeps the list it was given rather than a copy, so rows added to that list appear
            /// once the table reloads.
            /// </summary>
            private List<string[]> rows;

            public SessionDataSource(List<string[]> rows)
            {
                this.rows = rows;
            }

            public override nint GetRowCount(NSTableView tableView)
            {
                return rows.Count;
            }
        }

        public class SessionTableDelegate : NSTableViewDelegate
        {
            private const string CellIdentifier = "Cell";

            private List<string[]> rows;

            public SessionTableDelegate(List<string[]> rows)
            {
                this.rows = rows;
            }

            public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
            {
                // FindColumn gives the column's position in the table, which selects the entry
                // within a row; it is -1 when no column has that identifier.
                int column = (int)tableView.FindColumn(new Foundation.NSString(tableColumn.Identifier));
                // MakeView returns a recycled view with this identifier or null; in the null case
                // a label-style text field is built with the same identifier so later calls can
                // reuse it.
                var cell = tableView.MakeView(bn.뇍놺(), tableColumn) as NSTextField;
                if (cell == null)
                {
                    cell = new NSTextField {
                        Identifier = bn.뇍놺(),
                        Bordered = false,
                        Editable = false,
                        BackgroundColor = NSColor.Clear
                    };
                }

                // Out-of-range positions give an empty cell instead of throwing: for rows
                // [["A","B"],["C"]], row 1 column 1 fails the length check because 1 is not less
                // than 1.
                if (row < rows.Count && column >= 0 && column < rows[(int)row].Length)
                {
                    cell.StringValue = rows[(int)row][column];
                }
                else
                {
                    // Clearing matters because a recycled cell still holds the text of the row it
                    // last showed.
                    cell.StringValue = string.Empty;
                }

                return cell;
            }
        }

        public NSView View
        {
            get { return base.View; }
        }

        public SessionSelectorViewController (IntPtr handle) : base (handle)
		{
			this.Initialize();
		}

		[Export ("initWithCoder:")]
		public SessionSelectorViewController (NSCoder coder) : base (coder)
		{
			this.Initialize();
		}

		public SessionSelectorViewController () : base(bn.뇋놬(), NSBundle.MainBundle)
		{
			this.Initialize();
		}

		private void Initialize()
		{}

        [Outlet]
        private NSButton ConnectButton { get; set; }

        [Outlet]
        private NSTableView TableView { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (ConnectButton != null)
            {
                ConnectButton.Dispose();
                ConnectButton = null;
            }

            if (TableView != null)
            {
                TableView.Dispose();
                TableView = null;
            }
        }
    }
}
