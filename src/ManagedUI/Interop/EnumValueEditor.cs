/*
 * Specializes the editable value for an enum. It keeps Value in its own auto property and converts
 * native value blocks to enum members when the base reports list changes. It also exposes an
 * AssignValueCommand that parses a member name sent from the view.
 */
using System.Collections.ObjectModel;
namespace ManagedUI.Interop
{
   using System;
   using System.ComponentModel;
   using System.Runtime.ExceptionServices;
   using System.Windows.Input;
   using ZalvoBex.ViewModels.Levels;
   using ZalvoBex.ViewModels.Planes;
   using Cnc.Levels;
   using Cnc.Levels.Observable;

   public class EnumValueEditor : EditableValueBase
   {
      #region AssignValueCommand
      [DisplayName("AssignValueCommand")]
      [Browsable(false)]
      public ICommand AssignValueCommand
      {
         get { return m_AssignValueCommand; }
      }
      /// <summary>
      /// Same destroy order as the base's Enter command: clear the field, notify, then dispose the
      /// old command if it is disposable.
      /// </summary>
      private void DestroyAssignValueCommandProperty()
      {
         m_InPropertyDestroyer = true;

         {
            var oldValue = m_AssignValueCommand;
            m_AssignValueCommand = null;
            RaisePropertyChanged(kAssignValueCommand);
            var disposable = oldValue as IDisposable;
            if (disposable != null)
               disposable.Dispose();
         }
      }
      #endregion

      #region Properties

      #region AggregateIcon Value
      /// <summary>
      /// Overrides the base property, so the base constructor's initial assignment lands here and
      /// the base m_Value field is never written for this type.
      /// </summary>
      public override GroupTreeItemViewModel.AggregateIcon Value
      {
         get;
         set;
      }
      #endregion

      #endregion

      #region Methods
      void OnAssignValueCommand(string value)
      {
         // Enum.Parse is case-sensitive and throws on null or an unknown name. A numeric string
         // such as "7" parses to 7 even when no member has that value.
         Value = (GroupTreeItemViewModel.AggregateIcon)Enum.Parse(typeof(GroupTreeItemViewModel.AggregateIcon), value);
      }
      #endregion


   #region IDisposable
         #region Destructors
         /// <summary>
         /// base.Dispose runs in a finally, so the base observers are released even if the flag
         /// update throws. This m_IsDisposed is separate from the base class's private one.
         /// </summary>
         [HandleProcessCorruptedStateExceptions]
         protected override void Dispose(bool disposing)
      {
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
         #endregion
   #endregion

   #region Fields

   private bool m_IsDisposed;
   private ICommand m_AssignValueCommand;
   #endregion

   #region Constants

   #region Command Names
   private const string kAssignValueCommand = "AssignValueCommand";
   #endregion

   #endregion

      /// <summary>
      /// Add appends even if the value is already present, so the same value can appear twice.
      /// </summary>
      protected override unsafe void AddCollectionValue(ObservableCollection<GroupTreeItemViewModel.AggregateIcon> collection, NativeInterop.AggregateIconValueBlock* spValue)
      {
         collection.Add(Module1.HeldValue<GroupTreeItemViewModel.AggregateIcon>(spValue));
      }

      protected override unsafe void RemoveCollectionValue(ObservableCollection<GroupTreeItemViewModel.AggregateIcon> collection, NativeInterop.AggregateIconValueBlock* spValue)
      {
         // Remove drops only the first equal entry and does nothing when none matches.
         collection.Remove(Module1.HeldValue<GroupTreeItemViewModel.AggregateIcon>(spValue));
      }

      public unsafe EnumValueEditor(IObservableModelProxy* model)
         : base(model)
      {
         // Created without a predicate, so it can always execute; its parameter is the string name
         // passed to OnAssignValueCommand.
         m_AssignValueCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<string>(OnAssignValueCommand);
         RegisterPropertyDestroyer(DestroyAssignValueCommandProperty);
      }
   }
}
