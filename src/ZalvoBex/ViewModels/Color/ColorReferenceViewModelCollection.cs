/*
 * Typed entry point that casts an IColorReferenceCollection pointer to the native collection type
 * and passes it, with or without a custom wrapping delegate, to the colour reference observable
 * list.
 */
using ManagedUI.Interop;
using System.Reflection;

namespace ZalvoBex.ViewModels.Color
{
  [DefaultMember("Item")]
  public class ColorReferenceViewModelCollection : ColorReferenceObservableList
  {
    public unsafe ColorReferenceViewModelCollection(
      IColorReferenceCollection* input,
      ColorReferenceObservableList.ProxyWrapping wrapping)
      : base((NativeColorReferenceCollection*) input, wrapping, 0)
    {
    }

    public unsafe ColorReferenceViewModelCollection(IColorReferenceCollection* input)
      : base((NativeColorReferenceCollection*) input)
    {
    }
  }
}
