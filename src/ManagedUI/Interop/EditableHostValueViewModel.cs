/*
 * Exposes one host model's "Value" as a typed property and raises the host's change notices as
 * PropertyChanged, carrying the property name the host reports. The constructor attaches a
 * property observer on the model. Value converts on read through Module1.ToValue and writes the
 * raw value back through SetValue. Dispose detaches and frees that observer. The subclasses only
 * fix T.
 */
using System;
using System.ComponentModel;

namespace ManagedUI.Interop
{
    /// <summary>
    /// An editable value over a host model: Value reads and writes the host's "Value", and a host
    /// change is raised as PropertyChanged.
    /// </summary>
    public abstract class EditableHostValueViewModel<T> : INotifyPropertyChanged, IDisposable
    {
        private readonly unsafe IObservableModelProxy* m_pModelProxy;
        private unsafe NativeInterop.NativeObserver* m_pModelObserver;

        protected unsafe EditableHostValueViewModel(IObservableModelProxy* model)
        {
            m_pModelProxy = model;
            // The observer's callback passes the host's property name straight through as the
            // PropertyChanged name.
            m_pModelObserver = Module1.AttachPropertyObserver(model, name => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public unsafe T Value
        {
            // A value the host never set reads as default(T): false, 0, 0.0 or null. Otherwise
            // Convert.ChangeType converts it, so a host int 54 read as double gives 54.0.
            get { return Module1.ToValue<T>(m_pModelProxy->GetValue("Value")); }
            set { m_pModelProxy->SetValue("Value", value); }
        }

        public unsafe void Dispose()
        {
            // The observer field stands in for a block's first word: ResetObserverBlock reads the
            // observer from it, detaches and frees it, then nulls the field. A second Dispose
            // therefore finds null and does nothing.
            fixed (NativeInterop.NativeObserver** observer = &m_pModelObserver)
            {
                Module1.ResetObserverBlock(observer);
            }
        }
    }

    public class EditableBoolViewModel : EditableHostValueViewModel<bool>
    {
        public unsafe EditableBoolViewModel(IObservableModelProxy* model) : base(model) { }
    }

    public class EditableIntViewModel : EditableHostValueViewModel<int>
    {
        public unsafe EditableIntViewModel(IObservableModelProxy* model) : base(model) { }
    }

    public class EditableDoubleViewModel : EditableHostValueViewModel<double>
    {
        public unsafe EditableDoubleViewModel(IObservableModelProxy* model) : base(model) { }
    }

    public class EditableStringViewModel : EditableHostValueViewModel<string>
    {
        public unsafe EditableStringViewModel(IObservableModelProxy* model) : base(model) { }
    }

    /// <summary>The colour number that the host keeps.</summary>
    public class EditableColorViewModel : EditableHostValueViewModel<int>
    {
        public unsafe EditableColorViewModel(IObservableModelProxy* model) : base(model) { }
    }
}
