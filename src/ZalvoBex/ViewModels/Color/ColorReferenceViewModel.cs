/*
 * View model for one native colour reference that exposes its Color sub-model as an
 * EditableColorViewModel built from the proxy's Color model. The constructor registers
 * DestroyColorProperty with the base, which runs it once during Dispose(true) to clear, announce
 * and dispose that property.
 */
using ManagedUI.Interop;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ZalvoBex.ViewModels.Color
{
  public partial class ColorReferenceViewModel : NativeViewModelBase
  {
    private bool m_IsDisposed;
    private EditableColorViewModel m_Color;

    private void DestroyMembers()
    {
      if (this.m_IsDisposed)
        return;
      this.m_IsDisposed = true;
    }

    private void InitializeMembers()
    {
    }

    private void DestroyColorProperty()
    {
      // Clears the field before raising "Color" so listeners see null, and disposes the old view
      // model only afterwards.
      this.m_InPropertyDestroyer = true;
      EditableColorViewModel color = this.m_Color;
      this.m_Color = null;
      this.RaisePropertyChanged("Color");
      if (color != null)
        color.Dispose();
      GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          // This flag is separate from the base's private one, and base.Dispose(true) runs in the
          // finally even if this block throws.
          if (!this.m_IsDisposed)
            this.m_IsDisposed = true;
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
      {
        base.Dispose(false);
      }
    }

    public unsafe ColorReferenceViewModel(IColorReference* model)
      : base(model)
    {
      m_Color = new EditableColorViewModel(m_pModelProxy->GetModel("Color"));
      RegisterPropertyDestroyer(DestroyColorProperty);
      InitializeMembers();
    }

    public EditableColorViewModel Color
    {
      get { return m_Color; }
    }
  }
}
