/*
 * Base for a view model bound to one host model. The constructor attaches a property observer
 * whose callbacks reach subscribers through RaisePropertyChanged. Subclasses register destroyers
 * that clear their own properties. Dispose runs those destroyers once and then, even if one
 * throws, detaches and frees the observer.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ManagedUI.Interop
{
    /// <summary>
    /// View-model base of a scripted editable value over its host model.
    /// </summary>
    public class ScriptValue : IViewModelBase, IDisposable
    {
        protected unsafe IObservableModelProxy* m_pModelProxy;
        protected bool m_InPropertyDestroyer;
        private unsafe NativeInterop.NativeObserver* m_pModelObserver;
        private bool m_IsDisposed;
        private Action m_PropertyDestroyer;
        private PropertyChangedEventHandler m_PropertyChanged;

        protected unsafe ScriptValue(IObservableModelProxy* model)
        {
            m_pModelProxy = model;
            // The method group binds virtually, so a subclass that overrides RaisePropertyChanged
            // also receives the host's notices.
            m_pModelObserver = Module1.AttachPropertyObserver(model, RaisePropertyChanged);
        }

        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Combine(m_PropertyChanged, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Remove(m_PropertyChanged, value); }
        }

        public virtual void RaisePropertyChanged(string propertyName)
        {
            m_PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RegisterPropertyDestroyer(Action destroyer)
        {
            // Delegate equality compares target and method, so registering the same method on the
            // same instance a second time adds nothing.
            if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
            {
                m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
            }
        }

        private void DestroyViewModel()
        {
            if (!m_IsDisposed)
            {
                // If a destroyer throws, m_IsDisposed stays false and the destroyers run again on
                // the next call.
                m_PropertyDestroyer?.Invoke();
                m_IsDisposed = true;
            }
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DestroyViewModel();
                }
                finally
                {
                    // This runs in finally, so the observer is detached and freed even when a
                    // destroyer throws. ResetObserverBlock nulls the field, so a repeated Dispose
                    // does nothing here.
                    fixed (NativeInterop.NativeObserver** observer = &m_pModelObserver)
                    {
                        Module1.ResetObserverBlock(observer);
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
