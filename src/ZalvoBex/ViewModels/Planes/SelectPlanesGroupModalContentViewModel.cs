/*
 * Modal content that creates and owns its SelectPlanesGroupViewModel from a native planes-group
 * pointer. The TypedContent override returns this class's field, so the inherited Content yields
 * the instance made here rather than the base's m_Content. Dispose(true) disposes that child
 * before chaining to PlanesGroupModalContentBase.Dispose.
 */
namespace ZalvoBex.ViewModels.Planes
{
    using System;

    public class SelectPlanesGroupModalContentViewModel : global::ManagedUI.Interop.PlanesGroupModalContentBase
    {
        private global::ZalvoBex.ViewModels.Planes.SelectPlanesGroupViewModel m_TypedContent;

        public unsafe SelectPlanesGroupModalContentViewModel(Cnc.Planes.Observable.ISelectPlanesGroup* model)
        {
            // The same native pointer is passed straight to the child, which takes it into its own
            // model handle.
            m_TypedContent = new global::ZalvoBex.ViewModels.Planes.SelectPlanesGroupViewModel(model);
        }

        private void OnDispose()
        {
            // There is no disposed flag here, so every Dispose(true) call forwards to the child's
            // Dispose.
            var typedContent = this.m_TypedContent;
            if (typedContent != null)
                typedContent.Dispose();
            global::System.GC.KeepAlive(this);
        }

        private void Destruct()
        {
            OnDispose();
        }

        public override global::ZalvoBex.ViewModels.Planes.SelectPlanesGroupViewModel TypedContent
        {
            get
            {
                return m_TypedContent;
            }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] global::System.Boolean disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    // Runs in finally, so base cleanup happens even when the child's Dispose
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                // The non-disposing path does not touch the child, because during finalization
                // another managed object may already have been finalized.
                base.Dispose(false);
            }
        }
    }
}
