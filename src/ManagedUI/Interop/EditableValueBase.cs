/*
 * Holds the managed view-model side of an editable enum value whose state lives behind a native
 * observable model proxy. The constructor reads the current value from the proxy, creates the
 * host-backed Enter and Delete commands, and subscribes to the proxy's StandardValues and
 * RecentValues lists. Each native add or remove comes back through OnValuesChanged and is handed
 * to the abstract AddCollectionValue or RemoveCollectionValue that subclasses implement. Dispose
 * detaches both observers before it disposes the base and the observer handles.
 * GroupTreeItemHandle owns one native block that holds an IGroupTreeItem pointer and frees it on
 * Dispose or finalization.
 */
namespace ManagedUI.Interop
{
   using System;
   using System.Collections.ObjectModel;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.Runtime.ExceptionServices;
   using System.Windows;
   using System.Windows.Input;
   using ZalvoBex.ViewModels.Levels;
   using ZalvoBex.ViewModels.Planes;
   using Cnc.Levels;
   using Cnc.Levels.Observable;

   [DebuggerDisplay("{DebuggerDisplay,nq}")]
   public abstract class EditableValueBase : ScriptValue, IDisposable
   {
      #region Commands

      #region Enter Key
      [DisplayName("EnterKeyCommand")]
      [Category(kEditableValue)]
      public ICommand EnterKeyCommand
      {
         get { return m_EnterKeyCommand; }
      }
      /// <summary>
      /// Registered in the constructor as a property destroyer. It clears the field and raises the
      /// change so bindings let go of the command, and only then disposes the old instance if it
      /// implements IDisposable.
      /// </summary>
      private void DestroyEnterKeyCommandProperty()
      {
         m_InPropertyDestroyer = true;

         {
            var oldValue = m_EnterKeyCommand;
            m_EnterKeyCommand = null;
            RaisePropertyChanged(kEnterKeyCommand);
            var disposable = oldValue as IDisposable;
            if (disposable != null)
               disposable.Dispose();
         }
      }
      #endregion

      #region Delete
      [DisplayName("DeleteCommand")]
      [Category(kEditableValue)]
      public ICommand DeleteCommand
      {
         get { return m_DeleteCommand; }
      }
      #endregion
      #endregion

      #region Properties

      #region AggregateIcon Value
      /// <summary>
      /// Virtual, so the constructor's initial assignment goes through a subclass override when
      /// there is one; in that case m_Value keeps its default.
      /// </summary>
      [Category(kEditableValue)]
      public virtual GroupTreeItemViewModel.AggregateIcon Value
      {
         get { return m_Value; }
         set { m_Value = value; }
      }
      #endregion

      #region bool IsEnabled
      /// <summary>
      /// Gets or sets whether the user is able to interact with the control.
      /// </summary>
      [Category(kEditableValue)]
      public bool IsEnabled
      {
         get;
         set;
      }
      #endregion

      #region bool IsReadOnly
      /// <summary>
      /// Gets or sets whether the text in this field is read-only.
      /// </summary>
      [Category(kEditableValue)]
      public bool IsReadOnly
      {
         get;
         set;
      }
      #endregion

      #region bool IsHardLocked
      /// <summary>
      /// Gets or sets whether the entire control and its value cannot be interacted with.
      /// </summary>
      [Category(kEditableValue)]
      public bool IsHardLocked
      {
         get;
         set;
      }
      #endregion

      #region bool IsSoftLocked
      [Category(kEditableValue)]
      public bool IsSoftLocked
      {
         get;
         set;
      }
      #endregion

      #region bool HasSyntaxError
      /// <summary>
      /// Gets or sets whether a syntax error exists in the value.
      /// </summary>
      [Category(kEditableValue)]
      public bool HasSyntaxError
      {
         get;
         set;
      }
      #endregion

      #region bool HasValue
      /// <summary>
      /// Gets or sets whether this value is a custom value (true) or inherited (false).
      /// </summary>
      [Category(kEditableValue)]
      public bool HasValue
      {
         get;
         set;
      }
      #endregion

