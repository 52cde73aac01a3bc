/*
 * Nib-registered stack view with only the handle and archive constructors, so it lays out exactly
 * as a plain NSStackView.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using System;
using UniformTypeIdentifiers;

namespace RemoteSupport
{
    [Register("ViewerSideMenuView")]
    public class ViewerSideMenuView : NSStackView
    {
        public ViewerSideMenuView(IntPtr ptr) : base(ptr) { }

        [Export("initWithCoder:")]
        public ViewerSideMenuView(NSCoder nsCoder) : base(nsCoder) { }
    }
}
