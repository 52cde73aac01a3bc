namespace Common.Client.Models
{
    /// <summary>
    /// What the viewer's mouse did on the remote screen.
    /// </summary>
    public enum MouseAction
    {
        None,
        Move,
        LeftDown,
        LeftUp,
        RightDown,
        RightUp,
        MiddleDown,
        MiddleUp,
        ForwardDown,
        ForwardUp,
        BackDown,
        BackUp,
        ScrollUp,
        ScrollDown,
        ScrollForward,
        ScrollBack
    }
}
