using Cnc.Common.Observable;

namespace ManagedUI.Interop.DragDrop
{
    /// <summary>
    /// A tree item that takes drops: the marshaller hands the event to its host model.
    /// </summary>
    public interface IDropTarget
    {
        unsafe ITreeItem* RawNativeModel { get; }
    }

    /// <summary>
    /// A drag event as the view hands it on: the dragged data, and whether it was handled.
    /// </summary>
    public class DragEventArgsEx
    {
        public DragEventArgsEx(object data)
        {
            Data = data;
        }

        public object Data { get; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// Hands drag events to the target's host model as the commands DragOver and Drop.
    /// </summary>
    public static class CommandMarshaller
    {
        public static void DragOver(IDropTarget target, DragEventArgsEx e) => Send(target, "DragOver", e);

        public static void Drop(IDropTarget target, DragEventArgsEx e) => Send(target, "Drop", e);

        private static unsafe void Send(IDropTarget target, string command, DragEventArgsEx e)
        {
            ((IObservableModelProxy*)target.RawNativeModel)->Execute(command, e.Data);
            e.Handled = true;
        }
    }
}
