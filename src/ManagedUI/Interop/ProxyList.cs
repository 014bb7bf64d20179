using System;
using System.Collections.ObjectModel;

namespace ManagedUI.Interop
{
    /// <summary>
    /// Keeps a list view model's items in step with its host list model.
    /// </summary>
    internal static unsafe class ProxyList
    {
        /// <summary>
        /// Attaches the items observer: a host insert inserts the wrapped item at its index, a host
        /// remove removes that item and disposes it.
        /// </summary>
        public static NativeInterop.NativeObserver* Follow<T>(void* list, ObservableCollection<T> items, Func<IntPtr, T> wrap)
        {
            return Module1.AttachItemsObserver((IObservableModelProxy*)list, (index, item, added) =>
            {
                if (added)
                {
                    items.Insert(index, wrap((IntPtr)item));
                }
                else
                {
                    T removed = items[index];
                    items.RemoveAt(index);
                    (removed as IDisposable)?.Dispose();
                }
            });
        }

        /// <summary>Wraps the host list's existing items, in order.</summary>
        public static void Fill<T>(void* list, ObservableCollection<T> items, Func<IntPtr, T> wrap)
        {
            IObservableModelProxy* model = (IObservableModelProxy*)list;
            for (int i = 0; i < model->Count; i++)
            {
                items.Add(wrap((IntPtr)model->GetItem(i)));
            }
        }

        /// <summary>
        /// Follows the named values list of an editor's model: each existing item, then each host
        /// insert, is reported as added, and each host remove as removed.
        /// </summary>
        public static NativeInterop.NativeObserver* FollowValues(IObservableModelProxy* model, string name, Action<IntPtr, bool> changed)
        {
            IObservableModelProxy* list = model->GetModel(name);
            for (int i = 0; i < list->Count; i++)
            {
                changed((IntPtr)list->GetItem(i), true);
            }
            return Module1.AttachItemsObserver(list, (index, item, added) => changed((IntPtr)item, added));
        }
    }
}
