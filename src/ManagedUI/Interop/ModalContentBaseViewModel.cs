using System;

namespace ManagedUI.Interop
{
    /// <summary>
    /// The content of a modal dialog: the view model that the dialog shows.
    /// </summary>
    public abstract class ModalContentBaseViewModel : IDisposable
    {
        public virtual IViewModelBase Content
        {
            get { return null; }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
