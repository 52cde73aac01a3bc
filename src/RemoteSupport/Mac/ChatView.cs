/*
 * Chat panel view that accepts dragged file URLs and sizes its designer-connected text view. Both
 * constructors register the view for the file-URL pasteboard types. DraggingEntered offers a copy
 * only when every pasteboard item carries a file URL, and PerformDragOperation turns those items
 * into NSUrl objects and hands the list to OnDraggedFiles. Layout resizes the text view to the
 * scroll view's content size each time the view is laid out inside a superview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using Serilog;
using UniformTypeIdentifiers;

namespace RemoteSupport.Mac
{
    [Register ("ChatView")]
    public class ChatView : NSView
    {
        #region Access
        /// <summary>
        /// Both the pasteboard type name and the uniform type identifier for file URLs are
        /// registered, so drags that advertise either one are offered to this view.
        /// </summary>
        private static readonly string[] draggedTypes = new string[] { NSPasteboard.NSPasteboardTypeFileUrl.ToString(), UTTypes.FileUrl.Identifier};
        #endregion
        
        #region Events Handlers
        /// <summary>
        /// Receives the collected file URLs; when unset, PerformDragOperation declines the drop.
        /// </summary>
        public Action<List<NSUrl>> OnDraggedFiles;
        #endregion
        
        #region Outlets
        [Outlet]
        private NSClipView ChatClipView { get; set; }

        [Outlet]
        private NSTextView ChatContent { get; set; }

        [Outlet]
        private NSTextField ChatMessageBar { get; set; }

        [Outlet]
        private NSScrollView ChatScrollView { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and then clears it, so a second call skips outlets
        /// already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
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
        #endregion
        
        #region Initializers
        // Called when created from unmanaged code
        public ChatView(IntPtr handle) : base (handle)
        {
            Initialize ();
        }

        // Called when created directly from a XIB file
        [Export ("initWithCoder:")]
        public ChatView(NSCoder coder) : base (coder)
        {
            Initialize ();
        }

        // Shared initialization code
        private void Initialize()
        {
            RegisterForDraggedTypes(draggedTypes);
        }
        #endregion
        
        #region Dragging Support
        public override NSDragOperation DraggingEntered(NSDraggingInfo sender)
        {
            // Starts as Copy and drops to None once any item lacks a file URL, so a drag that
            // mixes files with other data is refused as a whole; an empty item list keeps Copy.
            var operation = NSDragOperation.Copy;

            using (var pasteboard = sender.DraggingPasteboard)
            {
                foreach (var item in pasteboard.PasteboardItems)
                {
                    if(!item.Types.Contains(UTTypes.FileUrl.Identifier))
                        operation = NSDragOperation.None;

                    item.Dispose();
                }
            }
            
            return operation;
        }
        
        public override bool PerformDragOperation(NSDraggingInfo sender)
        {
            try
            {
                var urls = new List<NSUrl>();
                using (var pasteboard = sender.DraggingPasteboard)
                {
                    foreach (var item in pasteboard.PasteboardItems)
                    {
                        // Items without a file URL are skipped, but each item is still disposed
                        // after it has been inspected.
                        if(item.Types.Contains(UTTypes.FileUrl.Identifier))
                        {
                            var pasteboardItemContents = item.GetStringForType(UTTypes.FileUrl.Identifier);
                            var fileUrl = NSUrl.FromString(pasteboardItemContents);

                            // An item whose string gives no NSUrl is left out instead of failing
                            // the whole drop.
                            if(fileUrl != null)
                                urls.Add(fileUrl);
                        }

                        item.Dispose();
                    }
                }

                // Returning true reports the drop as taken. Example: two file items, one of them
                // unparsable, give a one-element list and true; no URLs, or no listener, gives
                // false.
                if(urls.Count > 0 && OnDraggedFiles != null)
                {
                    OnDraggedFiles(urls);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // An exception while reading the pasteboard is logged and the drop is declined, so
                // the exception does not propagate into the drag handling.
                Log.Error(ex, "[ChatView]");
                return false;
            }
        }
        #endregion
        
        #region Resize Handlers
        public override void Layout()
        {
            base.Layout();

            // Resizing is skipped while the view has no superview.
            if (Superview == null) return;
            Log.Debug("new layout");
            
            ResizeView();
        }

        public void ResizeView(bool force = false)
        {
            // The text view gets the scroll view's content size. Its container keeps that width
            // but takes a very large height, so text wraps at the view width and grows downward
            // instead of being cut off.
            var contentSize = ChatScrollView.ContentSize;
            ChatContent.Frame = new CGRect(0, 0, contentSize.Width, contentSize.Height);
            ChatContent.TextContainer.ContainerSize = new CGSize(contentSize.Width, 1000000);
            // Letting the container width follow the text view keeps wrapping matched to later
            // width changes.
            ChatContent.TextContainer.WidthTracksTextView = true;
        }
        #endregion
    }
}
