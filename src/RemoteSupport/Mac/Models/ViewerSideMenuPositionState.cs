namespace RemoteSupport.Mac.Models
{
    /// <summary>
    /// Position of the viewer's side menu, received as JSON.
    /// </summary>
    public class ViewerSideMenuPositionState
    {
    }
}
