// Stand-in for the host's native observable models: the plainest model the view models can run on.
// It keeps named values, parts, links and list items, tells its observers of changes, and records
// the commands it is asked to run. It does none of the host's own work.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>Called when a list model gains (added) or loses an item at index.</summary>
public unsafe delegate void ItemsChangedHandler(int index, IObservableModelProxy* item, bool added);

/// <summary>The proxy of one host model; every host model type is a struct holding only this.</summary>
public unsafe struct IObservableModelProxy
{
    private IntPtr m_State;

    private sealed class State
    {
        public Type Kind;
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public readonly Dictionary<string, IntPtr> Models = new Dictionary<string, IntPtr>();
        public readonly List<IntPtr> Items = new List<IntPtr>();
        public readonly List<string> Executed = new List<string>();
        public readonly Dictionary<int, Delegate> Observers = new Dictionary<int, Delegate>();
        public int NextCookie;
    }

    private State Data => (State)GCHandle.FromIntPtr(m_State).Target;

    /// <summary>A new, empty host model of kind T.</summary>
    public static T* Create<T>() where T : unmanaged
    {
        T* model = (T*)NativeMemory.AllocZeroed((nuint)sizeof(T));
        ((IObservableModelProxy*)model)->m_State = GCHandle.ToIntPtr(GCHandle.Alloc(new State { Kind = typeof(T) }));
        return model;
    }

    /// <summary>The model was created as a T.</summary>
    public bool Is<T>() where T : unmanaged => Data.Kind == typeof(T);

    public object GetValue(string name) => Data.Values.TryGetValue(name, out object value) ? value : null;

    public void SetValue(string name, object value)
    {
        Data.Values[name] = value;
        Notify(name);
    }

    /// <summary>A part that the model always has; an empty one is made on first use.</summary>
    public IObservableModelProxy* GetModel(string name)
    {
        if (!Data.Models.TryGetValue(name, out IntPtr model) || model == IntPtr.Zero)
        {
            model = (IntPtr)Create<IObservableModelProxy>();
            Data.Models[name] = model;
        }
        return (IObservableModelProxy*)model;
    }

    /// <summary>A model this one refers to, or null.</summary>
    public IObservableModelProxy* GetLink(string name) =>
        Data.Models.TryGetValue(name, out IntPtr model) ? (IObservableModelProxy*)model : null;

    public void SetModel(string name, IObservableModelProxy* model)
    {
        Data.Models[name] = (IntPtr)model;
        Notify(name);
    }

    public int Count => Data.Items.Count;

    public IObservableModelProxy* GetItem(int index) => (IObservableModelProxy*)Data.Items[index];

    public void Insert(int index, IObservableModelProxy* item)
    {
        Data.Items.Insert(index, (IntPtr)item);
        NotifyItems(index, item, true);
    }

    public void RemoveAt(int index)
    {
        IObservableModelProxy* item = GetItem(index);
        Data.Items.RemoveAt(index);
        NotifyItems(index, item, false);
    }

    /// <summary>The host runs a command; the stand-in only records it.</summary>
    public void Execute(string command, object parameter)
    {
        Data.Executed.Add(parameter == null ? command : command + "(" + parameter + ")");
    }

    public IReadOnlyList<string> Executed => Data.Executed;

    public int Attach(Action<string> propertyChanged) => AttachObserver(propertyChanged);

    public int Attach(ItemsChangedHandler itemsChanged) => AttachObserver(itemsChanged);

    public void Detach(int cookie) => Data.Observers.Remove(cookie);

    private int AttachObserver(Delegate observer)
    {
        State data = Data;
        int cookie = ++data.NextCookie;
        data.Observers.Add(cookie, observer);
        return cookie;
    }

    private void Notify(string name)
    {
        foreach (Delegate observer in new List<Delegate>(Data.Observers.Values))
        {
            (observer as Action<string>)?.Invoke(name);
        }
    }

    private void NotifyItems(int index, IObservableModelProxy* item, bool added)
    {
        foreach (Delegate observer in new List<Delegate>(Data.Observers.Values))
        {
            (observer as ItemsChangedHandler)?.Invoke(index, item, added);
        }
    }
}
