// WARNING
//
// This file has been generated automatically by Visual Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using Foundation;

namespace RemoteSupport.Mac
{
	[Register ("AdvancedPasswordViewController")]
	partial class AdvancedPasswordViewController
	{
		[Outlet]
		AppKit.NSButton ButtonSaveAdvancedPassword { get; set; }

		[Outlet]
		AppKit.NSButton CheckboxCanContainLowercase { get; set; }

		[Outlet]
		AppKit.NSButton CheckboxCanContainNumbers { get; set; }

		[Outlet]
		AppKit.NSButton CheckboxCanContainSpecialChars { get; set; }

		[Outlet]
		AppKit.NSButton CheckboxCanContainUppercase { get; set; }

		[Outlet]
		AppKit.NSButton CheckboxMustContainLowercase { get; set; }

		[Outlet]
		AppKit.NSButton CheckboxMustContainNumbers { get; set; }

		[Outlet]
		AppKit.NSButton CheckboxMustContainSpecialChars { get; set; }

		[Outlet]
		AppKit.NSButton CheckboxMustContainUppercase { get; set; }

		[Outlet]
		AppKit.NSButton CheckboxPasswordPersistent { get; set; }

		[Outlet]
		AppKit.NSTextField LabelPasswordsCanContain { get; set; }

		[Outlet]
		AppKit.NSTextField LabelPasswordsMustContain { get; set; }

		[Outlet]
		AppKit.NSTextField LabelPreview { get; set; }

		[Outlet]
		AppKit.NSTextField LabelPreviewContent { get; set; }

		[Action ("ButtonSaveAdvancedPasswordClicked:")]
		partial void ButtonSaveAdvancedPasswordClicked (Foundation.NSObject sender);

		/// <summary>
		/// Each outlet is disposed and set to null only if it is set. That makes a second call
		/// harmless and avoids using a native view after it is released.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (CheckboxCanContainLowercase != null) {
				CheckboxCanContainLowercase.Dispose ();
				CheckboxCanContainLowercase = null;
			}

			if (CheckboxCanContainNumbers != null) {
				CheckboxCanContainNumbers.Dispose ();
				CheckboxCanContainNumbers = null;
			}

			if (CheckboxCanContainSpecialChars != null) {
				CheckboxCanContainSpecialChars.Dispose ();
				CheckboxCanContainSpecialChars = null;
			}

			if (CheckboxCanContainUppercase != null) {
				CheckboxCanContainUppercase.Dispose ();
				CheckboxCanContainUppercase = null;
			}

			if (CheckboxMustContainLowercase != null) {
				CheckboxMustContainLowercase.Dispose ();
				CheckboxMustContainLowercase = null;
			}

			if (CheckboxMustContainNumbers != null) {
				CheckboxMustContainNumbers.Dispose ();
				CheckboxMustContainNumbers = null;
			}

			if (CheckboxMustContainSpecialChars != null) {
				CheckboxMustContainSpecialChars.Dispose ();
				CheckboxMustContainSpecialChars = null;
			}

			if (CheckboxMustContainUppercase != null) {
				CheckboxMustContainUppercase.Dispose ();
				CheckboxMustContainUppercase = null;
			}

			if (CheckboxPasswordPersistent != null) {
				CheckboxPasswordPersistent.Dispose ();
				CheckboxPasswordPersistent = null;
			}

			if (LabelPreviewContent != null) {
				LabelPreviewContent.Dispose ();
				LabelPreviewContent = null;
			}

			if (LabelPreview != null) {
				LabelPreview.Dispose ();
				LabelPreview = null;
			}

			if (LabelPasswordsMustContain != null) {
				LabelPasswordsMustContain.Dispose ();
				LabelPasswordsMustContain = null;
			}

			if (LabelPasswordsCanContain != null) {
				LabelPasswordsCanContain.Dispose ();
				LabelPasswordsCanContain = null;
			}

			// The save button is released last, after every checkbox and label.
			if (ButtonSaveAdvancedPassword != null) {
				ButtonSaveAdvancedPassword.Dispose ();
				ButtonSaveAdvancedPassword = null;
			}
		}
	}
}
