using System;
using System.Collections.Generic;
using System.IO;
using CentralizedAPI.Requests;
using CoreGraphics;
using Foundation;
using AppKit;
using MobileCoreServices;
using Newtonsoft.Json;
using RemoteSupport.Mac.Helpers;
using Common.Client;
using Common.Client.Mac.Helpers;
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Models;

namespace RemoteSupport.Mac
{
	[Register ("CustomizationViewController")]
	public partial class CustomizationViewController : NSViewController
	{
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
		
		private List<NSObject> observers = new List<NSObject> ();

		private CustomizationInfo customizationInfo;
		private NSWindowController downloadClientWindowController;

		private CreateCustomizationRequest request;
		
		private const int rightMargin = 10;
		private const int topMargin = 0;
		
		private static bool showPopup;
		
		private string downloadClientPath = string.Empty;
		
		private const string downloadClientSegueIdentifier = "DisplayDownloadClientWindowSegue";
		
		private bool isOem;

		public CustomizationViewController (IntPtr handle) : base (handle)
		{
			Init ();
		}

		private void Init ()
		{
		}

		// This method is necessary for a proper memory management.
		public override void ViewDidDisappear ()
		{
			// Observers are removed only when a preview window exists; since ViewDidAppear always
			// creates one, each appear and disappear pair adds and removes its two observers.
			if (downloadClientWindowController != null) {
				downloadClientWindowController.Close ();
				downloadClientWindowController = null;

				foreach (var observer in observers) {
					notificationCenter.RemoveObserver (observer);
				}

				observers.Clear ();
			}
		}

		public override void ViewDidAppear ()
		{
			base.ViewDidAppear ();

			// These observers are added on every appearance, which is why ViewDidDisappear clears
			// the list.
			observers.Add (notificationCenter.AddObserver ((NSString) NotificationMessages.MAIN_WINDOW_MOVED, HandleMainWindowMoved));

			// The download ends on its own thread; the generation and its alerts run on the main one.
			observers.Add (notificationCenter.AddObserver ((NSString) NotificationMessages.CLIENT_DOWNLOAD_ENDED, n => InvokeOnMainThread (() => HandleClientDownloadEnded (n))));
			
			// The preview window is built to match the mode selected when the view appears.
			DisplayDownloadClientWindow (ExpertModeRadioButton.State.Equals (NSCellStateValue.On));
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			TranslateUserInterface ();

			// By default we hide these elements.
			BuyNowUrlLabel.Hidden = true;
			
			BuyNowUrlTextField.Hidden = true;

			// These two observers are not stored in the observers list, so ViewDidDisappear never
			// removes them.
			notificationCenter.AddObserver (NSTextField.TextDidChangeNotification, HandleProductNameModified, ProductNameTextField);

			notificationCenter.AddObserver (NSTextField.TextDidChangeNotification, HandleSubtitleNameModified, SubtitleTextField);
			
			var appDelegate = NSApplication.SharedApplication.Delegate as AppDelegate;
			if (appDelegate != null) {
				isOem = appDelegate.isOem;
				
				//Only if customization is enabled do we show BuyNow Label.
				BuyNowUrlLabel.Hidden = !isOem;

				BuyNowUrlTextField.Hidden = !isOem;
			}
			
			notificationCenter.AddObserver (
				(NSString) NotificationMessages.NEW_CIRCLE_RADIUS,
				OnInputTextChanged);

			notificationCenter.AddObserver ((NSString) Translations.AdvancedPasswordClosed, HandleAdvancedPasswordClosed);

			// Choices saved by an earlier generation take priority over the default customization
			// info, which also stands in for a saved file that holds null.
			customizationInfo = File.Exists (ExeCustomPayload.TempCustomInfosFilePath)
				? JsonConvert.DeserializeObject<CustomizationInfo> (
					File.ReadAllText (ExeCustomPayload.TempCustomInfosFilePath)) ?? CustomizationHelper.Info
				: CustomizationHelper.Info;
			
			// The colour well always starts from the main colour rather than the saved R, G and B
			// values.
			ColorWell.Color = ColorHelper.ConvertToNSColor (ArgbColor.MainColor);

			ProductNameTextField.StringValue = customizationInfo.Name;

			PersistentCheck.State = (customizationInfo.IsPasswordPersistent ? NSCellStateValue.On : NSCellStateValue.Off);

			PasswordCharactersNumberTextField.StringValue = $"{customizationInfo.PasswordLength}";

			// The stepper and the text field must start with the same value, because the stepper
			// handler overwrites the field while generation reads the field.
			CharactersStepper.IntValue = customizationInfo.PasswordLength;

			ExpertModeRadioButton.State = (customizationInfo.FullMode ? NSCellStateValue.On : NSCellStateValue.Off);

			LiteModeRadioButton.State = (customizationInfo.FullMode ? NSCellStateValue.Off : NSCellStateValue.On);

			SubtitleTextField.StringValue = customizationInfo.Subtitle;

			if (isOem) {
				CustomizationMainStackView.Spacing = 6;
				
				BuyNowUrlTextField.StringValue = customizationInfo.BuyNowLink;
			}

			// Only image files can be picked as a logo.
			LogoPathControlWidget.AllowedTypes = new NSString[] {UTType.Image};
		}

