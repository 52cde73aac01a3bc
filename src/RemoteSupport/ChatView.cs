/*
 * Chat panel that accepts files dropped onto it and passes their URLs to
 * FileDragOperationCallback. On each layout pass it also sizes its text view to the scroll view's
 * content area. Both constructors run Setup, so the drag types are registered whether the view is
 * created from an archive or from a native handle. DraggingEntered only chooses the drag operation
 * from the item types, while PerformDragOperation reads the pasteboard a second time to collect
 * the URLs. The outlet properties are connected from the nib, and DisposeComponent disposes each
 * one and clears it.
 */
using AppKit;
using Common.Client.Models;
using CoreGraphics;
using Foundation;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using UniformTypeIdentifiers;

namespace RemoteSupport
{
    [Register("ChatView")]
    public class ChatView : NSView
    {
        /// <summary>
        /// Assigned by the owner; while it is null, PerformDragOperation returns false for every
        /// drop.
        /// </summary>
        public Action<List<NSUrl>> FileDragOperationCallback;

        /// <summary>
        /// Registers both the pasteboard file-URL type and the UTType identifier, though the
        /// handlers below test items only for the UTType identifier.
        /// </summary>
        static readonly string[] RegisteredDraggedTypesList = new string[] {
            NSPasteboard.NSPasteboardTypeFileUrl.ToString(),
            UTTypes.FileUrl.Identifier
        };

        public ChatView(IntPtr ptr)
            : base(ptr)
        {
            Setup();
        }

        [Export("initWithCoder:")]
        public ChatView(NSCoder nsCoder)
            : base(nsCoder)
        {
            Setup();
        }

        private void Setup()
        {
            RegisterForDraggedTypes(RegisteredDraggedTypesList);
        }

        /// <summary>
        /// Starts at Copy and drops to None if any item lacks a file URL, so a drag mixing files
        /// with other content is refused as a whole. An empty item list stays Copy.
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
                    // Each item wrapper is disposed right after it is inspected, whether or not it
                    // matched.
                    item.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when at least one URL was collected and a callback is set. Any
        /// exception while reading the pasteboard or inside the callback is logged and reported as
        /// a failed drop.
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
                            // The pasteboard holds the file URL as a string, and FromString
                            // returns null for text it cannot parse, so such items are skipped
                            // rather than failing the drop.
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
            // Without a superview no resize is done, so a layout pass on a detached view leaves
            // the outlets untouched.
            if (Superview == null) { return; }

            Log.Debug(a.bn.놙());
            ReSizeInternal(false);
        }

        public void ReSizeInternal(bool focusLatest = false)
        {
            // Example: a 300 by 200 content size gives the text view a 300 by 200 frame and its
            // container a 300 by 1000000 size. Lines then wrap at 300 points and text can grow far
            // downward, and WidthTracksTextView keeps later width changes in step.
            var siz = ChatScrollView.ContentSize;
            ChatContent.Frame = new CGRect(0, 0, siz.Width, siz.Height);
            ChatContent.TextContainer.ContainerSize = new CGSize(siz.Width, 1000000);
            ChatContent.TextContainer.WidthTracksTextView = true;
        }

        [Outlet]
        private NSClipView ChatClipView { get; set; }

        [Outlet]
        private NSTextView ChatContent { get; set; }

        [Outlet]
        private NSTextField ChatMessageBar { get; set; }

        [Outlet]
        private NSScrollView ChatScrollView { get; set; }

        /// <summary>
        /// Disposes each connected outlet and sets it to null, skipping any that is already null,
        /// so a second call does nothing.
        /// </summary>
        private void DisposeComponent()
        {
            if (ChatClipView != null)
            {
                ChatClipView.Dispose();
                ChatClipView = null;
            }
            if (ChatContent != null)
            {
                ChatContent.Dispose();
                ChatContent = null;
            }
            if (ChatMessageBar != null)
            {
                ChatMessageBar.Dispose();
                ChatMessageBar = null;
            }
            if (ChatScrollView != null)
            {
                ChatScrollView.Dispose();
                ChatScrollView = null;
            }
        }
    }
}
