/*
 * Drives the macOS form where a support client is customized. It opens a live preview window of
 * the client beside the current key window. The form's product name, subtitle, colour, logo and
 * password length reach that preview through the default notification centre, and later
 * notifications re-post single values or move the window. Generator errors are copied from
 * GeneratorApplicationController into two fields on the main thread. PrepareForSegue hands those
 * fields, the chosen operating system and a confirmation-dialog callback to the download progress
 * controller, and the callback's Cancel path writes an error back into
 * GeneratorApplicationController.
 */
using AppKit;
using Common.Client;
using Common.Client.Models;
using CoreGraphics;
using Foundation;
using Serilog;
using System;
using System.Collections.Generic;
using static Common.Constants;

namespace RemoteSupport.Mac
{
    public partial class CustomizationViewController : NSViewController
    {
        /// <summary>
        /// The single open preview window; DisplayClient closes and replaces it, and
        /// UpdateClientWindowPosition only moves it while it is non-null.
        /// </summary>
        NSWindowController _previewWindowController;
        /// <summary>
        /// At most one advanced password window is kept; a new click closes the previous one before
        /// creating another.
        /// </summary>
        AdvancedPasswordWindowController _advancedPasswordWindowController;
        /// <summary>
        /// Horizontal gap in points between the right edge of the reference window and the
        /// preview's left edge.
        /// </summary>
        const int NSWINDOW_CLIENT_CUSTOMIZATION_MARGIN = 10;
        /// <summary>
        /// Vertical offset added to the reference window's Bottom; at 0 the preview's top-left y
        /// equals that Bottom value.
        /// </summary>
        const int NSWINDOW_CLIENT_CUSTOMIZATION_HEIGHT = 0;
        /// <summary>
        /// Static, so one value is shared by every instance of this controller rather than kept per
        /// form.
        /// </summary>
        static Boolean _clientGenerated;
        const String DISPLAY_DOWNLOAD_CLIENT_WINDOW_SEGUE = "DisplayDownloadClientWindowSegue";
        Boolean _propertiesChanged;
        /// <summary>
        /// Every preview update goes through this one default centre, so observers registered on
        /// the default centre receive them.
        /// </summary>
        readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;

        [Outlet]
        AppKit.NSButton AdvancedPasswordButton { get; set; }

        [Outlet]
        AppKit.NSTextField ApiHostnameLabel { get; set; }

        [Outlet]
        NSTextField ApiHostnameTextField { get; set; }

        [Outlet]
        NSTextField ClientURLTextField { get; set; }

        [Outlet]
        CustomButton CopyUrlButton { get; set; }

        [Outlet]
        NSButton MacOSRadioButton { get; set; }

        [Outlet]
        NSTextField OperatingSystemLabel { get; set; }

        [Outlet]
        NSButton WindowsRadioButton { get; set; }

        /// <summary>
        /// Holds observer tokens returned by the notification centre, so they can later be passed
        /// back to remove those observers.
        /// </summary>
        List<NSObject> _notificationCenterReferences = new List<NSObject>();
        /// <summary>
        /// Starts empty and is overwritten only by UpdateUIAccordingToGlobalVariables;
        /// PrepareForSegue passes whatever value it holds at that moment.
        /// </summary>
        String _lastExceptionMessage = String.Empty;
        ErrorCode _lastErrorCode;

        /// <summary>
        /// The options the form edits: the same customization info that the generation sends.
        /// </summary>
        CustomizationInfo _SharedRemoteSupportClientOptions => customizationInfo;

