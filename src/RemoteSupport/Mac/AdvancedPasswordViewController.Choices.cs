/*
 * Drives the advanced password dialog. It loads saved customization, from the temporary payload
 * file or else from CustomizationHelper.Info, into four can-contain boxes, four must-contain boxes
 * and a persistence box, then shows a sample password built from those boxes. Each click handler
 * applies two rules before refreshing the preview: a click never leaves all four can-contain boxes
 * off, and a click never leaves a must-contain box on while its matching can-contain box is off.
 * Save copies the final states into the internal fields, posts them under AdvancedPasswordClosed
 * as a numbered dictionary, and closes the window. Labels are re-translated whenever a
 * LanguageChanged notification arrives.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;
using Newtonsoft.Json;
using System.IO;
using Common.Client.Helpers;
using Common.Client.Models;
using Serilog;
using Common.Client;
using System.Collections.Generic;
using Common.Models;
using RemoteSupport.Mac.Helpers;

namespace RemoteSupport.Mac
{
    public partial class AdvancedPasswordViewController : NSViewController
    {
        /// <summary>
        /// Default notification center, used here only to listen for LanguageChanged; Save posts
        /// through NSNotificationCenter.DefaultCenter directly.
        /// </summary>
        private readonly NSNotificationCenter _observer = NSNotificationCenter.DefaultCenter;
        /// <summary>
        /// Customization read once in ViewDidLoad and read again by GeneratePreview for the length.
        /// The null-conditional reads fall back to per-box defaults when it, or one of its
        /// dictionaries, is null.
        /// </summary>
        private CustomizationInfo Settings;
        /// <summary>
        /// Filled by Save from the can-contain boxes and keyed by PasswordElement; it stays null
        /// until Save runs.
        /// </summary>
        internal Dictionary<PasswordElement, bool> PasswordCanContainSettings;
        /// <summary>
        /// Filled by Save from the must-contain boxes, with the same keys as the can-contain
        /// dictionary.
        /// </summary>
        internal Dictionary<PasswordElement, bool> PasswordMustContainSettings;
        /// <summary>
        /// Persistence box state captured by Save, alongside the two dictionaries.
        /// </summary>
        internal bool CheckboxPasswordPersistentState;
        /// <summary>
        /// The Activated handlers of the "can contain" boxes, kept so that a click can detach and
        /// attach the same handler around a state it sets in code.
        /// </summary>
        private EventHandler canContainLowercaseHandler, canContainUppercaseHandler, canContainNumbersHandler, canContainSpecialCharsHandler;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            SetTranslations();

            // When the temporary custom-info file exists, its JSON takes precedence over
            // CustomizationHelper.Info and is deserialized into a CustomizationInfo.
            Settings = File.Exists(ExeCustomPayload.TempCustomInfosFilePath) ? JsonConvert.DeserializeObject<CustomizationInfo>(File.ReadAllText(ExeCustomPayload.TempCustomInfosFilePath)) : CustomizationHelper.Info;
            // A null Settings or a null dictionary leaves the nullable bool without a value, so
            // the fallback applies. Lowercase and special chars then start off, uppercase and
            // numbers start on, and every must-contain box starts off.
            CheckboxCanContainLowercase.State = (Settings?.PasswordCanContain?[PasswordElement.CharsLower]).ToNSCellState(false.ToNSCellState());
            CheckboxCanContainUppercase.State = (Settings?.PasswordCanContain?[PasswordElement.CharsUpper]).ToNSCellState(true.ToNSCellState());
            CheckboxCanContainNumbers.State = (Settings?.PasswordCanContain?[PasswordElement.Numbers]).ToNSCellState(true.ToNSCellState());
            CheckboxCanContainSpecialChars.State = (Settings?.PasswordCanContain?[PasswordElement.SpecialChars]).ToNSCellState(false.ToNSCellState());
            CheckboxMustContainLowercase.State = (Settings?.PasswordMustContainAtLeast?[PasswordElement.CharsLower]).ToNSCellState(false.ToNSCellState());
            CheckboxMustContainUppercase.State = (Settings?.PasswordMustContainAtLeast?[PasswordElement.CharsUpper]).ToNSCellState(false.ToNSCellState());
            CheckboxMustContainNumbers.State = (Settings?.PasswordMustContainAtLeast?[PasswordElement.Numbers]).ToNSCellState(false.ToNSCellState());
            CheckboxMustContainSpecialChars.State = (Settings?.PasswordMustContainAtLeast?[PasswordElement.SpecialChars]).ToNSCellState(false.ToNSCellState());
            // A null Settings falls back to CustomizationInfo.DefaultIsPasswordPersistent.
            CheckboxPasswordPersistent.State = (Settings?.IsPasswordPersistent).ToNSCellState(CustomizationInfo.DefaultIsPasswordPersistent ? NSCellStateValue.On : NSCellStateValue.Off);
            // The preview is built only after every box holds its loaded state, because
            // GeneratePreview reads the boxes.
            LabelPreviewContent.StringValue = GeneratePreview();

            // The can-contain lambdas are stored in fields so the click methods can remove and
            // re-add exactly this delegate. The must-contain lambdas are not stored because
            // nothing detaches them.
            CheckboxCanContainLowercase.Activated += canContainLowercaseHandler = (s, e) => CheckboxCanContainLowercase_Click(s);
            CheckboxCanContainUppercase.Activated += canContainUppercaseHandler = (s, e) => CheckboxCanContainUppercase_Click(s);
            CheckboxCanContainNumbers.Activated += canContainNumbersHandler = (s, e) => CheckboxCanContainNumbers_Click(s);
            CheckboxCanContainSpecialChars.Activated += canContainSpecialCharsHandler = (s, e) => CheckboxCanContainSpecialChars_Click(s);
            CheckboxMustContainLowercase.Activated += (s, e) => CheckboxMustContainLowercase_Click(s);
            CheckboxMustContainUppercase.Activated += (s, e) => CheckboxMustContainUppercase_Click(s);
            CheckboxMustContainNumbers.Activated += (s, e) => CheckboxMustContainNumbers_Click(s);
            CheckboxMustContainSpecialChars.Activated += (s, e) => CheckboxMustContainSpecialChars_Click(s);
            // The notification may be delivered on the posting thread, so the labels are updated
            // through InvokeOnMainThread.
            _observer.AddObserver((NSString)Translations.LanguageChanged, _ => {
                Log.Debug(Translations.LanguageChangeReceived);
                InvokeOnMainThread(() => SetTranslations());
            });
        }

        /// <summary>
        /// Sets every visible string from the SystemPwMaintenance section; it runs on load and
        /// again on each language change.
        /// </summary>
        private void SetTranslations()
        {
            LabelPasswordsCanContain.StringValue = Lang.Translate(Translations.SystemPwMaintenance, Translations.PwCanContain);
            LabelPasswordsMustContain.StringValue = Lang.Translate(Translations.SystemPwMaintenance, Translations.PwMustContain);
            CheckboxPasswordPersistent.Title = Lang.Translate(Translations.SystemPwMaintenance, Translations.PersistentPasswordPlaceholder);
            ButtonSaveAdvancedPassword.Title = Lang.Translate(Translations.SystemPwMaintenance, Translations.Save);
            LabelPreview.StringValue = Lang.Translate(Translations.SystemPwMaintenance, Translations.Preview);
            Title = Lang.Translate(Translations.SystemPwMaintenance, Translations.SystemPwMaintenance);
        }

        /// <summary>
        /// The length always comes from Settings (its default when Settings is null), and only the
        /// character rules come from the boxes.
        /// Save passes the same eight flags, in the same order, as can-contain then must-contain
        /// for lowercase, uppercase, numbers and special chars.
        /// </summary>
        private string GeneratePreview() => Password.Generate(Settings?.PasswordLength ?? CustomizationInfo.DefaultPasswordLength, CheckboxCanContainLowercase.State.ToBool(),
                                                               CheckboxCanContainUppercase.State.ToBool(),
                                                               CheckboxCanContainNumbers.State.ToBool(),
                                                               CheckboxCanContainSpecialChars.State.ToBool(),
                                                               CheckboxMustContainLowercase.State.ToBool(),
                                                               CheckboxMustContainUppercase.State.ToBool(),
                                                               CheckboxMustContainNumbers.State.ToBool(),
                                                               CheckboxMustContainSpecialChars.State.ToBool());

        /// <summary>
        /// If this click turned off the last checked can-contain box, lowercase is switched back
        /// on. Example: only lowercase is on and the user unchecks it, so all four read off,
        /// lowercase is set on again, and the second check then leaves its must box alone.
        /// </summary>
        private void CheckboxCanContainLowercase_Click(object sender)
        {
            // Checks if "CheckboxCanContainLowercase" state is false and every other CheckboxCanContain state is false
            if (!CheckboxCanContainLowercase.State.ToBool() && !CheckboxCanContainUppercase.State.ToBool() && !CheckboxCanContainNumbers.State.ToBool() && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                // Sets CheckboxCanContainLowercase state to true
                CheckboxCanContainLowercase.Activated -= canContainLowercaseHandler;
                // The handler is detached while the state is set in code and re-attached
                // afterwards, so this method is not attached during the assignment.
                CheckboxCanContainLowercase.State = true.ToNSCellState();
                CheckboxCanContainLowercase.Activated += canContainLowercaseHandler;
            }
            // Checks if "CheckboxCanContainLowercase" state is false
            if (!CheckboxCanContainLowercase.State.ToBool())
            {
                // A type that cannot appear cannot be required, so its must-contain box is
                // cleared.
                CheckboxMustContainLowercase.State = false.ToNSCellState();
            }
            // Sets LabelPreviewContent stringValue to generated password
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Same rule as for lowercase: when this click leaves no can-contain box checked, uppercase
        /// is switched back on.
        /// </summary>
        private void CheckboxCanContainUppercase_Click(object sender)
        {
            // Checks if every CheckboxCanContain state is false
            if (!CheckboxCanContainLowercase.State.ToBool() && !CheckboxCanContainUppercase.State.ToBool() && !CheckboxCanContainNumbers.State.ToBool() && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                // Sets CheckboxCanContainUppercase state to true
                CheckboxCanContainUppercase.Activated -= canContainUppercaseHandler;
                // Set with its own handler detached, as in the lowercase method.
                CheckboxCanContainUppercase.State = true.ToNSCellState();
                CheckboxCanContainUppercase.Activated += canContainUppercaseHandler;
            }
            // Checks if "CheckboxCanContainUppercase" state is false
            if (!CheckboxCanContainUppercase.State.ToBool())
            {
                // Clears the uppercase must box once uppercase is no longer allowed.
                CheckboxMustContainUppercase.State = false.ToNSCellState();
            }
            // Sets LabelPreviewContent stringValue to generated password
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Same rule again: when this click leaves no can-contain box checked, numbers is switched
        /// back on.
        /// </summary>
        private void CheckboxCanContainNumbers_Click(object sender)
        {
            // Checks if every CheckboxCanContain state is false
            if (!CheckboxCanContainLowercase.State.ToBool() && !CheckboxCanContainUppercase.State.ToBool() && !CheckboxCanContainNumbers.State.ToBool() && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                // Sets CheckboxCanContainNumbers state to true
                CheckboxCanContainNumbers.Activated -= canContainNumbersHandler;
                CheckboxCanContainNumbers.State = true.ToNSCellState();
                CheckboxCanContainNumbers.Activated += canContainNumbersHandler;
            }
            // Checks if "CheckboxCanContainNumbers" state is false
            if (!CheckboxCanContainNumbers.State.ToBool())
            {
                // Clears the numbers must box once numbers are no longer allowed.
                CheckboxMustContainNumbers.State = false.ToNSCellState();
            }
            // Sets LabelPreviewContent stringValue to generated password
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Same rule again: when this click leaves no can-contain box checked, special chars is
        /// switched back on.
        /// </summary>
        private void CheckboxCanContainSpecialChars_Click(object sender)
        {
            // Checks if every CheckboxCanContain state is false
            if (!CheckboxCanContainLowercase.State.ToBool() && !CheckboxCanContainUppercase.State.ToBool() && !CheckboxCanContainNumbers.State.ToBool() && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                // Sets CheckboxCanContainSpecialChars state to true
                CheckboxCanContainSpecialChars.Activated -= canContainSpecialCharsHandler;
                CheckboxCanContainSpecialChars.State = true.ToNSCellState();
                CheckboxCanContainSpecialChars.Activated += canContainSpecialCharsHandler;
            }
            // Checks if "CheckboxCanContainSpecialChars" state is false
            if (!CheckboxCanContainSpecialChars.State.ToBool())
            {
                // Clears the special-chars must box once special chars are no longer allowed.
                CheckboxMustContainSpecialChars.State = false.ToNSCellState();
            }
            // Sets LabelPreviewContent stringValue to generated password
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Requiring a type implies allowing it. Checking this box while lowercase is not allowed
        /// turns lowercase on, while unchecking it changes no other box.
        /// </summary>
        private void CheckboxMustContainLowercase_Click(object sender)
        {
            // Checks if "CheckboxMustContainLowercase" state is true and "CheckboxCanContainLowercase" state is false
            if (CheckboxMustContainLowercase.State.ToBool() && !CheckboxCanContainLowercase.State.ToBool())
            {
                // Sets CheckboxCanContainLowercase state to true
                CheckboxCanContainLowercase.Activated -= canContainLowercaseHandler;
                // Set with the can-contain handler detached, as in the can-contain click methods.
                CheckboxCanContainLowercase.State = true.ToNSCellState();
                CheckboxCanContainLowercase.Activated += canContainLowercaseHandler;
            }
            // Sets LabelPreviewContent stringValue to generated password
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Checking this box while uppercase is not allowed turns uppercase on; unchecking it
        /// changes no other box.
        /// </summary>
        private void CheckboxMustContainUppercase_Click(object sender)
        {
            // Checks if "CheckboxMustContainUppercase" state is true and "CheckboxCanContainUppercase" state is false
            if (CheckboxMustContainUppercase.State.ToBool() && !CheckboxCanContainUppercase.State.ToBool())
            {
                // Sets CheckboxCanContainUppercase state to true
                CheckboxCanContainUppercase.Activated -= canContainUppercaseHandler;
                CheckboxCanContainUppercase.State = true.ToNSCellState();
                CheckboxCanContainUppercase.Activated += canContainUppercaseHandler;
            }
            // Sets LabelPreviewContent stringValue to generated password
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Checking this box while numbers are not allowed turns numbers on; unchecking it changes
        /// no other box.
        /// </summary>
        private void CheckboxMustContainNumbers_Click(object sender)
        {
            // Checks if "CheckboxMustContainNumbers" state is true and "CheckboxCanContainNumbers" state is false
            if (CheckboxMustContainNumbers.State.ToBool() && !CheckboxCanContainNumbers.State.ToBool())
            {
                // Sets CheckboxCanContainNumbers state to true
                CheckboxCanContainNumbers.Activated -= canContainNumbersHandler;
                CheckboxCanContainNumbers.State = true.ToNSCellState();
                CheckboxCanContainNumbers.Activated += canContainNumbersHandler;
            }
            // Sets LabelPreviewContent stringValue to generated password
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Checking this box while special chars are not allowed turns special chars on; unchecking
        /// it changes no other box.
        /// </summary>
        private void CheckboxMustContainSpecialChars_Click(object sender)
        {
            // Checks if "CheckboxMustContainSpecialChars" state is true and "CheckboxCanContainSpecialChars" state is false
            if (CheckboxMustContainSpecialChars.State.ToBool() && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                // Sets CheckboxCanContainSpecialChars state to true
                CheckboxCanContainSpecialChars.Activated -= canContainSpecialCharsHandler;
                CheckboxCanContainSpecialChars.State = true.ToNSCellState();
                CheckboxCanContainSpecialChars.Activated += canContainSpecialCharsHandler;
            }
            // Sets LabelPreviewContent stringValue to generated password
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Captures the final box states twice: as typed dictionaries in the internal fields, and
        /// as a numbered dictionary sent with the notification.
        /// </summary>
        partial void ButtonSaveAdvancedPasswordClicked(NSObject sender)
        {
            PasswordCanContainSettings = new Dictionary<PasswordElement, bool>
            {
                { PasswordElement.CharsLower, CheckboxCanContainLowercase.State.ToBool() },
                { PasswordElement.CharsUpper, CheckboxCanContainUppercase.State.ToBool() },
                { PasswordElement.Numbers, CheckboxCanContainNumbers.State.ToBool() },
                { PasswordElement.SpecialChars, CheckboxCanContainSpecialChars.State.ToBool() }
            };
            PasswordMustContainSettings = new Dictionary<PasswordElement, bool>
            {
                { PasswordElement.CharsLower, CheckboxMustContainLowercase.State.ToBool() },
                { PasswordElement.CharsUpper, CheckboxMustContainUppercase.State.ToBool() },
                { PasswordElement.Numbers, CheckboxMustContainNumbers.State.ToBool() },
                { PasswordElement.SpecialChars, CheckboxMustContainSpecialChars.State.ToBool() }
            };
            // Set together with the two dictionaries before the notification is posted, so all
            // three fields hold the saved choices by the time observers run.
            CheckboxPasswordPersistentState = CheckboxPasswordPersistent.State.ToBool();
            // Keys 0 to 3 are can-contain and 4 to 7 are must-contain, each in the order
            // lowercase, uppercase, numbers, special chars, and key 8 is persistence. A receiver
            // reads values by these numbers, so the order must not change. Example: with only
            // uppercase and numbers allowed, nothing required and persistence off, keys 1 and 2
            // are true and all others are false.
            NSDictionary message = new NSMutableDictionary<NSNumber, NSNumber>
            {
                { (NSNumber)0, (NSNumber)CheckboxCanContainLowercase.State.ToBool() },
                { (NSNumber)1, (NSNumber)CheckboxCanContainUppercase.State.ToBool() },
                { (NSNumber)2, (NSNumber)CheckboxCanContainNumbers.State.ToBool() },
                { (NSNumber)3, (NSNumber)CheckboxCanContainSpecialChars.State.ToBool() },
                { (NSNumber)4, (NSNumber)CheckboxMustContainLowercase.State.ToBool() },
                { (NSNumber)5, (NSNumber)CheckboxMustContainUppercase.State.ToBool() },
                { (NSNumber)6, (NSNumber)CheckboxMustContainNumbers.State.ToBool() },
                { (NSNumber)7, (NSNumber)CheckboxMustContainSpecialChars.State.ToBool() },
                { (NSNumber)8, (NSNumber)CheckboxPasswordPersistent.State.ToBool() }
            };
            // The notification object is null, so the states travel only in the userInfo
            // dictionary. NSNotificationCenter delivers synchronously, so observers have run
            // before the window closes.
            NSNotificationCenter.DefaultCenter.PostNotificationName(Translations.AdvancedPasswordClosed, null, message);
            // If the view or its window is null, nothing is closed.
            View?.Window?.Close();
        }
    }
}