		private void DisplayDownloadClientWindow (bool hasExpertMode)
		{
			// Any earlier preview is closed first so that only one preview window stays open.
			if (downloadClientWindowController != null) {
				downloadClientWindowController.Close ();
				downloadClientWindowController = null;
			}

			// The popup is positioned against the current key window, or this page's own window when
			// the application has none.
			var parentWindow = NSApplication.SharedApplication.KeyWindow ?? View.Window;

			// We read the storyboard and we store the associated NSWindowController.
			var storyboard = NSStoryboard.FromName (Dependency.RemoteSupportMacStoryboard, null);
			downloadClientWindowController = hasExpertMode
				? storyboard.InstantiateControllerWithIdentifier (Dependency.RemoteSupportMacDownloadClientExpert) as
					NSWindowController
				: storyboard.InstantiateControllerWithIdentifier (Dependency.RemoteSupportMacDownloadClientLight) as
					NSWindowController;

			// We calculate the origin for the popup window, meaning the top left point of the popup.
			var parentWindowFrame = parentWindow.Frame;
			// The popup's top left corner sits rightMargin points to the right of the parent
			// window at the same bottom edge, so a parent frame of (100, 200, 500, 400) gives
			// (610, 200).
			var origin = new CGPoint (parentWindowFrame.Right + rightMargin, parentWindowFrame.Bottom + topMargin);

			try {
				downloadClientWindowController.Window.SetFrameTopLeftPoint (origin);
			}
			catch (Exception ex) {
				Serilog.Log.Error (ex, ClientConstants.LogWindowReferenceIsNull);
			}

			downloadClientWindowController.ShowWindow (this);

			// The new preview window starts empty, so every current value is posted again, but the
			// logo only when one is set.
			notificationCenter.PostNotificationName (
				(NSString) NotificationMessages.DOWNLOAD_CLIENT_NAME_MODIFIED,
				new NSString (ProductNameTextField.StringValue));
			
			notificationCenter.PostNotificationName (
				(NSString) NotificationMessages.DOWNLOAD_CLIENT_SUBTITLE_MODIFIED,
				new NSString (SubtitleTextField.StringValue));

			notificationCenter.PostNotificationName (
				(NSString) NotificationMessages.DOWNLOAD_CLIENT_COLOR_MODIFIED,
				NSObject.FromObject (ColorWell.Color));

			// If no custom logo is detected, we don't need to redraw the logo placeholder.
			if (!string.IsNullOrEmpty (customizationInfo.LogoUrl)) {
				notificationCenter.PostNotificationName (
					(NSString) NotificationMessages.DOWNLOAD_CLIENT_LOGO_URL_MODIFIED,
					new NSString (customizationInfo.LogoUrl));
			}

			notificationCenter.PostNotificationName (
				(NSString) NotificationMessages.DOWNLOAD_CLIENT_RADIUS_MODIFIED,
				NSObject.FromObject (CharactersStepper.IntValue));
		}

