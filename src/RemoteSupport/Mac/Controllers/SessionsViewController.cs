using System;
using AppKit;
using Foundation;
using RemoteSupport.Mac.Views;
using Serilog;

namespace RemoteSupport.Mac.Controllers
{
    ///<summary>
    /// A class providing methods to be executed on <see cref="SessionsViewController"/> 
    /// view events (implements <see cref="NSViewController"/>).
    /// <para>
    /// Classes inheriting from <see cref="NSViewController"/> are the specific named controllers
    /// used as defined within Apple Human Interface Guidelines. As it is clearly stated in the
    /// referenced guides these kind of classes are view-specific controllers dealing with loading,
    /// unloading, setting up the visible content as well as transferring data to and from the
    /// corresponding registered view to the storyboard.
    /// </para>
    ///</summary>
    [Register(nameof(SessionsViewController))]
    public class SessionsViewController : NSViewController
    {
        /// <summary>
        /// The NSViewController object's coder initializer
        /// </summary>
        public SessionsViewController(IntPtr handle) : base(handle) => Initialize();

        /// <summary>
        /// The NSViewController object's exportable coder initializer
        /// </summary>
        [Export("initWithCoder:")]
        public SessionsViewController(NSCoder coder) : base(coder) => Initialize();

        /// <summary>
        /// A mandatory method that holds all the constructors-related methods
        /// </summary>
        private void Initialize() { }
        /// <summary>
        /// Gets the controller's view as a <see cref="SessionsView"/>.
        /// </summary>
        public new SessionsView View => (SessionsView)base.View;
    }
}