        /// <summary>
        /// Opens a new preview of the client (the expert layout when expertMode is true) and
        /// immediately pushes the form's current values to it.
        /// </summary>
        private void DisplayClient(Boolean expertMode)
        {
            // Closing and dropping any earlier preview first keeps just one preview window open at
            // a time.
            if (_previewWindowController != null)
            {
                _previewWindowController.Close();
                _previewWindowController = null;
            }

            // L'oggetto NSWindow attualmente in primo piano, o in sua mancanza quello di questa pagina.
            NSWindow parentWindow = NSApplication.SharedApplication.KeyWindow ?? View.Window;

            // L'oggetto NSStoryboard che contiene il controller.
            NSStoryboard storyboard = NSStoryboard.FromName(STORYBOARD_MAIN_NAME, null);

            // Estrai il controller dallo storyboard.
            _previewWindowController = expertMode ? storyboard.InstantiateControllerWithIdentifier(WINDOW_CONTROLLER_CLIENT_EXPERT_MODE_ID) as NSWindowController : storyboard.InstantiateControllerWithIdentifier(WINDOW_CONTROLLER_CLIENT_ID) as NSWindowController;

            // Posiziona la finestra del client accanto a quella in primo piano.
            CGRect cgRect = parentWindow.Frame;
            // Example: a parent frame at x=100 with width 600 gives x = 700 + 10 = 710, so the
            // preview sits just right of the parent.
            CGPoint cgPoint = new CGPoint(cgRect.Right + NSWINDOW_CLIENT_CUSTOMIZATION_MARGIN, cgRect.Bottom + NSWINDOW_CLIENT_CUSTOMIZATION_HEIGHT);

            // A failure to position the window is only logged, so the preview is still shown at
            // its default place.
            try
            {
                _previewWindowController.Window.SetFrameTopLeftPoint(cgPoint);
            }
            catch (Exception e)
            {
                // Showing happens before posting, so the new window's controller already exists
                // when the values below are posted; notification-centre posts are not queued for
                // observers that register later.
                Log.Error(e, LABEL_SETTING_WINDOW_POSITION);
            }

            // Mostra.
            _previewWindowController.ShowWindow(this);

            // Invia i default value iniziali.
            _notificationCenter.PostNotificationName(NOTIFICATIONCENTER_KEY_PASS_PRODUCT_NAME, new NSString(ProductNameTextField.StringValue));
            _notificationCenter.PostNotificationName(NOTIFICATIONCENTER_KEY_PASS_SUBTITLE, new NSString(SubtitleTextField.StringValue));
            // NSObject.FromObject wraps the colour so it can travel as the notification's object.
            _notificationCenter.PostNotificationName(NOTIFICATIONCENTER_KEY_PASS_COLORWELLCOLOR, NSObject.FromObject(ColorWell.Color));

            // A null or empty logo URL sends nothing, so the preview keeps whatever logo it
            // already shows.
            if (!String.IsNullOrEmpty(_SharedRemoteSupportClientOptions.LogoUrl))
            {
                _notificationCenter.PostNotificationName(NOTIFICATIONCENTER_KEY_PASS_LOGOPATHCONTROLWIDGET, new NSString(_SharedRemoteSupportClientOptions.LogoUrl));
            }

            // The stepper's integer is boxed as an NSNumber, the only way a number can be a
            // notification object.
            _notificationCenter.PostNotificationName(NOTIFICATIONCENTER_KEY_PASS_CHARACTERSSTEPPER, NSObject.FromObject(CharactersStepper.IntValue));
        }

        #region -- Customization changes --

        /// <summary>
        /// Moves the open preview to follow a reference window, using the same offsets as
        /// DisplayClient; the notification object must be an NSValue carrying that window's CGRect.
        /// </summary>
        public void UpdateClientWindowPosition(NSNotification notification)
        {
            // A null object or one of another type is logged and ignored, because CGRectValue can
            // only be read from an NSValue.
            if (notification.Object == null || !(notification.Object is NSValue))
            {
                Log.Error(LABEL_NOTIFICATION_OBJECT_NOT_VALID);
                return;
            }

            CGRect cgRect = ((NSValue)notification.Object).CGRectValue;

            // Without an open preview there is nothing to move, so the call logs and returns.
            if (_previewWindowController == null)
            {
                Log.Error(LABEL_WINDOW_CONTROLLER_NOT_AVAILABLE);
                return;
            }

            CGPoint cgPoint = new CGPoint(cgRect.Right + NSWINDOW_CLIENT_CUSTOMIZATION_MARGIN, cgRect.Bottom + NSWINDOW_CLIENT_CUSTOMIZATION_HEIGHT);
            _previewWindowController.Window.SetFrameTopLeftPoint(cgPoint);
        }

