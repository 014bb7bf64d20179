/*
 * Mirrors a native level tree collection as a read-only observable list of LevelTreeItemViewModel.
 * The constructor wraps a private ObservableCollection and registers an observer through
 * ProxyList.Follow that keeps the list in step with native changes, then fills it with the current
 * items. Wrap turns each native proxy pointer into a view model through the ProxyWrapping
 * delegate. Dispose stops wrapping, detaches the observer and disposes the wrapped items, then
 * frees the native handles. LevelTreeWrappingHandle and LevelCollectionObserverHandle each own one
 * native block and release it with a reset callback on Dispose or finalization.
 */
namespace ManagedUI.Interop
{
   using System;
   using System.Collections.ObjectModel;
   using System.Collections.Specialized;
   using System.Reflection;
   using System.Runtime.ExceptionServices;
   using ZalvoBex.ViewModels.Levels;
   using Cnc.Levels.Observable;

   [DefaultMember("Item")]
   public class LevelTreeItemCollection : ReadOnlyObservableCollection<LevelTreeItemViewModel>, IDisposable
   {
      #region ProxyWrapping
      public unsafe delegate LevelTreeItemViewModel ProxyWrapping(global::IObservableModelProxy* proxy);
      #endregion
      #region Disposable
      private bool m_IsDisposed;
      /// <summary>
      /// Change notifications reach listeners only while the observer handle still stores a
      /// non-null observer pointer; events raised after that are dropped.
      /// </summary>
      protected override unsafe void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
      {
         if (m_spCollectionObserver.GetPointer() != null)
            base.OnCollectionChanged(args);
      }
      /// <summary>
      /// The cast holds because both constructors pass a new ObservableCollection to the base.
      /// </summary>
      protected ObservableCollection<LevelTreeItemViewModel> ObservableItems
      {
         get
         {
            return (ObservableCollection<LevelTreeItemViewModel>)base.Items;
         }
      }
      #region Methods

      /// <summary>
      /// The wrapping is cleared first so no further native items are converted, then the observer
      /// is detached before the items are disposed. m_IsDisposed only stops OnDecommission from
      /// running twice on this path. Handle disposal uses nested finally blocks so both handles are
      /// freed even if an earlier step throws.
      /// </summary>
      [HandleProcessCorruptedStateExceptions]
      protected virtual unsafe void Dispose(bool disposing)
      {
         if (disposing)
         {
            try
            {
               m_spWrapping.reset();
               m_ProxyWrapping = null;
               Module1.DetachCollectionObserver(m_spCollectionObserver.op_MemberSelection());
               m_spCollectionObserver.reset();

               foreach (var item in ObservableItems)
                  if (item != null)
                     item.Dispose();
               if (!m_IsDisposed)
               {
                  OnDecommission();
                  m_IsDisposed = true;
               }
            }
            finally
            {
               try
               {
                  m_spCollectionObserver.Dispose();
               }
               finally
               {
                  try
                  {
                     m_spWrapping.Dispose();
                  }
                  finally
                  {
                  }
               }
            }
         }
         else
         {
            OnDecommission();
         }
      }

      /// <summary>
      /// Finalization only calls OnDecommission, because each handle releases its own native block
      /// in its own finalizer.
      /// </summary>
      ~LevelTreeItemCollection()
      {
         Dispose(false);
      }

      #region Events
      private void OnDecommission()
      {
      }
      #endregion

      #endregion

      #region IDisposable
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
         GC.KeepAlive(this);
      }
      #endregion
      #endregion

   #region Fields

   private ProxyWrapping m_ProxyWrapping;

   private readonly LevelTreeWrappingHandle m_spWrapping;
   private readonly LevelCollectionObserverHandle m_spCollectionObserver;
   #endregion

      /// <summary>
      /// The int argument is not read.
      /// </summary>
      public unsafe LevelTreeItemCollection(NativeLevelTreeItemCollection* collection, ProxyWrapping wrapping, int unused)
        : base(new ObservableCollection<LevelTreeItemViewModel>())
      {
        m_ProxyWrapping = wrapping;
        m_spWrapping = new LevelTreeWrappingHandle(Module1.NewWrapping<NativeInterop.NativeLevelTreeItemBuffer>(wrapping));
        m_spCollectionObserver = new LevelCollectionObserverHandle((LevelCollectionObserver*)ProxyList.Follow(collection, ObservableItems, Wrap));
        // Fill runs after the observer handle is assigned, so OnCollectionChanged has a handle to
        // check while the initial items are added.
        ProxyList.Fill(collection, ObservableItems, Wrap);
      }

