/*
 * Sharing panel that accepts files dropped onto it and passes their URLs to
 * FileDragOperationCallback. Both constructors run Setup, so the drag types are registered however
 * the view is created. DraggingEntered only sets the drag operation, while PerformDragOperation
 * rereads the pasteboard to gather URLs. Each layout pass asks the text view's layout manager for
 * the glyphs inside the scroll view's frame.
 */
using AppKit;
using Foundation;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using UniformTypeIdentifiers;

namespace RemoteSupport
{
    [Register("SharerView")]
    public class SharerView : NSView
    {
        /// <summary>
        /// While null, every drop is declined.
        /// </summary>
        public Action<List<NSUrl>> FileDragOperationCallback;

        static readonly string[] RegisteredDraggedTypesList = new string[] {
            NSPasteboard.NSPasteboardTypeFileUrl.ToString(),
            UTTypes.FileUrl.Identifier
        };

        public SharerView(IntPtr ptr)
            : base(ptr)
        {
            Setup();
        }

        [Export("initWithCoder:")]
        public SharerView(NSCoder nsCoder)
            : base(nsCoder)
        {
            Setup();
        }

        private void Setup()
        {
            RegisterForDraggedTypes(RegisteredDraggedTypesList);
        }

        /// <summary>
        /// One item lacking a file URL makes the whole drag None; no items leaves Copy.
        /// </summary>
        public override NSDragOperation DraggingEntered(NSDraggingInfo sender)
        {
            var result = NSDragOperation.Copy;

            using (var pboard = sender.DraggingPasteboard)
            {
                foreach (var item in pboard.PasteboardItems)
                {
                    if (item.Types.Contains(UTTypes.FileUrl.Identifier) == false)
                    {
                        result = NSDragOperation.None;
                    }
                    item.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// True only when a URL was parsed and a callback exists; any exception is logged and
        /// returns false.
        /// </summary>
        public override bool PerformDragOperation(NSDraggingInfo sender)
        {
            try
            {
                List<NSUrl> urls = new List<NSUrl>();

                using (var pboard = sender.DraggingPasteboard)
                {
                    foreach (var item in pboard.PasteboardItems)
                    {
                        if (item.Types.Contains(UTTypes.FileUrl.Identifier))
                        {
                            string filename = item.GetStringForType(UTTypes.FileUrl.Identifier);
                            // Items whose string FromString cannot parse come back null and are
                            // skipped.
                            NSUrl url = NSUrl.FromString(filename);
                            if (url != null)
                            {
                                urls.Add(url);
                            }
                        }
                        item.Dispose();
                    }
                }

                if (urls.Count > 0 && FileDragOperationCallback != null)
                {
                    FileDragOperationCallback(urls);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Error(a.bn.뇚(), ex);
                return false;
            }
        }

        public override void Layout()
        {
            base.Layout();
            ReSizeInternal();
        }

        /// <summary>
        /// GlyphRangeForBoundingRect generates and lays out glyphs as needed for text inside the
        /// given rectangle, here the scroll view's frame. The returned range is held only in a
        /// local.
        /// </summary>
        public void ReSizeInternal()
        {
            var container = ChatContent.TextContainer;
            var pos = ChatContent.LayoutManager.GlyphRangeForBoundingRect(ChatScrollView.Frame, container);
        }

        [Outlet]
        private NSTextView ChatContent { get; set; }

        [Outlet]
        private NSScrollView ChatScrollView { get; set; }

        /// <summary>
        /// Disposes and nulls each outlet that is set; calling it again does nothing.
        /// </summary>
        private void DisposeComponent()
        {
            if (ChatScrollView != null)
            {
                ChatScrollView.Dispose();
                ChatScrollView = null;
            }
            if (ChatContent != null)
            {
                ChatContent.Dispose();
                ChatContent = null;
            }
        }
    }
}
