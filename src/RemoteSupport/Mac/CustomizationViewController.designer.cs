using Foundation;

namespace RemoteSupport.Mac
{
	partial class CustomizationViewController
	{
		[Outlet]
		AppKit.NSTextField BuyNowUrlLabel { get; set; }

		[Outlet]
		AppKit.NSTextField BuyNowUrlTextField { get; set; }

		[Outlet]
		AppKit.NSTextField CharactersLabel { get; set; }

		[Outlet]
		AppKit.NSStepper CharactersStepper { get; set; }

		[Outlet]
		AppKit.NSTextField ColorLabel { get; set; }

		[Outlet]
		AppKit.NSColorWell ColorWell { get; set; }

		[Outlet]
		AppKit.NSStackView CustomizationMainStackView { get; set; }

		[Outlet]
		AppKit.NSButton ExpertModeRadioButton { get; set; }

		[Outlet]
		AppKit.NSButton GenerateClientButton { get; set; }

		[Outlet]
		AppKit.NSButton LiteModeRadioButton { get; set; }

		[Outlet]
		AppKit.NSTextField LogoLabel { get; set; }

		[Outlet]
		AppKit.NSPathControl LogoPathControlWidget { get; set; }

		[Outlet]
		AppKit.NSTextField ModeLabel { get; set; }

		[Outlet]
		AppKit.NSTextField PasswordCharactersNumberTextField { get; set; }

		[Outlet]
		AppKit.NSTextField PasswordLabel { get; set; }

		[Outlet]
		AppKit.NSButton PersistentCheck { get; set; }

		[Outlet]
		AppKit.NSTextField ProductNameLabel { get; set; }

		[Outlet]
		AppKit.NSTextField ProductNameTextField { get; set; }

		[Outlet]
		AppKit.NSTextField SubtitleLabel { get; set; }

		[Outlet]
		AppKit.NSStackView SubtitleStackView { get; set; }

		[Outlet]
		AppKit.NSTextField SubtitleTextField { get; set; }

		[Action ("CharactersStepperValueChanged:")]
		partial void CharactersStepperValueChanged (Foundation.NSObject sender);
		
		[Action ("ColorWellChanged:")]
		partial void ColorWellChanged (Foundation.NSObject sender);

		[Action ("ExpertModeCheckedChanged:")]
		partial void ExpertModeCheckedChanged (Foundation.NSObject sender);

		[Action ("GenerateClientButtonClicked:")]
		partial void GenerateClientButtonClicked (Foundation.NSObject sender);

		[Action ("LiteModeCheckedChanged:")]
		partial void LiteModeCheckedChanged (Foundation.NSObject sender);

		[Action ("LogoPathControlWidgetUrlChanged:")]
		partial void LogoPathControlWidgetUrlChanged (Foundation.NSObject sender);
	}
}