      #region ObservableCollection<GroupTreeItemViewModel.AggregateIcon> StandardValues
      /// <summary>
      /// The observer callbacks read StandardValues and RecentValues when they run, so after the
      /// setter replaces a collection, later native changes go to the new one.
      /// </summary>
      [Category(kEditableValue)]
      public ObservableCollection<GroupTreeItemViewModel.AggregateIcon> StandardValues
      {
         get { return m_StandardValues; }
         set { m_StandardValues = value; }
      }
      #endregion

      #region bool UseRecentValues
      /// <summary>
      /// Gets or sets whether this control reads and writes the
      /// recent values list; separate from the standard values.
      /// </summary>
      [Category(kEditableValue)]
      public bool UseRecentValues
      {
         get;
         set;
      }
      #endregion

      #region bool CanRemoveRecentValues
      /// <summary>
      /// gets or sets if the underlying collections allow removal
      /// </summary>
      [Category(kEditableValue)]
      public bool CanRemoveRecentValues
      {
         get;
         set;
      }
      #endregion

      #region ObservableCollection<GroupTreeItemViewModel.AggregateIcon> RecentValues
      /// <summary>
      /// Gets the list of the most recent values.
      /// </summary>
      [Category(kEditableValue)]
      public ObservableCollection<GroupTreeItemViewModel.AggregateIcon> RecentValues
      {
         get { return m_RecentValues; }
         set { m_RecentValues = value; }
      }
      #endregion

      #endregion

