/*
 * Modal wrapper that creates the import view model from the native pointer in its constructor and
 * disposes it before the modal base.
 */
using ZalvoBex.ViewModels.Planes;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ZalvoBex.ViewModels.Planes
{
  public class ImportNamedPlanesModalContentViewModel : ManagedUI.Interop.ImportNamedPlanesModalContentBase
  {
    private ImportNamedPlanesViewModel m_TypedContent;

    public unsafe ImportNamedPlanesModalContentViewModel(Cnc.Planes.Observable.IImportNamedPlanes* model)
    {
      m_TypedContent = new ImportNamedPlanesViewModel(model);
    }

    private void DisposeTypedContent() => this.m_TypedContent?.Dispose();

    /// <summary>
    /// Overrides the base's property with this class's own field, so the base Content property,
    /// which reads TypedContent virtually, returns this content.
    /// </summary>
    public override ImportNamedPlanesViewModel TypedContent => this.m_TypedContent;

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