        /// <summary>
        /// Re-posts the whole current product name rather than a delta, so the preview can replace
        /// its text outright.
        /// </summary>
        private void UpdateClientUsingProductNameWithCommunication(NSObject notification)
        {
            _notificationCenter.PostNotificationName(NOTIFICATIONCENTER_KEY_PASS_PRODUCT_NAME, new NSString(ProductNameTextField.StringValue));
        }

        /// <summary>
        /// Same pattern as the product name: sends the full current subtitle text each time.
        /// </summary>
        private void UpdateClientUsingSubtitle(NSObject notification)
        {
            _notificationCenter.PostNotificationName(NOTIFICATIONCENTER_KEY_PASS_SUBTITLE, new NSString(SubtitleTextField.StringValue));
        }

        #endregion -- Customization changes --

        #region -- Error handling in the GUI --

        /// <summary>
        /// Notification handler whose work is deferred to the main thread.
        /// </summary>
        private void InvokeUpdateUIAccordingToGlobalVariablesOnMainThread(NSNotification notification)
        {
            Log.Debug(LABEL_ENTER);
            // Runs the copy on the main thread, the same thread where PrepareForSegue reads the
            // two fields.
            InvokeOnMainThread(UpdateUIAccordingToGlobalVariables);
        }

        /// <summary>
        /// Takes the error the generator recorded, which the next download dialog is handed.
        /// </summary>
        private void UpdateUIAccordingToGlobalVariables()
        {
            // A snapshot: later changes in GeneratorApplicationController are not seen here until
            // the next notification runs this again.
            _lastErrorCode = GeneratorApplicationController.LastErrorCode;
            _lastExceptionMessage = GeneratorApplicationController.LastErrorMessage;
        }

        /// <summary>
        /// Shows an OK/Cancel warning asking to overwrite the file; when cancelProcess is true, a
        /// Cancel records USER_NOT_CONFIRM_PROPERTIES plus exceptionMessage in
        /// GeneratorApplicationController.
        /// </summary>
        private void InvokeConfirmationDialogOnMainThread(Boolean cancelProcess, String exceptionMessage)
        {
            // The alert is built inside InvokeOnMainThread, so callers on any thread can request
            // it.
            InvokeOnMainThread(() =>
            {
                // OK button.
                String ALERT_DIALOG_FIRST_BUTTON_RETURN = MapToMacNSAlertStyle(AlertButtonReturnType.First).ToString();

                // Cancel button.
                String ALERT_DIALOG_SECOND_BUTTON_RETURN = MapToMacNSAlertStyle(AlertButtonReturnType.Second).ToString();

                // Alert style.
                NSAlertStyle ALERT_STYLE = NSAlertStyle.Warning;

                // Build ok button + cancel button dialog.
                ConfermationDialog.ConfermationDialogWithName(CONFERMATION_DIALOG_MODAL_CHANGED_TITLE, CONFERMATION_DIALOG_GENERATE_OVERWRITE_FILE_MESSAGE, CONFERMATION_DIALOG_CONFERMATION_DIALOG_STYLE_OK_AND_CANCEL, BUTTON_OK_TEXT, BUTTON_CANCEL_TEXT, ALERT_STYLE, false, delegate (String str)
                {
                    // Ok button clicked.
                    if (str == ALERT_DIALOG_FIRST_BUTTON_RETURN)
                    {
                        // OK only logs; it changes no state, so the process carries on.
                        Log.Debug(LABEL_CONFIRMATIONDIALOG_BUTTON_OK);
                    }

                    // Cancel button clicked.
                    if (str == ALERT_DIALOG_SECOND_BUTTON_RETURN)
                    {
                        // With cancelProcess false, Cancel is logged but leaves the recorded error
                        // untouched.
                        if (cancelProcess)
                        {
                            GeneratorApplicationController.LastErrorCode = ErrorCode.USER_NOT_CONFIRM_PROPERTIES;

                            GeneratorApplicationController.LastErrorMessage = exceptionMessage;
                        }

                        Log.Debug(LABEL_CONFIRMATIONDIALOG_BUTTON_CANCEL);
                    }
                }, (NSObject window) =>
                {
                    // This second callback does the same as the Cancel branch above: with
                    // cancelProcess true it sets USER_NOT_CONFIRM_PROPERTIES and the message,
                    // otherwise it only logs.
                    if (cancelProcess)
                    {
                        GeneratorApplicationController.LastErrorCode = ErrorCode.USER_NOT_CONFIRM_PROPERTIES;

                        GeneratorApplicationController.LastErrorMessage = exceptionMessage;
                    }

                    Log.Debug(LABEL_CONFIRMATIONDIALOG_BUTTON_CANCEL);
                });
            });
        }

