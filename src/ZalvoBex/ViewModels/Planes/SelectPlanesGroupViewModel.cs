/*
 * A planes-group selection view model with two GroupReferenceViewModel children read from the
 * native proxy. RootGroup is created eagerly in the constructor. SelectedGroup is fetched on read
 * through HostLink.Get, and its cached field is passed to HostLink.Changed on every property
 * notification. Destroyers for both are registered, RootGroup's first, and base disposal runs them
 * to null each field, notify, and dispose the old child.
 */
namespace ZalvoBex.ViewModels.Planes
{
    using System;

    public class SelectPlanesGroupViewModel : global::ManagedUI.Interop.PlanesGroupViewModelBase
    {
        /// <summary>
        /// Set on the first Dispose(true); nothing else here reads it.
        /// </summary>
        bool m_IsDisposed;

        private global::ZalvoBex.ViewModels.Levels.GroupReferenceViewModel m_RootGroup;

        private global::ZalvoBex.ViewModels.Levels.GroupReferenceViewModel m_SelectedGroup;

        private void OnDispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
        }

        private void Destruct()
        {
            OnDispose();
        }

        private void OnFinalize()
        {
        }

        /// <summary>
        /// The field is nulled before PropertyChanged so handlers reading RootGroup see null, and
        /// the old child is disposed only after they have run.
        /// </summary>
        void DestroyRootGroupProperty()
        {
            this.m_InPropertyDestroyer = true;
            var rootGroup = this.m_RootGroup;
            this.m_RootGroup = null;
            RaisePropertyChanged("RootGroup");
            if (rootGroup != null)
                rootGroup.Dispose();
            global::System.GC.KeepAlive(this);
        }

        void DestroySelectedGroupProperty()
        {
            this.m_InPropertyDestroyer = true;
            var selectedGroup = this.m_SelectedGroup;
            this.m_SelectedGroup = null;
            // Because RaisePropertyChanged is overridden below, this notification also goes to
            // HostLink.Changed, at a point where the flag is already true and m_SelectedGroup is
            // already null.
            RaisePropertyChanged("SelectedGroup");
            if (selectedGroup != null)
                selectedGroup.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] global::System.Boolean disposing)
        {
            // Only the local flag is set here; both children are disposed by their destroyers
            // inside base.Dispose(true).
            if (disposing)
            {
                try
                {
                    if (!m_IsDisposed)
                    {
                        m_IsDisposed = true;
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {

                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public unsafe SelectPlanesGroupViewModel(Cnc.Planes.Observable.ISelectPlanesGroup* model)
            : base(model)
        {
            // An unchecked cast of the "RootGroup" sub-model pointer to IGroupReference.
            m_RootGroup = new global::ZalvoBex.ViewModels.Levels.GroupReferenceViewModel((Cnc.Levels.Observable.IGroupReference*)m_pModelProxy->GetModel("RootGroup"));
            RegisterPropertyDestroyer(DestroyRootGroupProperty);
            // Registered while m_SelectedGroup may still be null; the destroyer disposes only when
            // a child exists.
            RegisterPropertyDestroyer(DestroySelectedGroupProperty);
        }

        public global::ZalvoBex.ViewModels.Levels.GroupReferenceViewModel RootGroup
        {
            get { return m_RootGroup; }
        }

        public unsafe global::ZalvoBex.ViewModels.Levels.GroupReferenceViewModel SelectedGroup
        {
            // Passes the cache field by ref, together with the proxy, the key, the destroyer flag,
            // and a factory that wraps a native pointer as IGroupReference. The getter creates no
            // child on its own.
            get { return global::ManagedUI.Interop.HostLink.Get(ref m_SelectedGroup, m_pModelProxy, "SelectedGroup", m_InPropertyDestroyer, p => new global::ZalvoBex.ViewModels.Levels.GroupReferenceViewModel((Cnc.Levels.Observable.IGroupReference*)p)); }
        }

        public override void RaisePropertyChanged(global::System.String propertyName)
        {
            // Runs before the base raises the event and receives the field by ref, so whatever it
            // leaves in m_SelectedGroup is what handlers read through SelectedGroup.
            global::ManagedUI.Interop.HostLink.Changed(ref m_SelectedGroup, propertyName, "SelectedGroup", m_InPropertyDestroyer);
            base.RaisePropertyChanged(propertyName);
        }
    }
}
