/*
 * An abstract modal-content base that exposes a SelectPlanesGroupViewModel both as the general
 * Content and as TypedContent. TypedContent is a virtual property backed by a field, and Content
 * reads it, so overriding TypedContent also changes what Content returns. Dispose runs the local
 * cleanup and always chains to ModalContentBaseViewModel.Dispose with the same flag from a finally
 * block.
 */
namespace ManagedUI.Interop
{
    using System;
 
    public abstract class PlanesGroupModalContentBase : global::ManagedUI.Interop.ModalContentBaseViewModel, System.IDisposable
    {
        bool m_IsDisposed;
 
        global::ZalvoBex.ViewModels.Planes.SelectPlanesGroupViewModel m_Content;
 
        void OnDispose()
        {
            if (!m_IsDisposed)
            {
                OnFinalize();
                m_IsDisposed = true;
            }
        }
 
        void Destruct()
        {
            OnDispose();
        }
 
        void OnFinalize()
        {
        }
 
        /// <summary>
        /// Goes through the virtual TypedContent rather than m_Content, so a subclass that keeps
        /// its own storage is what callers see.
        /// </summary>
        public override global::ManagedUI.Interop.IViewModelBase Content
        {
            get
            {
                return TypedContent;
            }
        }
 
        public virtual global::ZalvoBex.ViewModels.Planes.SelectPlanesGroupViewModel TypedContent
        {
            get
            {
                return m_Content;
            }
            set
            {
                // Stores the reference only; this class never disposes the content.
                m_Content = value;
            }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] global::System.Boolean disposing)
        {
            if (disposing)
            {
                try
                {
                    // On the disposing path, the flag limits OnFinalize to one call. The
                    // non-disposing path below calls it without checking the flag.
                    if (!m_IsDisposed)
                    {
                        OnFinalize();
                        m_IsDisposed = true;
                    }
                }
                finally
                {
                    // Runs in finally, so the base class releases its resources even when the
                    // local cleanup throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnFinalize();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