      /// <summary>
      /// The default wrapping treats each proxy as an ILevelTreeItem and builds a
      /// LevelTreeItemViewModel from it.
      /// </summary>
      public unsafe LevelTreeItemCollection(NativeLevelTreeItemCollection* collection)
        : this(collection, proxy => new LevelTreeItemViewModel((Cnc.Levels.Observable.ILevelTreeItem*)proxy), 0)
      {
      }

      /// <summary>
      /// Reads m_ProxyWrapping at call time, and Dispose sets it to null, so conversions work only
      /// before disposal.
      /// </summary>
      private unsafe LevelTreeItemViewModel Wrap(IntPtr proxy)
      {
        return m_ProxyWrapping((IObservableModelProxy*)proxy);
      }
   }
}

public sealed partial class LevelTreeWrappingHandle : System.IDisposable
{
   #region Fields
   private unsafe NativeInterop.LevelTreeWrappingBlock* pPtr;
   #endregion

   #region Constructors
   /// <summary>
   /// Allocates a 16-byte block and constructs the wrapping in place. If construction throws,
   /// constructed stays false and the block is freed with the same size. A null allocation leaves
   /// pPtr null.
   /// </summary>
   public unsafe LevelTreeWrappingHandle(NativeInterop.NativeLevelTreeItemBuffer* target)
   {
      var block = (NativeInterop.LevelTreeWrappingBlock*)Module1.@new(16ul);
      bool constructed = false;
      NativeInterop.LevelTreeWrappingBlock* result;
      try
      {
         if (block != null)
            result = Module1.ConstructWrapping(block, target);
         else
            result = null;
         constructed = true;
      }
      finally
      {
         if (!constructed)
            Module1.delete(block, 16ul);
      }
      pPtr = result;
   }
   #endregion

   #region Methods
   /// <summary>
   /// Reads the buffer pointer stored at the start of the block.
   /// </summary>
   public unsafe NativeInterop.NativeLevelTreeItemBuffer* GetPointer()
   {
      return *(NativeInterop.NativeLevelTreeItemBuffer**)pPtr;
   }

   public unsafe void reset()
   {
      Module1.ResetWrapping(pPtr);
   }
   #endregion

   #region IDisposable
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

   ~LevelTreeWrappingHandle()
   {
      Dispose(false);
   }

   public void Dispose()
   {
      Dispose(true);
      System.GC.SuppressFinalize(this);
      System.GC.KeepAlive(this);
   }
   #endregion

   private unsafe void DestroyNative()
   {
       // reset is passed to ReleaseBlock as the callback for releasing the block.
       Module1.ReleaseBlock(ref pPtr, reset);
   }

   private void FinalizeNative()
   {
       DestroyNative();
   }
}

public sealed partial class LevelCollectionObserverHandle : System.IDisposable
{
   #region Fields
   private unsafe NativeInterop.LevelCollectionObserverBlock* pPtr;
   #endregion

   #region Methods
   /// <summary>
   /// Reads the observer pointer stored at the start of the block, like op_MemberSelection, but
   /// without its null for a released block.
   /// </summary>
   public unsafe ManagedUI.Interop.LevelCollectionObserver* GetPointer()
   {
      return *(ManagedUI.Interop.LevelCollectionObserver**)pPtr;
   }

   [System.Runtime.CompilerServices.SpecialName]
   public unsafe ManagedUI.Interop.LevelCollectionObserver* op_MemberSelection()
   {
      return (ManagedUI.Interop.LevelCollectionObserver*)Module1.Held(pPtr);
   }

   public unsafe void reset()
   {
      Module1.ResetCollectionObserver(pPtr);
   }
   #endregion

   #region IDisposable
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

   ~LevelCollectionObserverHandle()
   {
      Dispose(false);
   }

   public void Dispose()
   {
      Dispose(true);
      System.GC.SuppressFinalize(this);
      System.GC.KeepAlive(this);
   }
   #endregion

   public unsafe LevelCollectionObserverHandle(ManagedUI.Interop.LevelCollectionObserver* p)
   {
       pPtr = Module1.NewBlock<NativeInterop.LevelCollectionObserverBlock>(p);
   }

   private unsafe void DestroyNative()
   {
       // Released the same way as the wrapping handle, with ResetCollectionObserver reached
       // through reset.
       Module1.ReleaseBlock(ref pPtr, reset);
   }

   private void FinalizeNative()
   {
       DestroyNative();
   }
}
