/*
 * Builds the view models for choosing how a tool plane work offset is set.
 * EditableOffsetMethodBase mirrors one native editable offset-method value: its constructor
 * creates host commands, reads the current value and follows the native StandardValues and
 * RecentValues lists, routing each list change through OnValuesChanged to abstract add and remove
 * hooks. AssignableOffsetMethodViewModel implements those hooks by turning each native item into
 * an OffsetMethod and adds a command that assigns Value from a string.
 * ToolpathToolPlaneWorkOffsetViewModel owns one such child for SetWorkOffsetBy and an int child
 * for WorkOffset, and registers a destroyer for each so teardown clears and disposes them.
 * Disposal runs each subclass's steps before handing off to its base.
 */
#pragma warning disable 0105
using ZalvoBex.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Input;
using NativeInterop;

    using ManagedUI.Interop;

namespace ManagedUI.Interop {
    /// <summary>
    /// Abstract base for an editable offset-method value; subclasses decide how a native list item
    /// becomes an OffsetMethod through AddCollectionValue and RemoveCollectionValue.
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public abstract class   EditableOffsetMethodBase : EditableValueViewModelBase, IDisposable 
    {
        private  bool m_IsDisposed ; 
        
        private  ICommand m_EnterKeyCommand ; 
        
        private  ICommand m_DeleteCommand ; 
        
        private   ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod m_Value ; 
        
        private  ObservableCollection< ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod >  m_StandardValues ; 
        
        private  ObservableCollection< ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod >  m_RecentValues ; 
        
        /// <summary>
        /// Own the native subscriptions to the StandardValues and RecentValues lists; both are
        /// created in the constructor and detached in DestroyValueObservers.
        /// </summary>
        private   readonly OffsetMethodValuesObserverHandle m_spStandardValuesObserver ; 
        
        private   readonly OffsetMethodValuesObserverHandle m_spRecentValuesObserver ; 
        
        /// <summary>
        /// Called when the native list reports an added item; spValue points at OnValuesChanged's
        /// own parameter, so it is only valid during the call.
        /// </summary>
        protected abstract unsafe void AddCollectionValue(  ObservableCollection< ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod > collection,  OffsetMethodValueBlock* spValue );
        
        protected abstract unsafe void RemoveCollectionValue(  ObservableCollection< ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod > collection,  OffsetMethodValueBlock* spValue );

        /// <summary>
        /// Runs first in Dispose(true), before the base tears down the model; each observer is
        /// detached using its handle's current pointer and only then is the handle reset, standard
        /// list before recent list.
        /// </summary>
        private unsafe void DestroyValueObservers() {
            global::Module1.DetachValuesObserver(m_spStandardValuesObserver.op_MemberSelection()); 
            m_spStandardValuesObserver.reset(); 
            global::Module1.DetachValuesObserver(m_spRecentValuesObserver.op_MemberSelection()); 
            m_spRecentValuesObserver.reset(); 
            if (!m_IsDisposed) {
                m_IsDisposed = true;
            }
        }
        
        [Category("EditableValue")] 
        [DisplayName("EnterKeyCommand")] 
        public  ICommand EnterKeyCommand {
            get {
                return m_EnterKeyCommand;
            }
        }
        
        /// <summary>
        /// Registered as a property destroyer. It clears the field before raising PropertyChanged,
        /// so bindings that re-read EnterKeyCommand get null, and then disposes the old command if
        /// it implements IDisposable.
        /// </summary>
        private void DestroyEnterKeyCommandProperty() {
            m_InPropertyDestroyer = true; 
            ICommand current = m_EnterKeyCommand;
            m_EnterKeyCommand = null;
            RaisePropertyChanged("EnterKeyCommand"); 
            var disposable = current as IDisposable;
            if (disposable != null) {
                disposable.Dispose();
            }
            GC.KeepAlive(this); 
        }
        
        [Category("EditableValue")] 
        [DisplayName("DeleteCommand")] 
        public  ICommand DeleteCommand {
            get {
                return m_DeleteCommand;
            }
        }
        
        /// <summary>
        /// Virtual, so an override replaces this storage entirely; the constructor's initial
        /// assignment goes through whichever override is in force.
        /// </summary>
        [Category("EditableValue")] 
        public virtual  ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod Value {
            get {
                return m_Value;
            }
            set {
                m_Value = value;
            }
        }
        
        /// <summary>
        /// The flags below are plain auto-properties; setting them raises no PropertyChanged by
        /// itself.
        /// </summary>
        [Category("EditableValue")] 
        public bool IsEnabled {
            get;
            set;
        }
        
        [Category("EditableValue")] 
        public bool IsReadOnly {
            get;
            set;
        }
        
        [Category("EditableValue")] 
        public bool IsHardLocked {
            get;
            set;
        }
        
        [Category("EditableValue")] 
        public bool IsSoftLocked {
            get;
            set;
        }
        
        [Category("EditableValue")] 
        public bool HasSyntaxError {
            get;
            set;
        }
        
        [Category("EditableValue")] 
        public bool HasValue {
            get;
            set;
        }
        
        /// <summary>
        /// Replacing this collection reroutes later list changes, because the constructor's
        /// callbacks read StandardValues at call time rather than capturing the first collection.
        /// </summary>
        [Category("EditableValue")] 
        public  ObservableCollection< ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod > StandardValues {
            get {
                return m_StandardValues;
            }
            set {
                m_StandardValues = value;
            }
        }
        
        [Category("EditableValue")] 
        public bool UseRecentValues {
            get;
            set;
        }
        
        [Category("EditableValue")] 
        public bool CanRemoveRecentValues {
            get;
            set;
        }
        
        [Category("EditableValue")] 
        public  ObservableCollection< ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod > RecentValues {
            get {
                return m_RecentValues;
            }
            set {
                m_RecentValues = value;
            }
        }
        
        /// <summary>
        /// Shows the value in braces, so Manual gives {Manual}; an int outside the enum shows as
        /// its number, for example 2 gives {2}.
        /// </summary>
        protected virtual string DebuggerDisplay {
            get {
                var value =  "{"+  Value.ToString() +  "}";
                GC.KeepAlive(this); 
                return value;
            }
        }

        /// <summary>
        /// Disposing order: detach the list observers, let the base run the property destroyers and
        /// release the model observer and native handle, then dispose the recent and the standard
        /// observer handles. Each step sits in a finally, so a throw in one does not skip the rest;
        /// the finalizer path only forwards to the base.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DestroyValueObservers();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            m_spRecentValuesObserver.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                m_spStandardValuesObserver.Dispose();
                            }
                            finally
                            {
                            }
                        }
                    }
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

        /// <summary>
        /// base(model) sets m_pModelProxy, which every line in this body uses.
        /// </summary>
        protected unsafe EditableOffsetMethodBase(IToolpathToolPlaneWorkOffset.IEditableOffsetMethod* model)
            : base(model)
        {
            // Commands are looked up on the proxy by name; only EnterKey is registered here for
            // destruction.
            m_EnterKeyCommand = HostCommand.Create(m_pModelProxy, "EnterKey");
            RegisterPropertyDestroyer(DestroyEnterKeyCommandProperty);
            m_DeleteCommand = HostCommand.Create(m_pModelProxy, "Delete");
            // Reads the native Value as an int and casts it: 0 gives Automatic and 1 gives Manual,
            // while any other int becomes an unnamed enum value rather than an error.
            Value = (ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod)Module1.ToValue<int>(m_pModelProxy->GetValue("Value"));
            // Both collections exist before the observers below are created, whose callbacks add
            // into them.
            StandardValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod>();
            RecentValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod>();
            // FollowValues subscribes to a list by name and returns the node the handle takes
            // over; each lambda passes its own target collection, so one OnValuesChanged serves
            // both lists.
            m_spStandardValuesObserver = new OffsetMethodValuesObserverHandle((ManagedUI.Interop.OffsetMethodValueNode*)ProxyList.FollowValues(m_pModelProxy, "StandardValues", (item, added) => OnValuesChanged(StandardValues, item, added)));
            m_spRecentValuesObserver = new OffsetMethodValuesObserverHandle((ManagedUI.Interop.OffsetMethodValueNode*)ProxyList.FollowValues(m_pModelProxy, "RecentValues", (item, added) => OnValuesChanged(RecentValues, item, added)));
        }

        /// <summary>
        /// &amp;item is the address of this call's parameter, so the block pointer given to the
        /// hooks is valid only until this method returns. An added value of true goes to
        /// AddCollectionValue and false goes to RemoveCollectionValue.
        /// </summary>
        private unsafe void OnValuesChanged(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod> values, System.IntPtr item, bool added)
        {
            if (added)
            {
                AddCollectionValue(values, (NativeInterop.OffsetMethodValueBlock*)&item);
            }
            else
            {
                RemoveCollectionValue(values, (NativeInterop.OffsetMethodValueBlock*)&item);
            }
        }
    }

    /// <summary>
    /// Concrete offset-method view model that keeps Value in its own storage and exposes a command
    /// that sets Value from a string.
    /// </summary>
    public class   AssignableOffsetMethodViewModel : EditableOffsetMethodBase 
    {
        private  bool m_IsDisposed ; 
        
        private  ICommand m_AssignValueCommand ; 
        
        [DisplayName("AssignValueCommand")] 
        [Browsable(false)] 
        public  ICommand AssignValueCommand {
            get {
                return m_AssignValueCommand;
            }
        }
        
        /// <summary>
        /// Same destroy steps as for EnterKeyCommand: clear, notify, then dispose the old command.
        /// </summary>
        private void DestroyAssignValueCommandProperty() {
            m_InPropertyDestroyer = true; 
            ICommand current = m_AssignValueCommand;
            m_AssignValueCommand = null;
            RaisePropertyChanged("AssignValueCommand"); 
            var disposable = current as IDisposable;
            if (disposable != null) {
                disposable.Dispose();
            }
            GC.KeepAlive(this); 
        }
        
        /// <summary>
        /// This override takes over storage from the base m_Value, so the base constructor's
        /// initial assignment lands here and m_Value stays at its default, Automatic.
        /// </summary>
        public override  ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod Value {
            get;
            set;
        }
        
        /// <summary>
        /// Enum.Parse accepts a name or a number, so "Manual" and "1" both give Manual; matching is
        /// case-sensitive, an unknown name throws ArgumentException and null throws
        /// ArgumentNullException.
        /// </summary>
        private void OnAssignValueCommand(string value) {
            Value = (ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod)Enum.Parse(typeof(ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod), value);
            GC.KeepAlive(this); 
        }

        /// <summary>
        /// Marks itself disposed, then always hands off to the base, which detaches the list
        /// observers and tears down the model.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (!m_IsDisposed) {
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

        /// <summary>
        /// Converts the native item with Module1.HeldValue and appends it; an item reported twice
        /// appears twice.
        /// </summary>
        protected override unsafe void AddCollectionValue(ObservableCollection<ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod> collection, NativeInterop.OffsetMethodValueBlock* spValue)
        {
            collection.Add(Module1.HeldValue<ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod>(spValue));
        }

        /// <summary>
        /// ObservableCollection.Remove drops only the first equal entry and does nothing if the
        /// value is absent.
        /// </summary>
        protected override unsafe void RemoveCollectionValue(ObservableCollection<ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod> collection, NativeInterop.OffsetMethodValueBlock* spValue)
        {
            collection.Remove(Module1.HeldValue<ZalvoBex.ViewModels.Toolpath.ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod>(spValue));
        }

        public unsafe AssignableOffsetMethodViewModel(IToolpathToolPlaneWorkOffset.IEditableOffsetMethod* model)
            : base(model)
        {
            // RelayCommand<string> passes the bound command parameter to OnAssignValueCommand; the
            // destroyer registered next clears and disposes the command during teardown.
            m_AssignValueCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<string>(OnAssignValueCommand);
            RegisterPropertyDestroyer(DestroyAssignValueCommandProperty);
        }
    }
}

