/*
 * Keeps a set of password-rule checkboxes consistent and refreshes a preview label after each
 * change. Event handlers forward to eight Changed methods, one per element for the can-contain set
 * and one per element for the must-contain set. A can-contain change re-checks its own box if all
 * four can boxes are off, then clears the paired must box if its can box is off; checking a must
 * box forces its can box on. The preview is rebuilt last, so it reflects any correction.
 * Translations are reapplied on the main thread when a notification arrives.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using RemoteSupport.Mac.Helpers;
using Serilog;

namespace RemoteSupport.Mac
{
    public partial class AdvancedPasswordViewController : NSViewController
    {
        internal Dictionary<Common.Models.PasswordElement, bool> canContainElements;
        internal Dictionary<Common.Models.PasswordElement, bool> mustContainElements;
        internal bool isPasswordPersistent;
        /// <summary>
        /// Captured once, when the controller is constructed, from the process-wide default center.
        /// </summary>
        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
        #region Constructors

        // Called when created from unmanaged code
        public AdvancedPasswordViewController(IntPtr handle) : base(handle)
        {
        }

        #endregion

        /// <summary>
        /// InvokeOnMainThread queues SetTranslations onto the main thread, where AppKit views have
        /// to be updated, whatever thread posted the notification; the notification itself is only
        /// logged, not inspected.
        /// </summary>
        private void NotificationReceived(Foundation.NSNotification notification)
        {
            Log.Debug(a.bn.뇬());
            InvokeOnMainThread(SetTranslations);
        }

        /// <summary>
        /// Each click handler from here down discards its EventArgs and passes the sender to the
        /// matching Changed method, so every route into a checkbox change runs the same rule
        /// checks.
        /// </summary>
        private void CanContainLowercaseActivated(object sender, EventArgs e)
        {
            CanContainLowercaseChanged(sender);
        }

        private void CanContainUppercaseActivated(object sender, EventArgs e)
        {
            CanContainUppercaseChanged(sender);
        }

        private void CanContainNumbersActivated(object sender, EventArgs e)
        {
            CanContainNumbersChanged(sender);
        }

        private void CanContainSpecialCharsActivated(object sender, EventArgs e)
        {
            CanContainSpecialCharsChanged(sender);
        }

        private void MustContainLowercaseActivated(object sender, EventArgs e)
        {
            MustContainLowercaseChanged(sender);
        }

        private void MustContainUppercaseActivated(object sender, EventArgs e)
        {
            MustContainUppercaseChanged(sender);
        }

        private void MustContainNumbersActivated(object sender, EventArgs e)
        {
            MustContainNumbersChanged(sender);
        }

        private void MustContainSpecialCharsActivated(object sender, EventArgs e)
        {
            MustContainSpecialCharsChanged(sender);
        }

        /// <summary>
        /// The Detached and Attached variants, with or without ByRequirement, call the same Changed
        /// method as the click handler, so the rules run identically however the state change is
        /// signalled.
        /// </summary>
        private void CanContainLowercaseDetached(object sender, EventArgs e)
        {
            CanContainLowercaseChanged(sender);
        }

        private void CanContainLowercaseAttached(object sender, EventArgs e)
        {
            CanContainLowercaseChanged(sender);
        }

        private void CanContainUppercaseDetached(object sender, EventArgs e)
        {
            CanContainUppercaseChanged(sender);
        }

        private void CanContainUppercaseAttached(object sender, EventArgs e)
        {
            CanContainUppercaseChanged(sender);
        }

        private void CanContainNumbersDetached(object sender, EventArgs e)
        {
            CanContainNumbersChanged(sender);
        }

        private void CanContainNumbersAttached(object sender, EventArgs e)
        {
            CanContainNumbersChanged(sender);
        }

        private void CanContainSpecialCharsDetached(object sender, EventArgs e)
        {
            CanContainSpecialCharsChanged(sender);
        }

        private void CanContainSpecialCharsAttached(object sender, EventArgs e)
        {
            CanContainSpecialCharsChanged(sender);
        }

        private void CanContainLowercaseDetachedByRequirement(object sender, EventArgs e)
        {
            CanContainLowercaseChanged(sender);
        }

        private void CanContainLowercaseAttachedByRequirement(object sender, EventArgs e)
        {
            CanContainLowercaseChanged(sender);
        }

        private void CanContainUppercaseDetachedByRequirement(object sender, EventArgs e)
        {
            CanContainUppercaseChanged(sender);
        }

        private void CanContainUppercaseAttachedByRequirement(object sender, EventArgs e)
        {
            CanContainUppercaseChanged(sender);
        }

        private void CanContainNumbersDetachedByRequirement(object sender, EventArgs e)
        {
            CanContainNumbersChanged(sender);
        }

        private void CanContainNumbersAttachedByRequirement(object sender, EventArgs e)
        {
            CanContainNumbersChanged(sender);
        }

        private void CanContainSpecialCharsDetachedByRequirement(object sender, EventArgs e)
        {
            CanContainSpecialCharsChanged(sender);
        }

        private void CanContainSpecialCharsAttachedByRequirement(object sender, EventArgs e)
        {
            CanContainSpecialCharsChanged(sender);
        }

        /// <summary>
        /// The sender is not used; every decision reads the live checkbox states. Example: with
        /// only lowercase checked, the user unchecks it; all four can boxes read off, so lowercase
        /// is turned back on, the second check then finds it on, must-contain lowercase is left
        /// alone, and the preview is rebuilt.
        /// </summary>
        private void CanContainLowercaseChanged(object sender)
        {
            // Enabeling a password type when none of the single elements is checked, automatically activated lowercase chars
            if (!CheckboxCanContainLowercase.State.ToBool()
                && !CheckboxCanContainUppercase.State.ToBool()
                && !CheckboxCanContainNumbers.State.ToBool()
                && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                // The handler is taken off Activated for the duration of the programmatic State
                // write and put back afterwards, so it stays subscribed once, as before.
                CheckboxCanContainLowercase.Activated -= canContainLowercaseHandler;
                CheckboxCanContainLowercase.State = NSCellStateValue.On;
                CheckboxCanContainLowercase.Activated += canContainLowercaseHandler;
            }

            // requirement => can contain gets unchecked => must contain also gets unchecked
            if (!CheckboxCanContainLowercase.State.ToBool())
            {
                // A must-contain element whose can box is off could never be satisfied, so the
                // must box is cleared whenever this element's can box ends up off after the
                // restore step above.
                CheckboxMustContainLowercase.State = NSCellStateValue.Off;
            }

            // Update AdvancedPasswordPreview Label
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Same rules as the lowercase method, applied to uppercase: the box re-checked when all
        /// four can boxes are off is the uppercase one, so the element the user just tried to clear
        /// is the one restored.
        /// </summary>
        private void CanContainUppercaseChanged(object sender)
        {
            // Enabeling a password type when none of the single elements is checked, automatically activated uppercase chars
            if (!CheckboxCanContainLowercase.State.ToBool()
                && !CheckboxCanContainUppercase.State.ToBool()
                && !CheckboxCanContainNumbers.State.ToBool()
                && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                CheckboxCanContainUppercase.Activated -= canContainUppercaseHandler;
                CheckboxCanContainUppercase.State = NSCellStateValue.On;
                CheckboxCanContainUppercase.Activated += canContainUppercaseHandler;
            }

            // requirement could not be longer satisfied => must contain also gets unchecked => should have been disabled
            if (!CheckboxCanContainUppercase.State.ToBool())
            {
                CheckboxMustContainUppercase.State = NSCellStateValue.Off;
            }

            // Update AdvancedPasswordPreview Label
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Numbers variant. Example: numbers and special chars are both checked and the user
        /// unchecks numbers; special chars is still on, so nothing is restored, and must-contain
        /// numbers is cleared.
        /// </summary>
        private void CanContainNumbersChanged(object sender)
        {
            // Enabeling a password type when none of the single elements is checked, automatically activated numbers
            if (!CheckboxCanContainLowercase.State.ToBool()
                && !CheckboxCanContainUppercase.State.ToBool()
                && !CheckboxCanContainNumbers.State.ToBool()
                && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                CheckboxCanContainNumbers.Activated -= canContainNumbersHandler;
                CheckboxCanContainNumbers.State = NSCellStateValue.On;
                CheckboxCanContainNumbers.Activated += canContainNumbersHandler;
            }

            // requirement could not be longer satisfied => must contain also gets unchecked => should have been disabled
            if (!CheckboxCanContainNumbers.State.ToBool())
            {
                CheckboxMustContainNumbers.State = NSCellStateValue.Off;
            }

            // Update AdvancedPasswordPreview Label
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Special-characters variant with the two checks in the same order: the all-off restore
        /// runs first, so the follow-up check sees a restored box as on and keeps must-contain
        /// special chars as it was.
        /// </summary>
        private void CanContainSpecialCharsChanged(object sender)
        {
            // Enabeling a password type when none of the single elements is checked, automatically activated special chars
            if (!CheckboxCanContainLowercase.State.ToBool()
                && !CheckboxCanContainUppercase.State.ToBool()
                && !CheckboxCanContainNumbers.State.ToBool()
                && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                CheckboxCanContainSpecialChars.Activated -= canContainSpecialCharsHandler;
                CheckboxCanContainSpecialChars.State = NSCellStateValue.On;
                CheckboxCanContainSpecialChars.Activated += canContainSpecialCharsHandler;
            }

            // requirement could not be longer satisfied => must contain also gets unchecked => should have been disabled
            if (!CheckboxCanContainSpecialChars.State.ToBool())
            {
                CheckboxMustContainSpecialChars.State = NSCellStateValue.Off;
            }

            // Update AdvancedPasswordPreview Label
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Only the checking direction is enforced. Checking must-contain lowercase while
        /// can-contain lowercase is off turns the can box on; unchecking the must box leaves the
        /// can box as it is. Example: can is off and the user checks must, so the can box becomes
        /// on before the preview is rebuilt.
        /// </summary>
        private void MustContainLowercaseChanged(object sender)
        {
            // Enable lowercase password element as much as passwords must be contain this
            if (CheckboxMustContainLowercase.State.ToBool()
                && !CheckboxCanContainLowercase.State.ToBool())
            {
                CheckboxCanContainLowercase.Activated -= canContainLowercaseHandler;
                CheckboxCanContainLowercase.State = NSCellStateValue.On;
                CheckboxCanContainLowercase.Activated += canContainLowercaseHandler;
            }

            // Update AdvancedPasswordPreview Label
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Uppercase counterpart of MustContainLowercaseChanged; a must box checked while its can
        /// box is already on changes nothing but the preview.
        /// </summary>
        private void MustContainUppercaseChanged(object sender)
        {
            // Enable uppercase password element as much as passwords must be contain this
            if (CheckboxMustContainUppercase.State.ToBool()
                && !CheckboxCanContainUppercase.State.ToBool())
            {
                CheckboxCanContainUppercase.Activated -= canContainUppercaseHandler;
                CheckboxCanContainUppercase.State = NSCellStateValue.On;
                CheckboxCanContainUppercase.Activated += canContainUppercaseHandler;
            }

            // Update AdvancedPasswordPreview Label
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Numbers counterpart; the preview is refreshed on every call, including when the must box
        /// has just been cleared.
        /// </summary>
        private void MustContainNumbersChanged(object sender)
        {
            // Enable number password element as much as passwords must be contain this
            if (CheckboxMustContainNumbers.State.ToBool()
                && !CheckboxCanContainNumbers.State.ToBool())
            {
                CheckboxCanContainNumbers.Activated -= canContainNumbersHandler;
                CheckboxCanContainNumbers.State = NSCellStateValue.On;
                CheckboxCanContainNumbers.Activated += canContainNumbersHandler;
            }

            // Update AdvancedPasswordPreview Label
            LabelPreviewContent.StringValue = GeneratePreview();
        }

        /// <summary>
        /// Special-characters counterpart. Together with the can-side methods, this ensures that
        /// after each call no must box stays checked while its can box is off, for the element
        /// being handled.
        /// </summary>
        private void MustContainSpecialCharsChanged(object sender)
        {
            // Enable specialChar password element as much as passwords must be contain this
            if (CheckboxMustContainSpecialChars.State.ToBool()
                && !CheckboxCanContainSpecialChars.State.ToBool())
            {
                CheckboxCanContainSpecialChars.Activated -= canContainSpecialCharsHandler;
                CheckboxCanContainSpecialChars.State = NSCellStateValue.On;
                CheckboxCanContainSpecialChars.Activated += canContainSpecialCharsHandler;
            }

            // Update AdvancedPasswordPreview Label
            LabelPreviewContent.StringValue = GeneratePreview();
        }
    }
}
