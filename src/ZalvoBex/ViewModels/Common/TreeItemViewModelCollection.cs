/*
 * Thin subclass that takes the tree item collection interface pointer, reinterprets it as the
 * native collection type and hands it to the proxied collection, with either the default wrapping
 * or one supplied by the caller.
 */
using Cnc.Common.Observable;
using ManagedUI.Interop;
using System.Reflection;

#pragma warning disable 1591
#pragma warning disable 1573

namespace ZalvoBex.ViewModels.Common
{
    [DefaultMember("Item")]
    public class TreeItemViewModelCollection : ProxiedTreeItemCollection
    {
        #region ---- Constructors ----

        public unsafe TreeItemViewModelCollection(ITreeItemCollection* input)
            : base((NativeTreeCollection*)input)
        {
        }

        public unsafe TreeItemViewModelCollection(ITreeItemCollection* input, ProxiedTreeItemCollection.ProxyWrapping wrapping)
            : base((NativeTreeCollection*)input, wrapping, 0)
        {
        }

        #endregion
    }
}