namespace ZalvoBex.ViewModels.Toolpath {
    /// <summary>
    /// View model for a tool plane work offset, exposing the offset method child as SetWorkOffsetBy
    /// and the offset number as WorkOffset.
    /// </summary>
    public class ToolpathToolPlaneWorkOffsetViewModel : ToolpathToolPlaneWorkOffsetViewModelBase
    {
        private  bool m_IsDisposed ; 
        
        private  EditableOffsetMethodViewModel m_SetWorkOffsetBy ; 
        
        private  EditableIntViewModel m_WorkOffset ; 

        /// <summary>
        /// Clears SetWorkOffsetBy and notifies before disposing the child, so listeners never read
        /// a disposed child through the property.
        /// </summary>
        private void DestroySetWorkOffsetByProperty() {
            m_InPropertyDestroyer = true; 
            EditableOffsetMethodViewModel current = m_SetWorkOffsetBy;
            m_SetWorkOffsetBy = null;
            RaisePropertyChanged("SetWorkOffsetBy"); 
            var disposable = current as IDisposable;
            if (disposable != null) {
                disposable.Dispose();
            }
            GC.KeepAlive(this); 
        }
        /// <summary>
        /// Same clear, notify and dispose steps for the WorkOffset child.
        /// </summary>
        private void DestroyWorkOffsetProperty() {
            m_InPropertyDestroyer = true; 
            EditableIntViewModel current = m_WorkOffset;
            m_WorkOffset = null;
            RaisePropertyChanged("WorkOffset"); 
            var disposable = (IDisposable)current; 
            if (disposable != null) disposable.Dispose(); 
            GC.KeepAlive(this); 
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (!m_IsDisposed) {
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
        
        /// <summary>
        /// Nested concrete type used for SetWorkOffsetBy; it adds only its own disposed flag on top
        /// of AssignableOffsetMethodViewModel.
        /// </summary>
        public class EditableOffsetMethodViewModel : AssignableOffsetMethodViewModel
        {
            public unsafe EditableOffsetMethodViewModel(IToolpathToolPlaneWorkOffset.IEditableOffsetMethod* model)
                : base(model)
            {
            }

            private  bool m_IsDisposed ; 

            [HandleProcessCorruptedStateExceptions]
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        if (!m_IsDisposed) {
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
        }
        
        /// <summary>
        /// The numbers must line up with the ints the native side reports, because
        /// EditableOffsetMethodBase casts the native int straight to this enum.
        /// </summary>
        public enum OffsetMethod
        {
            Automatic = 0,
            Manual = 1,
        };

        /// <summary>
        /// Children are looked up by name on the proxy that the base constructor set. Each one is
        /// registered for destruction right after it is created, so destroyers run in creation
        /// order: SetWorkOffsetBy first, then WorkOffset.
        /// </summary>
        public unsafe ToolpathToolPlaneWorkOffsetViewModel(IToolpathToolPlaneWorkOffset* model)
            : base(model)
        {
            // The child model pointer is cast to the offset-method interface, and the new child
            // wraps it in its own handle and observer.
            m_SetWorkOffsetBy = new EditableOffsetMethodViewModel((IToolpathToolPlaneWorkOffset.IEditableOffsetMethod*)m_pModelProxy->GetModel("SetWorkOffsetBy"));
            RegisterPropertyDestroyer(DestroySetWorkOffsetByProperty);
            m_WorkOffset = new EditableIntViewModel(m_pModelProxy->GetModel("WorkOffset"));
            RegisterPropertyDestroyer(DestroyWorkOffsetProperty);
        }

        public EditableOffsetMethodViewModel SetWorkOffsetBy
        {
            get { return m_SetWorkOffsetBy; }
        }

        public EditableIntViewModel WorkOffset
        {
            get { return m_WorkOffset; }
        }
    }
}
