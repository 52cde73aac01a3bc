using System.Collections.Generic;

namespace RemoteSupport.Mac.Models
{
    /// <summary>
    /// Translates the key codes of this Mac's keyboard into the virtual-key codes sent to the
    /// remote computer.
    /// </summary>
    public static class Keyboard
    {
        /// <summary>
        /// Mac key code → virtual-key code on the US layout: letters and digits map to their
        /// character ('A' = 0x41, '1' = 0x31), other keys to the matching control key.
        /// </summary>
        private static readonly (int MacKeyCode, int VirtualKey)[] UsLayout =
        {
            (0x00, 'A'), (0x0B, 'B'), (0x08, 'C'), (0x02, 'D'), (0x0E, 'E'), (0x03, 'F'), (0x05, 'G'),
            (0x04, 'H'), (0x22, 'I'), (0x26, 'J'), (0x28, 'K'), (0x25, 'L'), (0x2E, 'M'), (0x2D, 'N'),
            (0x1F, 'O'), (0x23, 'P'), (0x0C, 'Q'), (0x0F, 'R'), (0x01, 'S'), (0x11, 'T'), (0x20, 'U'),
            (0x09, 'V'), (0x0D, 'W'), (0x07, 'X'), (0x10, 'Y'), (0x06, 'Z'),
            (0x1D, '0'), (0x12, '1'), (0x13, '2'), (0x14, '3'), (0x15, '4'), (0x17, '5'), (0x16, '6'),
            (0x1A, '7'), (0x1C, '8'), (0x19, '9'),
            // Punctuation: ; = , - . / ` [ \ ] '
            (0x29, 0xBA), (0x18, 0xBB), (0x2B, 0xBC), (0x1B, 0xBD), (0x2F, 0xBE), (0x2C, 0xBF),
            (0x32, 0xC0), (0x21, 0xDB), (0x2A, 0xDC), (0x1E, 0xDD), (0x27, 0xDE),
            // Return, keypad Enter, Tab, Space, Delete (backspace), Escape
            (0x24, 0x0D), (0x4C, 0x0D), (0x30, 0x09), (0x31, 0x20), (0x33, 0x08), (0x35, 0x1B),
            // Command (Windows key), Shift, Caps Lock, Option (Alt), Control, right Shift/Option/Control
            (0x37, 0x5B), (0x38, 0xA0), (0x39, 0x14), (0x3A, 0xA4), (0x3B, 0xA2), (0x3C, 0xA1), (0x3D, 0xA5), (0x3E, 0xA3),
            // F1 … F12
            (0x7A, 0x70), (0x78, 0x71), (0x63, 0x72), (0x76, 0x73), (0x60, 0x74), (0x61, 0x75),
            (0x62, 0x76), (0x64, 0x77), (0x65, 0x78), (0x6D, 0x79), (0x67, 0x7A), (0x6F, 0x7B),
            // Home, Page Up, forward Delete, End, Page Down, arrows left/right/down/up
            (0x73, 0x24), (0x74, 0x21), (0x75, 0x2E), (0x77, 0x23), (0x79, 0x22),
            (0x7B, 0x25), (0x7C, 0x27), (0x7D, 0x28), (0x7E, 0x26),
        };

        /// <summary>The mapping in use, rebuilt when the keyboard changes.</summary>
        public static Dictionary<int, int> VirtualKeyMappings { get; set; } = BuildMappingDictionary();

        public static Dictionary<int, int> BuildMappingDictionary()
        {
            var mappings = new Dictionary<int, int>();
            foreach (var (macKeyCode, virtualKey) in UsLayout)
            {
                mappings[macKeyCode] = virtualKey;
            }
            return mappings;
        }
    }
}