		/// <summary>
		/// Manage the event fired when the client download operation is done.
		/// </summary>
		/// <param name="notification">Contains the result of the client download operation.</param>
		public void HandleClientDownloadEnded (NSNotification notification)
		{
			Serilog.Log.Debug (ClientConstants.LogHandleClientDownloadEnded);
			// The download result must arrive as an NSNumber; any other payload is logged and
			// ignored.
			if (notification.Object == null || !(notification.Object is NSNumber downloadResult)) {
				Serilog.Log.Error (ClientConstants.LogNotificationWithoutNecessaryData);
				return;
			}

			// The request is only built in GenerateClientButtonClicked, so a download that ends
			// before any Generate click cannot produce a client.
			if (request == null) {
				Serilog.Log.Error (ClientConstants.LogCreateCustomExeWithoutRequest);
				return;
			}

			var clientDownloaded = downloadResult.BoolValue;
			// A failed or cancelled download shows the same alert as a failed generation.
			if (clientDownloaded) {
				// We create the custom executable file.
				var isClientCreated = CustomizationHelper.GenerateCustomization (request, downloadClientPath);
				if (!isClientCreated) {
					var generateCustomExeErrorAlert = new NSAlert () {
						AlertStyle = NSAlertStyle.Informational,
						InformativeText = Lang.Translate (ClientConstants.NotificationTitle, ClientConstants.ErrorDuringCustomExeCreation),
						MessageText = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.SwitchEnglishPlease)
					};

					generateCustomExeErrorAlert.AddButton (ClientConstants.AlertCancelButton);
					generateCustomExeErrorAlert.RunModal ();
				}
				else {
					// The generated client is opened only when its creation succeeded.
					NSWorkspace.SharedWorkspace.OpenFile (downloadClientPath);
				}

				return;
			}

			var generateCustomExeCanceledAlert = new NSAlert () {
				AlertStyle = NSAlertStyle.Informational,
				InformativeText = Lang.Translate (ClientConstants.NotificationTitle, ClientConstants.ErrorDuringCustomExeCreation),
				MessageText = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.SwitchEnglishPlease)
			};

