/*
 * Content view of the sharer window that accepts file URLs dragged onto it and hands them to
 * OnDraggedFiles. When a drag enters, it is accepted as a copy only if every pasteboard item
 * carries a file URL. On drop, the readable URLs are collected and the callback runs when there is
 * at least one URL, which also decides the return value. Each layout pass also runs a glyph-range
 * query on the chat text view against the scroll view frame.
 */
using AppKit;
using Common.Client.Mac.Helpers;
using CoreGraphics;
using Foundation;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using UniformTypeIdentifiers;

namespace RemoteSupport.Mac
{
    [Register("SharerView")]
    public class SharerView : NSView
    {
        /// <summary>
        /// Both the pasteboard file URL type and the UTType file URL identifier are registered,
        /// while the checks below test only the UTType identifier.
        /// </summary>
        private static readonly string[] DragDropUTTypes = [NSPasteboard.NSPasteboardTypeFileUrl.ToString(), UTTypes.FileUrl.Identifier];
        /// <summary>
        /// Receives the dropped URLs; while it is null, drops are refused.
        /// </summary>
        public Action<List<NSUrl>> OnDraggedFiles;

        public SharerView(IntPtr handle) : base(handle)
        {
            initialize();
        }

        [Export("initWithCoder:")]
        public SharerView(NSCoder coder) : base(coder)
        {
            initialize();
        }

        void initialize()
        {
            RegisterForDraggedTypes(DragDropUTTypes);
        }

        /// <summary>
        /// A single item without a file URL turns the whole drag to None, while an empty pasteboard
        /// keeps Copy; for example two files plus a text snippet gives None.
        /// </summary>
        public override NSDragOperation DraggingEntered(NSDraggingInfo sender)
        {
            var operation = NSDragOperation.Copy;

            using (var pasteboard = sender.DraggingPasteboard)
            {
                foreach (var item in pasteboard.PasteboardItems)
                {
                    if (!item.Types.Contains(UTTypes.FileUrl.Identifier))
                    {
                        operation = NSDragOperation.None;
                    }
                    // Each item wrapper is disposed as soon as it has been checked.
                    item.Dispose();
                }
            }

            return operation;
        }

        /// <summary>
        /// Returns true only when at least one file URL was parsed and OnDraggedFiles is set; items
        /// without a file URL are skipped, and any exception is logged and reported as a failed
        /// drop.
        /// </summary>
        public override bool PerformDragOperation(NSDraggingInfo sender)
        {
            try
            {
                var nsURLs = new List<NSUrl>();

                using (var pasteboard = sender.DraggingPasteboard)
                {
                    foreach (var item in pasteboard.PasteboardItems)
                    {
                        if (item.Types.Contains(UTTypes.FileUrl.Identifier))
                        {
                            var fileURL = item.GetStringForType(UTTypes.FileUrl.Identifier);
                            // A string NSUrl cannot parse yields null and is skipped without
                            // error.
                            var nsUrl = NSUrl.FromString(fileURL);
                            if (nsUrl != null)
                            {
                                nsURLs.Add(nsUrl);
                            }
                        }
                        item.Dispose();
                    }
                }

                if (nsURLs.Count > 0 && OnDraggedFiles != null)
                {
                    OnDraggedFiles(nsURLs);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CustomView : Error while processing dragged files");
                return false;
            }
        }

        public override void Layout()
        {
            base.Layout();

            // Runs after every base layout pass, so the frames it reads are already updated.
            WrapTextContent();
        }

        public void WrapTextContent()
        {
            var textContainer = ChatContent.TextContainer;
            var glyphRange = ChatContent.LayoutManager.GlyphRangeForBoundingRect(ChatScrollView.Frame, textContainer);
        }

        /// <summary>
        /// Connected from the storyboard; Layout reads this outlet and ChatScrollView, so both must
        /// be connected before the first layout pass.
        /// </summary>
        [Outlet]
        private NSTextView ChatContent { get; set; }

        [Outlet]
        private NSScrollView ChatScrollView { get; set; }

        void cleanup()
        {
            // Disposes both outlets and clears them; the null checks make a second call do
            // nothing.
            if (ChatScrollView != null)
            {
                ChatScrollView.Dispose();
                ChatScrollView = null!;
            }
            if (ChatContent != null)
            {
                ChatContent.Dispose();
                ChatContent = null!;
            }
        }
    }
}
