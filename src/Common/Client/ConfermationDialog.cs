using System;
using AppKit;
using Foundation;

namespace Common.Client
{
    /// <summary>
    /// A modal alert that asks for a confirmation.
    /// </summary>
    public static class ConfermationDialog
    {
        /// <summary>
        /// Shows title and message with an OK button, and a Cancel button when style is 2, then
        /// hands the response of the button pressed, as text (see Common.Constants.MapToMacNSAlertStyle),
        /// to onButton; a response of no button goes to onOther with the alert's window.
        /// </summary>
        public static void ConfermationDialogWithName(string title, string message, int style, string okText, string cancelText, NSAlertStyle alertStyle, bool showsHelp, Action<string> onButton, Action<NSObject> onOther)
        {
            var alert = new NSAlert
            {
                AlertStyle = alertStyle,
                MessageText = title,
                InformativeText = message
            };
            alert.AddButton(okText);
            if (style == 2)
                alert.AddButton(cancelText);
            nint response = alert.RunModal();
            if (response >= Common.Constants.MapToMacNSAlertStyle(AlertButtonReturnType.First) && response < Common.Constants.MapToMacNSAlertStyle(AlertButtonReturnType.First) + style)
                onButton?.Invoke(response.ToString());
            else
                onOther?.Invoke(alert.Window);
        }
    }
}
