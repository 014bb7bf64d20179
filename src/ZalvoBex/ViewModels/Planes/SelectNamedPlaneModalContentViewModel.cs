/*
 * Modal wrapper that builds the select view model from the native pointer in its constructor and
 * disposes it ahead of the modal base.
 */
using ZalvoBex.ViewModels.Planes;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ZalvoBex.ViewModels.Planes
{
  public class SelectNamedPlaneModalContentViewModel : ManagedUI.Interop.SelectNamedPlaneModalContentBase
  {
    private SelectNamedPlaneViewModel m_TypedContent;

    public unsafe SelectNamedPlaneModalContentViewModel(Cnc.Planes.Observable.ISelectNamedPlane* model)
    {
      m_TypedContent = new SelectNamedPlaneViewModel(model);
    }

    private void DisposeTypedContent() => this.m_TypedContent?.Dispose();

    /// <summary>
    /// This field-backed override is what the base Content property returns, since Content reads
    /// TypedContent through a virtual call.
    /// </summary>
    public override SelectNamedPlaneViewModel TypedContent => this.m_TypedContent;

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        try
        {
          this.DisposeTypedContent();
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
  }
}
