namespace ManagedUI.Interop
{
    /// <summary>
    /// The drag-and-drop processor that the view fills in.
    /// </summary>
    public class DragDropProcessor
    {
    }
}
