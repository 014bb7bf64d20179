/*
 * A plane-selection view model that builds one editable PlaneName child and eleven host commands
 * from the native proxy in its constructor. Each object is looked up by a string key and paired at
 * once with a destroyer registered on the base. Base disposal runs those destroyers in creation
 * order. Each destroyer sets the base's in-destroyer flag, nulls its field and raises
 * PropertyChanged for that property, then disposes the old object. Getters simply return the
 * fields, so after disposal every property reads null.
 */
namespace ZalvoBex.ViewModels.Planes
{
    using System;

    public class PlaneSelectionViewModel : global::ManagedUI.Interop.PlaneSelectionViewModelBase
    {
        /// <summary>
        /// Set on the first Dispose(true); no other code here reads it.
        /// </summary>
        bool m_IsDisposed;

        /// <summary>
        /// Created once from the proxy's "PlaneName" sub-model and owned by this instance.
        /// DestroyPlaneNameProperty disposes it.
        /// </summary>
        private global::ManagedUI.Interop.EditableStringViewModel m_PlaneName;

        /// <summary>
        /// Each command field is filled from HostCommand.Create with a string key on the proxy and
        /// cleared by its own destroyer. Only a command that implements IDisposable is disposed.
        /// </summary>
        private global::System.Windows.Input.ICommand m_PlaneNameGotFocusCommand;

        private global::System.Windows.Input.ICommand m_PlaneNameLostFocusCommand;

        private global::System.Windows.Input.ICommand m_SelectPlaneAlongXAxisCommand;

        private global::System.Windows.Input.ICommand m_SelectPlaneAlongYAxisCommand;

        private global::System.Windows.Input.ICommand m_SelectPlaneAlongZAxisCommand;

        private global::System.Windows.Input.ICommand m_SelectPlaneDynamicCommand;

        private global::System.Windows.Input.ICommand m_SelectPlaneFromLineCommand;

        private global::System.Windows.Input.ICommand m_SelectPlaneFromThreePointsCommand;

        private global::System.Windows.Input.ICommand m_SelectPlaneFromEntitiesCommand;

        private global::System.Windows.Input.ICommand m_SelectPlaneNormalToLineCommand;

        private global::System.Windows.Input.ICommand m_SelectNamedPlaneCommand;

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
        /// Teardown follows a fixed order: flag, detach, notify, dispose. The field is nulled
        /// before PropertyChanged fires, so a handler that reads PlaneName during the event gets
        /// null instead of an object about to be disposed. Disposal comes after the notification,
        /// so no listener sees it half-released.
        /// </summary>
        void DestroyPlaneNameProperty()
        {
            this.m_InPropertyDestroyer = true;
            var planeName = this.m_PlaneName;
            this.m_PlaneName = null;
            // The key must match the PlaneName property name exactly, or bindings will not re-read
            // it.
            RaisePropertyChanged("PlaneName");
            if (planeName != null)
                planeName.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("PlaneNameGotFocusCommand")]
        public global::System.Windows.Input.ICommand PlaneNameGotFocusCommand
        {
            get
            {
                return m_PlaneNameGotFocusCommand;
            }
        }

        void DestroyPlaneNameGotFocusCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_PlaneNameGotFocusCommand;
            this.m_PlaneNameGotFocusCommand = null;
            RaisePropertyChanged("PlaneNameGotFocusCommand");
            // ICommand does not extend IDisposable, so the command is disposed only when its
            // concrete type implements IDisposable; otherwise it is just dropped.
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("PlaneNameLostFocusCommand")]
        public global::System.Windows.Input.ICommand PlaneNameLostFocusCommand
        {
            get
            {
                return m_PlaneNameLostFocusCommand;
            }
        }

        void DestroyPlaneNameLostFocusCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_PlaneNameLostFocusCommand;
            this.m_PlaneNameLostFocusCommand = null;
            RaisePropertyChanged("PlaneNameLostFocusCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("SelectPlaneAlongXAxisCommand")]
        public global::System.Windows.Input.ICommand SelectPlaneAlongXAxisCommand
        {
            get
            {
                return m_SelectPlaneAlongXAxisCommand;
            }
        }

        void DestroySelectPlaneAlongXAxisCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_SelectPlaneAlongXAxisCommand;
            this.m_SelectPlaneAlongXAxisCommand = null;
            // Notifies before the dispose that follows, for the same reason as in
            // DestroyPlaneNameProperty: listeners re-read a null property, not a disposed command.
            RaisePropertyChanged("SelectPlaneAlongXAxisCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("SelectPlaneAlongYAxisCommand")]
        public global::System.Windows.Input.ICommand SelectPlaneAlongYAxisCommand
        {
            get
            {
                return m_SelectPlaneAlongYAxisCommand;
            }
        }

        void DestroySelectPlaneAlongYAxisCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_SelectPlaneAlongYAxisCommand;
            this.m_SelectPlaneAlongYAxisCommand = null;
            RaisePropertyChanged("SelectPlaneAlongYAxisCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("SelectPlaneAlongZAxisCommand")]
        public global::System.Windows.Input.ICommand SelectPlaneAlongZAxisCommand
        {
            get
            {
                return m_SelectPlaneAlongZAxisCommand;
            }
        }

        void DestroySelectPlaneAlongZAxisCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_SelectPlaneAlongZAxisCommand;
            this.m_SelectPlaneAlongZAxisCommand = null;
            RaisePropertyChanged("SelectPlaneAlongZAxisCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("SelectPlaneDynamicCommand")]
        public global::System.Windows.Input.ICommand SelectPlaneDynamicCommand
        {
            get
            {
                return m_SelectPlaneDynamicCommand;
            }
        }

        void DestroySelectPlaneDynamicCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_SelectPlaneDynamicCommand;
            this.m_SelectPlaneDynamicCommand = null;
            // Uses the same clear, notify, then dispose order as the other command destroyers;
            // each one affects only its own field.
            RaisePropertyChanged("SelectPlaneDynamicCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("SelectPlaneFromLineCommand")]
        public global::System.Windows.Input.ICommand SelectPlaneFromLineCommand
        {
            get
            {
                return m_SelectPlaneFromLineCommand;
            }
        }

        void DestroySelectPlaneFromLineCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_SelectPlaneFromLineCommand;
            this.m_SelectPlaneFromLineCommand = null;
            RaisePropertyChanged("SelectPlaneFromLineCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("SelectPlaneFromThreePointsCommand")]
        public global::System.Windows.Input.ICommand SelectPlaneFromThreePointsCommand
        {
            get
            {
                return m_SelectPlaneFromThreePointsCommand;
            }
        }

        void DestroySelectPlaneFromThreePointsCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_SelectPlaneFromThreePointsCommand;
            this.m_SelectPlaneFromThreePointsCommand = null;
            // The property name raised here is the same string as the DisplayName on the getter
            // above.
            RaisePropertyChanged("SelectPlaneFromThreePointsCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("SelectPlaneFromEntitiesCommand")]
        public global::System.Windows.Input.ICommand SelectPlaneFromEntitiesCommand
        {
            get
            {
                return m_SelectPlaneFromEntitiesCommand;
            }
        }

        void DestroySelectPlaneFromEntitiesCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_SelectPlaneFromEntitiesCommand;
            this.m_SelectPlaneFromEntitiesCommand = null;
            RaisePropertyChanged("SelectPlaneFromEntitiesCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("SelectPlaneNormalToLineCommand")]
        public global::System.Windows.Input.ICommand SelectPlaneNormalToLineCommand
        {
            get
            {
                return m_SelectPlaneNormalToLineCommand;
            }
        }

        void DestroySelectPlaneNormalToLineCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_SelectPlaneNormalToLineCommand;
            this.m_SelectPlaneNormalToLineCommand = null;
            RaisePropertyChanged("SelectPlaneNormalToLineCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.ComponentModel.DisplayName("SelectNamedPlaneCommand")]
        public global::System.Windows.Input.ICommand SelectNamedPlaneCommand
        {
            get
            {
                return m_SelectNamedPlaneCommand;
            }
        }

        void DestroySelectNamedPlaneCommandProperty()
        {
            this.m_InPropertyDestroyer = true;
            var command = this.m_SelectNamedPlaneCommand;
            this.m_SelectNamedPlaneCommand = null;
            // This is the last destroyer registered, so it runs last, after PlaneName and the
            // other ten commands are already null.
            RaisePropertyChanged("SelectNamedPlaneCommand");
            var disposable = command as global::System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
            global::System.GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] global::System.Boolean disposing)
        {
            // Only the local flag is handled before chaining. The actual teardown of PlaneName and
            // the commands happens inside base.Dispose(true) through the registered destroyers.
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
                    // Runs in finally, so destroyers and native handles are released even if the
                    // code above throws.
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
                    // The non-disposing path forwards to the base, which releases nothing in that
                    // case.
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// The base constructor has already set m_pModelProxy and attached the observer, so the
        /// proxy is valid for the lookups below. Until this body finishes, the fields read null,
        /// including for any notification raised during attach.
        /// </summary>
        public unsafe PlaneSelectionViewModel(IPlaneSelection* model)
            : base(model)
        {
            // The "PlaneName" key selects the sub-model on the proxy. The result is passed
            // straight to EditableStringViewModel without a null check here.
            m_PlaneName = new global::ManagedUI.Interop.EditableStringViewModel(m_pModelProxy->GetModel("PlaneName"));
            // Each registration follows its field's creation, so the destroyer order matches
            // creation order: PlaneName first and SelectNamedPlane last.
            RegisterPropertyDestroyer(DestroyPlaneNameProperty);
            // The string names the command on the proxy and differs from the property name by the
            // missing "Command" suffix.
            m_PlaneNameGotFocusCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "PlaneNameGotFocus");
            RegisterPropertyDestroyer(DestroyPlaneNameGotFocusCommandProperty);
            m_PlaneNameLostFocusCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "PlaneNameLostFocus");
            RegisterPropertyDestroyer(DestroyPlaneNameLostFocusCommandProperty);
            m_SelectPlaneAlongXAxisCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectPlaneAlongXAxis");
            RegisterPropertyDestroyer(DestroySelectPlaneAlongXAxisCommandProperty);
            m_SelectPlaneAlongYAxisCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectPlaneAlongYAxis");
            RegisterPropertyDestroyer(DestroySelectPlaneAlongYAxisCommandProperty);
            m_SelectPlaneAlongZAxisCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectPlaneAlongZAxis");
            RegisterPropertyDestroyer(DestroySelectPlaneAlongZAxisCommandProperty);
            m_SelectPlaneDynamicCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectPlaneDynamic");
            RegisterPropertyDestroyer(DestroySelectPlaneDynamicCommandProperty);
            m_SelectPlaneFromLineCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectPlaneFromLine");
            RegisterPropertyDestroyer(DestroySelectPlaneFromLineCommandProperty);
            m_SelectPlaneFromThreePointsCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectPlaneFromThreePoints");
            RegisterPropertyDestroyer(DestroySelectPlaneFromThreePointsCommandProperty);
            m_SelectPlaneFromEntitiesCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectPlaneFromEntities");
            RegisterPropertyDestroyer(DestroySelectPlaneFromEntitiesCommandProperty);
            m_SelectPlaneNormalToLineCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectPlaneNormalToLine");
            RegisterPropertyDestroyer(DestroySelectPlaneNormalToLineCommandProperty);
            m_SelectNamedPlaneCommand = global::ManagedUI.Interop.HostCommand.Create(m_pModelProxy, "SelectNamedPlane");
            RegisterPropertyDestroyer(DestroySelectNamedPlaneCommandProperty);
        }

        /// <summary>
        /// Returns the field as it is; the value is null after disposal.
        /// </summary>
        public global::ManagedUI.Interop.EditableStringViewModel PlaneName
        {
            get { return m_PlaneName; }
        }
    }
}
