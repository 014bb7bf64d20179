using System;

namespace ManagedUI.Interop
{
    /// <summary>
    /// A referenced item (a linked parent, a selection) over the model that the host links under a
    /// name: built when read, and dropped when the host changes the link.
    /// </summary>
    internal static unsafe class HostLink
    {
        /// <summary>
        /// The held item, else the item over the host's link, built now; null when the host has no
        /// link, and once the owner's property destroyers have run.
        /// </summary>
        public static T Get<T>(ref T item, IObservableModelProxy* model, string name, bool destroyed, Func<IntPtr, T> create) where T : class
        {
            IObservableModelProxy* link;
            if (item == null && !destroyed && (link = model->GetLink(name)) != null)
            {
                item = create((IntPtr)link);
            }
            return item;
        }

        /// <summary>
        /// The host changed the link: the held item is cleared, then disposed; the next read builds
        /// the new one. A notice raised by a property destroyer changes nothing.
        /// </summary>
        public static void Changed<T>(ref T item, string propertyName, string name, bool destroyed) where T : class, IDisposable
        {
            if (propertyName == name && !destroyed)
            {
                T oldVal = item;
                item = null;
                oldVal?.Dispose();
            }
        }
    }
}