      protected virtual string DebuggerDisplay
      {
         get
         {
            // The doubled braces are escapes, so a value prints wrapped in literal braces; Value
            // is virtual, so a subclass override is what shows.
            return string.Format("{{{0}}}", Value);
         }
      }
   #region IDisposable
   /// <summary>
   /// Each step sits in its own finally, so a throw in an earlier step still lets base.Dispose and
   /// both handle disposals run. The observers are detached and reset before their handles are
   /// disposed. Disposing with false only forwards to the base.
   /// </summary>
   [HandleProcessCorruptedStateExceptions]
   protected override unsafe void Dispose(bool disposing)
   {
      if (disposing)
      {
         try
         {
            // The raw observer pointer is read through op_MemberSelection and passed to the native
            // detach before reset is called on the same handle.
            Module1.DetachValuesObserver(m_spStandardValuesObserver.op_MemberSelection());
            m_spStandardValuesObserver.reset();
            Module1.DetachValuesObserver(m_spRecentValuesObserver.op_MemberSelection());
            m_spRecentValuesObserver.reset();
            if (!m_IsDisposed)
            {
               m_IsDisposed = true;
            }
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
   #endregion

      #region Methods

      /// <summary>
      /// Subclasses turn the native value block into an enum member and add it to, or remove it
      /// from, the given collection. spValue points at data that is valid only for the duration of
      /// the call.
      /// </summary>
      protected abstract unsafe void AddCollectionValue(ObservableCollection<GroupTreeItemViewModel.AggregateIcon> collection, NativeInterop.AggregateIconValueBlock* spValue);
      protected abstract unsafe void RemoveCollectionValue(ObservableCollection<GroupTreeItemViewModel.AggregateIcon> collection, NativeInterop.AggregateIconValueBlock* spValue);

      #endregion


   #region Fields
   private bool m_IsDisposed;
   private ICommand m_EnterKeyCommand;
   private ICommand m_DeleteCommand;
   private GroupTreeItemViewModel.AggregateIcon m_Value;
   private ObservableCollection<GroupTreeItemViewModel.AggregateIcon> m_StandardValues;
   private ObservableCollection<GroupTreeItemViewModel.AggregateIcon> m_RecentValues;

      /// <summary>
      /// Hold the native StandardValues and RecentValues subscriptions; created once in the
      /// constructor and released in Dispose.
      /// </summary>
      private readonly TreeItemHandle m_spStandardValuesObserver;
      private readonly TreeItemHandle m_spRecentValuesObserver;
   #endregion
   #region Constants

   /// <summary>
   /// Category shared by all properties of this class, used to group them in a property grid.
   /// </summary>
   private const string kEditableValue = "EditableValue";

   #region Command Names
   /// <summary>
   /// Raised as the property name when the Enter command is destroyed, so it must match the
   /// EnterKeyCommand property.
   /// </summary>
   private const string kEnterKeyCommand = "EnterKeyCommand";
   #endregion

   #endregion

      /// <summary>
      /// The two collections are created before the observers are registered, so any callback finds
      /// a non-null target collection.
      /// </summary>
      protected unsafe EditableValueBase(IObservableModelProxy* model)
         : base(model)
      {
         m_EnterKeyCommand = HostCommand.Create(m_pModelProxy, "EnterKey");
         RegisterPropertyDestroyer(DestroyEnterKeyCommandProperty);
         m_DeleteCommand = HostCommand.Create(m_pModelProxy, "Delete");
         // The proxy holds the value as an int, and it is cast to the enum without a range check,
         // so a number with no matching member is kept as it is.
         Value = (ZalvoBex.ViewModels.Planes.GroupTreeItemViewModel.AggregateIcon)Module1.ToValue<int>(m_pModelProxy->GetValue("Value"));
         StandardValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.GroupTreeItemViewModel.AggregateIcon>();
         RecentValues = new System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.GroupTreeItemViewModel.AggregateIcon>();
         // Each returned observer pointer is wrapped in a handle so Dispose can detach and release
         // it.
         m_spStandardValuesObserver = new TreeItemHandle((Cnc.Common.Observable.ITreeItem*)ProxyList.FollowValues(m_pModelProxy, "StandardValues", (item, added) => OnValuesChanged(StandardValues, item, added)));
         m_spRecentValuesObserver = new TreeItemHandle((Cnc.Common.Observable.ITreeItem*)ProxyList.FollowValues(m_pModelProxy, "RecentValues", (item, added) => OnValuesChanged(RecentValues, item, added)));
      }

      /// <summary>
      /// &amp;item is the address of this method's own IntPtr parameter, reinterpreted as a value
      /// block. The pointer passed on is therefore valid only until this call returns. The added
      /// flag picks add or remove.
      /// </summary>
      private unsafe void OnValuesChanged(System.Collections.ObjectModel.ObservableCollection<ZalvoBex.ViewModels.Planes.GroupTreeItemViewModel.AggregateIcon> values, System.IntPtr item, bool added)
      {
         if (added)
         {
            AddCollectionValue(values, (NativeInterop.AggregateIconValueBlock*)&item);
         }
         else
         {
            RemoveCollectionValue(values, (NativeInterop.AggregateIconValueBlock*)&item);
         }
      }
   }
}

public sealed partial class GroupTreeItemHandle : System.IDisposable
{
   #region Fields
   /// <summary>
   /// Native block allocated by Module1.NewBlock in the constructor; op_MemberSelection reads the
   /// IGroupTreeItem pointer stored at its start.
   /// </summary>
   private unsafe NativeInterop.GroupTreeItemBlock* pPtr;
   #endregion

   #region Methods

   [System.Runtime.CompilerServices.SpecialName]
   public unsafe Cnc.Levels.Observable.IGroupTreeItem* op_MemberSelection()
   {
      return *(Cnc.Levels.Observable.IGroupTreeItem**)pPtr;
   }

   #endregion

   #region IDisposable

         #region Destructors
         [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
         private void Dispose(bool disposing)
         {
            if (disposing)
            {
               DestroyNative();
            }
            else
            {
               FinalizeNative();
            }

         }

         ~GroupTreeItemHandle()
         {
            Dispose(false);
         }
         #endregion

   /// <summary>
   /// SuppressFinalize prevents a second release from the finalizer, and KeepAlive keeps the object
   /// reachable until both calls have finished.
   /// </summary>
   public void Dispose()
   {
      Dispose(true);
      System.GC.SuppressFinalize(this);
      System.GC.KeepAlive(this);
   }
   #endregion

   public unsafe GroupTreeItemHandle(Cnc.Levels.Observable.IGroupTreeItem* p)
   {
       pPtr = Module1.NewBlock<NativeInterop.GroupTreeItemBlock>(p);
   }

   private unsafe void DestroyNative()
   {
       // Released with no reset callback, unlike LevelTreeWrappingHandle and
       // LevelCollectionObserverHandle.
       Module1.ReleaseBlock(ref pPtr, null);
   }

   private void FinalizeNative()
   {
       DestroyNative();
   }
}
