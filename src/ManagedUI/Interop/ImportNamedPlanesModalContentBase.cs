/*
 * Wraps an import-named-planes view model as the content of a modal dialog. The base Content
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
  public abstract class ImportNamedPlanesModalContentBase : ModalContentBaseViewModel, IDisposable
  {
    private bool m_IsDisposed;
    private ImportNamedPlanesViewModel m_TypedContent;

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

    public virtual ImportNamedPlanesViewModel TypedContent
    {
      get => this.m_TypedContent;
      set => this.m_TypedContent = value;
    }

    /// <summary>
    /// Both branches end in a finally that calls the base with the same flag, so the modal base is
    /// torn down even if local cleanup throws.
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