			generateCustomExeCanceledAlert.AddButton (ClientConstants.AlertCancelButton);
			generateCustomExeCanceledAlert.RunModal ();
		}

		public void HandleMainWindowMoved (NSNotification notification)
		{
			if (notification.Object == null || !(notification.Object is NSValue mainWindowFrame)) {
				Serilog.Log.Error (ClientConstants.LogNotificationWithoutNecessaryData);
				return;
			}

			var mainWindowRect = mainWindowFrame.CGRectValue;

			// In case of the main window is moved, we must execute the following code to move the associated popup window.
			if (downloadClientWindowController == null) {
				Serilog.Log.Error (ClientConstants.LogWindowReferenceIsNull);
				return;
			}

			// We calculate the origin for the popup window, meaning the top left point of the popup.
			var origin = new CGPoint (mainWindowRect.Right + rightMargin, mainWindowRect.Bottom + topMargin);
			downloadClientWindowController.Window.SetFrameTopLeftPoint (origin);
		}

		/// <summary>
		/// This method translates, at first generation, all the attributes in the user interface.
		/// </summary>
		private void TranslateUserInterface ()
		{
			LogoLabel.StringValue = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.ChooseLogoLabel);

			ProductNameLabel.StringValue = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.ChooseNameLabel);

			ColorLabel.StringValue = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.ChooseColorLabel);

			ModeLabel.StringValue = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.ChooseTheClientModeLabel);

			ExpertModeRadioButton.Title = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.ExpertModeLabel);

			LiteModeRadioButton.Title = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.LiteModeLabel);

			PasswordLabel.StringValue = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.ChoosePreferencesLabel);

			CharactersLabel.StringValue = Lang.Translate(ClientConstants.ApplicationName, ClientConstants.ChooseTheAmountOfCharacters);

			PersistentCheck.Title = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.IsPersistent);

			GenerateClientButton.Title = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.GenerateClientButtonLabel);

			BuyNowUrlLabel.StringValue = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.ChooseBuyNowLinkLabel);

			SubtitleLabel.StringValue = Lang.Translate(ClientConstants.ApplicationName, ClientConstants.ChooseSubtitle);

			LogoPathControlWidget.PlaceholderString = Lang.Translate (ClientConstants.ApplicationName, ClientConstants.ChoosePlaceholder);
		}
		
		private CreateCustomizationRequest GenerateCreateCustomizationRequest (string name, bool full_mode, string subtitle = "", string logo = "",
			string buyNowLink = "", int colorR = -1, int colorG = -1, int colorB = -1, bool isColorConfigured = false, int passwordLength = 4,
			bool isPasswordPersistent = false)
		{
			// Logo file content base 64
			var base64LogoContent = string.Empty;
			
			var logoExtension = string.Empty;
			// A missing or unreadable logo path leaves the logo content and extension empty rather
			// than failing.
			if (!string.IsNullOrEmpty (logo) && File.Exists (logo)) {
				var fileContent = File.ReadAllBytes (logo);

				base64LogoContent = Convert.ToBase64String (fileContent);

				logoExtension = Path.GetExtension (logo);
			}

			// We generate the object that will be sent to the API with create a custom logo.
			var customizationRequest = new CreateCustomizationRequest {
				CustomizationInfo = new CustomizationInfo {
						BuyNowLink = buyNowLink,
						FullMode = full_mode,
						Name = name,
						Subtitle = subtitle,
						ColorR = colorR,
						ColorG = colorG,
						ColorB = colorB,
						IsColorConfigured = isColorConfigured,
						PasswordLength = passwordLength,
						IsPasswordPersistent = isPasswordPersistent,
						PasswordCanContain = customizationInfo.PasswordCanContain,
						PasswordMustContainAtLeast = customizationInfo.PasswordMustContainAtLeast
					},
				LogoContent = base64LogoContent,
				LogoExtension = logoExtension
			};
			return customizationRequest;
		}

		partial void CharactersStepperValueChanged (NSObject sender)
		{
			PasswordCharactersNumberTextField.StringValue = CharactersStepper.IntValue.ToString ();
			// The stepper value is also posted as the radius notification, so the preview follows
			// the password length.
			customizationInfo.PasswordLength = CharactersStepper.IntValue;
			notificationCenter.PostNotificationName (
				(NSString) NotificationMessages.DOWNLOAD_CLIENT_RADIUS_MODIFIED,
				NSObject.FromObject (CharactersStepper.IntValue));
		}

		partial void ColorWellChanged (NSObject sender)
		{
			notificationCenter.PostNotificationName (
				(NSString) NotificationMessages.DOWNLOAD_CLIENT_COLOR_MODIFIED,
				NSObject.FromObject (ColorWell.Color));
		}

		partial void ExpertModeCheckedChanged (NSObject sender)
		{
			// Radio handlers act only when their button turns on, which keeps the two modes
			// mutually exclusive and avoids rebuilding the preview twice.
			if (!ExpertModeRadioButton.State.Equals(NSCellStateValue.On)) return;
			
			LiteModeRadioButton.State = NSCellStateValue.Off;
			
			// Expert mode has no subtitle, so its input is hidden; lite mode shows it again.
			SubtitleStackView.Hidden = true;

			DisplayDownloadClientWindow (true);
		}

		partial void GenerateClientButtonClicked (NSObject sender)
		{
			Serilog.Log.Debug (ClientConstants.LogExeGenerationButtonClicked);
			
			var panel = new NSOpenPanel {
				ShowsResizeIndicator = true,
				ShowsHiddenFiles = false,
				CanChooseDirectories = true,
				CanCreateDirectories = true,
				CanChooseFiles = false,
				AllowsMultipleSelection = false,
				NameFieldStringValue = customizationInfo.Name
			};

			var response = panel.RunModal ();

			// Anything other than the OK response, or no chosen folder, leaves the saved choices
			// and the pending request unchanged.
			if (response != (int) NSModalResponse.OK || panel.Urls == null || panel.Urls.Length == 0) return;
			
			// An empty logo control falls back to the product's own logo path; otherwise the URL
			// prefix is stripped and percent escapes are decoded so the value is a plain file
			// path.
			customizationInfo.LogoUrl = string.IsNullOrEmpty(LogoPathControlWidget.Url?.ToString ()) ? Product.LogoPath : Uri.UnescapeDataString(PathHelper.GetFilePathWithoutPrefix (LogoPathControlWidget.Url));

			// System.nfloat is a float. That's why rounded colors are approximately the real value
			// Saving in a simple int = float approx: a Color 0.8 will be saved like 0 so we need to multiple by 255.a
			customizationInfo.ColorB = (int) (255 * ColorWell.Color.BlueComponent);
			customizationInfo.ColorG = (int) (255 * ColorWell.Color.GreenComponent);
			customizationInfo.ColorR = (int) (255 * ColorWell.Color.RedComponent);

			customizationInfo.FullMode = ExpertModeRadioButton.State.Equals (NSCellStateValue.On);

			customizationInfo.IsPasswordPersistent = PersistentCheck.State.Equals (NSCellStateValue.On);

			customizationInfo.Name = ProductNameTextField.StringValue;

			// Subtitle is not shown in expert mode so we must overwrite it
			if (!customizationInfo.FullMode) {
				customizationInfo.Subtitle = SubtitleTextField.StringValue;
			}

			customizationInfo.PasswordLength = PasswordCharactersNumberTextField.IntValue;
			
			if (isOem) {
				customizationInfo.BuyNowLink = BuyNowUrlTextField.StringValue;
			}
			
			request = GenerateCreateCustomizationRequest (
				customizationInfo.Name,
				customizationInfo.FullMode,
				!customizationInfo.FullMode ? customizationInfo.Subtitle ?? string.Empty : string.Empty,
				(string.IsNullOrEmpty (customizationInfo.LogoUrl) && File.Exists (Product.LogoPath) ? Product.LogoPath : customizationInfo.LogoUrl),
				(string.IsNullOrEmpty (customizationInfo.BuyNowLink) ? Product.UrlBuyNow : customizationInfo.BuyNowLink),
				customizationInfo.ColorR,
				customizationInfo.ColorG,
				customizationInfo.ColorB,
				true,
				customizationInfo.PasswordLength,
				customizationInfo.IsPasswordPersistent
			);
			
			// The first selected folder URL is turned into a plain path, like the logo's, and the
			// file name is appended to it directly, so the result depends on that URL string ending
			// with a separator.
			downloadClientPath = Uri.UnescapeDataString (PathHelper.GetFilePathWithoutPrefix (panel.Urls [0]));
			
			// The target file is named after the product name, so an empty name leaves only the
			// extension as the file name.
			downloadClientPath = downloadClientPath + customizationInfo.Name + NotificationMessages.CUSTOM_CLIENT_FILE_EXTENSION;

			// Now we preserve temporary custom client
			try {
				var jsonCustomInfo = JsonConvert.SerializeObject (customizationInfo);

				// The whole temporary folder is deleted and recreated before the file is written,
				// so only the latest saved choices survive; a failure here is only logged and the
				// segue still runs.
				if (Directory.Exists (ExeCustomPayload.TempCustomizationFolderName)) {
					Directory.Delete (ExeCustomPayload.TempCustomizationFolderName, true);
				}

				// Create the Target Directory.
				Directory.CreateDirectory (ExeCustomPayload.TempCustomizationFolderName);

				// Create Information File for next generation.
				File.WriteAllText (ExeCustomPayload.TempCustomInfosFilePath, jsonCustomInfo);
			}
			catch (Exception e){
				Serilog.Log.Error (e, ClientConstants.LogCouldNotSaveCustomizationInFile);
			}
			
			PerformSegue (downloadClientSegueIdentifier, this);
		}

		partial void LiteModeCheckedChanged (NSObject sender)
		{
			if (!LiteModeRadioButton.State.Equals(NSCellStateValue.On)) return;
			
			ExpertModeRadioButton.State = NSCellStateValue.Off;

			SubtitleStackView.Hidden = false;

			DisplayDownloadClientWindow (false);
		}

		partial void LogoPathControlWidgetUrlChanged (NSObject sender)
		{
			// This stores the raw URL string, including its scheme, which the generate handler
			// later strips.
			customizationInfo.LogoUrl = (sender as NSPathControl).Url.ToString();
			notificationCenter.PostNotificationName (
				(NSString) NotificationMessages.DOWNLOAD_CLIENT_LOGO_URL_MODIFIED,
				new NSString(customizationInfo.LogoUrl));
		}
		
		private void OnInputTextChanged (NSNotification notification)
		{
			Serilog.Log.Debug (ClientConstants.LogOnInputTextChanged);
			
			// The labels are re-translated on the main thread because this notification may arrive
			// from another thread.
			InvokeOnMainThread(TranslateUserInterface);
		}
		
		/// <summary>
		/// Called when the product name has been changed.
		/// </summary>
		/// <param name="notification">Useless notification. Always the same. We override NSObject, because it was failing.</param>
		private void HandleProductNameModified (NSObject notification)
		{
			notificationCenter.PostNotificationName (
				(NSString) NotificationMessages.DOWNLOAD_CLIENT_NAME_MODIFIED,
				new NSString (ProductNameTextField.StringValue));
		}
		
		/// <summary>
		/// Takes the advanced password choices saved in their dialog (keys 0 to 3 can contain, 4 to
		/// 7 must contain, in the order lowercase, uppercase, numbers, special chars; 8 persistent).
		/// </summary>
		private void HandleAdvancedPasswordClosed (NSNotification notification)
		{
			var choices = notification.UserInfo;
			if (choices == null) {
				Serilog.Log.Error (ClientConstants.LogNotificationWithoutNecessaryData);
				return;
			}
			var elements = new [] { PasswordElement.CharsLower, PasswordElement.CharsUpper, PasswordElement.Numbers, PasswordElement.SpecialChars };
			customizationInfo.PasswordCanContain = new Dictionary<PasswordElement, bool> ();
			customizationInfo.PasswordMustContainAtLeast = new Dictionary<PasswordElement, bool> ();
			for (int i = 0; i < elements.Length; i++) {
				customizationInfo.PasswordCanContain [elements [i]] = ((NSNumber) choices [NSNumber.FromInt32 (i)]).BoolValue;
				customizationInfo.PasswordMustContainAtLeast [elements [i]] = ((NSNumber) choices [NSNumber.FromInt32 (i + 4)]).BoolValue;
			}
			customizationInfo.IsPasswordPersistent = ((NSNumber) choices [NSNumber.FromInt32 (8)]).BoolValue;
			PersistentCheck.State = customizationInfo.IsPasswordPersistent ? NSCellStateValue.On : NSCellStateValue.Off;
		}

		/// <summary>
		/// Called when the subtitle has been changed.
		/// </summary>
		/// <param name="notification">Useless notification. Always the same. We override NSObject, because it was failing.</param> 
		private void HandleSubtitleNameModified (NSObject notification)
		{
			notificationCenter.PostNotificationName (
				(NSString) NotificationMessages.DOWNLOAD_CLIENT_SUBTITLE_MODIFIED,
				new NSString (SubtitleTextField.StringValue));
		}
	}
}
