using AppKit;
using Foundation;
using RemoteSupport.Mac.Components;

namespace RemoteSupport.Mac.Controllers
{
    [Register("ShareYourScreenViewController")]
    partial class ShareYourScreenViewController
    {
        [Outlet]
        TextAndIconButton CopyAccessDetailsButton { get; set; }

        [Outlet]
        NSStackView MainStackView { get; set; }

        [Outlet]
        NSTextField MyIdLabel { get; set; }

        [Outlet]
        NSTextField MyIdTextField { get; set; }

        [Outlet]
        NSTextField MyPasswordLabel { get; set; }

        [Outlet]
        CustomTextField MyPasswordTextField { get; set; }

        [Outlet]
        ColoredTextButton RegeneratePasswordButton { get; set; }

        [Outlet]
        NSTextField ShareYourScreenLabel { get; set; }

        [Outlet]
        NSTextField SubtitleLabel { get; set; }

        [Action("CopyAccessDetailsButtonClicked:")]
        partial void CopyAccessDetailsButtonClicked(NSObject sender);

        [Action("RegeneratePasswordButtonClicked:")]
        partial void RegeneratePasswordButtonClicked(NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (CopyAccessDetailsButton != null)
            {
                CopyAccessDetailsButton.Dispose();
                CopyAccessDetailsButton = null;
            }

            if (MyIdLabel != null)
            {
                MyIdLabel.Dispose();
                MyIdLabel = null;
            }

            if (MyIdTextField != null)
            {
                MyIdTextField.Dispose();
                MyIdTextField = null;
            }

            if (MyPasswordLabel != null)
            {
                MyPasswordLabel.Dispose();
                MyPasswordLabel = null;
            }

            if (MyPasswordTextField != null)
            {
                MyPasswordTextField.Dispose();
                MyPasswordTextField = null;
            }

            if (RegeneratePasswordButton != null)
            {
                RegeneratePasswordButton.Dispose();
                RegeneratePasswordButton = null;
            }

            if (ShareYourScreenLabel != null)
            {
                ShareYourScreenLabel.Dispose();
                ShareYourScreenLabel = null;
            }

            if (MainStackView != null)
            {
                MainStackView.Dispose();
                MainStackView = null;
            }

            if (SubtitleLabel != null)
            {
                SubtitleLabel.Dispose();
                SubtitleLabel = null;
            }
        }
    }
}