        #endregion -- Error handling in the GUI --

        /// <summary>
        /// Configures the download progress controller before its window appears; other segues only
        /// get the base behaviour.
        /// </summary>
        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            base.PrepareForSegue(segue, sender);

            if (segue.Identifier == SEGUE_DISPLAY_DOWNLOAD_CLIENT_WINDOW_ID)
            {
                // The `as` cast yields null for any other destination type, and the next line
                // would then throw.
                DownloadProgressViewController downloadClientViewController = segue.DestinationController as DownloadProgressViewController;
                // The download controller gets this method itself, so it can raise the overwrite
                // confirmation and have a Cancel feed back into the generator's error state.
                downloadClientViewController.ConfirmationDialogCallback = InvokeConfirmationDialogOnMainThread;
                downloadClientViewController.LastErrorCode = _lastErrorCode;
                downloadClientViewController.LastExceptionMessage = _lastExceptionMessage;

                // MacOS is the default: if neither radio button is on, the macOS client is
                // requested.
                OperatingSystemName operatingSystemName = OperatingSystemName.MacOS;

                // MacOS is checked first, so if both buttons were somehow on, MacOS wins.
                if (MacOSRadioButton.State.Equals(NSCellStateValue.On))
                {
                    operatingSystemName = OperatingSystemName.MacOS;
                }
                else if (WindowsRadioButton.State.Equals(NSCellStateValue.On))
                {
                    operatingSystemName = OperatingSystemName.Windows;
                }

                downloadClientViewController.OperatingSystem = operatingSystemName;
            }
        }

        /// <summary>
        /// Recreates the advanced password window from the storyboard on every click instead of
        /// reusing it.
        /// </summary>
        [Action("AdvancedPasswordButtonClicked:")]
        void AdvancedPasswordButtonClicked(NSObject sender)
        {
            if (_advancedPasswordWindowController != null)
            {
                _advancedPasswordWindowController.Close();
                _advancedPasswordWindowController = null;
            }

            // L'oggetto NSStoryboard che contiene il controller.
            NSStoryboard storyboard = NSStoryboard.FromName(STORYBOARD_MAIN_NAME, null);

            // Estrai il controller dallo storyboard.
            _advancedPasswordWindowController = storyboard.InstantiateControllerWithIdentifier(WINDOW_CONTROLLER_CLIENT_ADVANCED_MODE_ID) as AdvancedPasswordWindowController;

            // Mostra.
            _advancedPasswordWindowController.ShowWindow(this);
        }

        /// <summary>
        /// The two OS buttons are kept exclusive by hand: turning MacOS on switches Windows off,
        /// and clicking it off leaves Windows unchanged.
        /// </summary>
        [Action("MacOSRadioButtonClicked:")]
        void MacOSRadioButtonClicked(NSObject sender)
        {
            if (MacOSRadioButton.State.Equals(NSCellStateValue.On))
            {
                WindowsRadioButton.State = NSCellStateValue.Off;
            }
        }

