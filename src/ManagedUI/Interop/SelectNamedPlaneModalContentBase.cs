/*
 * Wraps a select-named-plane view model as the content of a modal dialog. The base Content
 * property reads TypedContent virtually, and this class's disposal is tied to the modal base's
 * disposal.
 */
using ManagedUI.Interop;
using ZalvoBex.ViewModels.Planes;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows;

namespace ManagedUI.Interop
{
  public abstract class SelectNamedPlaneModalContentBase : ModalContentBaseViewModel, IDisposable
  {
    private bool m_IsDisposed;
    private SelectNamedPlaneViewModel m_TypedContent;

    private void ReleaseResources()
    {
      if (this.m_IsDisposed)
        return;
      this.FinalizeResources();
      this.m_IsDisposed = true;
    }

    private void FinalizeResources()
    {
    }

    public override IViewModelBase Content => this.TypedContent;

    public virtual SelectNamedPlaneViewModel TypedContent
    {
      get => this.m_TypedContent;
      set => this.m_TypedContent = value;
    }

    /// <summary>
    /// Each branch finishes by calling the base with the same flag inside a finally, so the modal
    /// base is disposed even when local cleanup throws.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        try
        {
          this.ReleaseResources();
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
          this.FinalizeResources();
        }
        finally
        {
          base.Dispose(false);
        }
      }
    }
  }
}
