using System;

namespace Common.Client.Models
{
    /// <summary>
    /// A key of the viewer's keyboard with its modifiers, to be sent to the remote computer.
    /// </summary>
    public class KeyboardEventArgs : EventArgs
    {
        public bool IsDown { get; set; }
        public bool Control { get; set; }
        public bool Shift { get; set; }
        public bool Alt { get; set; }
        public bool Command { get; set; }
        public int Code { get; set; }
        public string Input { get; set; }
        public bool IsKeyLocked { get; set; }

        public override string ToString() =>
            $"Code={Code} Input={Input} IsDown={IsDown} Control={Control} Shift={Shift} Alt={Alt} Command={Command} IsKeyLocked={IsKeyLocked}";
    }
}