        /// <summary>
        /// Mirror of the MacOS handler: Windows on turns MacOS off, and nothing is done when
        /// Windows is turned off.
        /// </summary>
        [Action("WindowsRadioButtonClicked:")]
        void WindowsRadioButtonClicked(NSObject sender)
        {
            if (WindowsRadioButton.State.Equals(NSCellStateValue.On))
            {
                MacOSRadioButton.State = NSCellStateValue.Off;
            }
        }

        /// <summary>
        /// Disposes each outlet and sets it to null, so a second call skips everything already
        /// released.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (AdvancedPasswordButton != null)
            {
                AdvancedPasswordButton.Dispose();
                AdvancedPasswordButton = null;
            }

            if (ApiHostnameLabel != null)
            {
                ApiHostnameLabel.Dispose();
                ApiHostnameLabel = null;
            }

            if (ApiHostnameTextField != null)
            {
                ApiHostnameTextField.Dispose();
                ApiHostnameTextField = null;
            }

            if (BuyNowUrlLabel != null)
            {
                BuyNowUrlLabel.Dispose();
                BuyNowUrlLabel = null;
            }

            if (BuyNowUrlTextField != null)
            {
                BuyNowUrlTextField.Dispose();
                BuyNowUrlTextField = null;
            }

            if (CharactersLabel != null)
            {
                CharactersLabel.Dispose();
                CharactersLabel = null;
            }

            if (CharactersStepper != null)
            {
                CharactersStepper.Dispose();
                CharactersStepper = null;
            }

            if (ColorLabel != null)
            {
                ColorLabel.Dispose();
                ColorLabel = null;
            }

            if (ColorWell != null)
            {
                ColorWell.Dispose();
                ColorWell = null;
            }

            if (CustomizationMainStackView != null)
            {
                CustomizationMainStackView.Dispose();
                CustomizationMainStackView = null;
            }

            if (ExpertModeRadioButton != null)
            {
                ExpertModeRadioButton.Dispose();
                ExpertModeRadioButton = null;
            }

            if (GenerateClientButton != null)
            {
                GenerateClientButton.Dispose();
                GenerateClientButton = null;
            }

            if (LiteModeRadioButton != null)
            {
                LiteModeRadioButton.Dispose();
                LiteModeRadioButton = null;
            }

            if (LogoLabel != null)
            {
                LogoLabel.Dispose();
                LogoLabel = null;
            }

            if (LogoPathControlWidget != null)
            {
                LogoPathControlWidget.Dispose();
                LogoPathControlWidget = null;
            }

            if (MacOSRadioButton != null)
            {
                MacOSRadioButton.Dispose();
                MacOSRadioButton = null;
            }

            if (ModeLabel != null)
            {
                ModeLabel.Dispose();
                ModeLabel = null;
            }

            if (OperatingSystemLabel != null)
            {
                OperatingSystemLabel.Dispose();
                OperatingSystemLabel = null;
            }

            if (PasswordCharactersNumberTextField != null)
            {
                PasswordCharactersNumberTextField.Dispose();
                PasswordCharactersNumberTextField = null;
            }

            if (PasswordLabel != null)
            {
                PasswordLabel.Dispose();
                PasswordLabel = null;
            }

            if (ProductNameLabel != null)
            {
                ProductNameLabel.Dispose();
                ProductNameLabel = null;
            }

            if (ProductNameTextField != null)
            {
                ProductNameTextField.Dispose();
                ProductNameTextField = null;
            }

            if (SubtitleLabel != null)
            {
                SubtitleLabel.Dispose();
                SubtitleLabel = null;
            }

            if (SubtitleStackView != null)
            {
                SubtitleStackView.Dispose();
                SubtitleStackView = null;
            }

            if (SubtitleTextField != null)
            {
                SubtitleTextField.Dispose();
                SubtitleTextField = null;
            }

            if (WindowsRadioButton != null)
            {
                WindowsRadioButton.Dispose();
                WindowsRadioButton = null;
            }

            if (ClientURLTextField != null)
            {
                ClientURLTextField.Dispose();
                ClientURLTextField = null;
            }

            if (CopyUrlButton != null)
            {
                CopyUrlButton.Dispose();
                CopyUrlButton = null;
            }
        }
    }
}
