/*
 * Typed entry point that casts an IChainReferenceCollection pointer to the native collection type
 * and forwards it, with an optional custom wrapping, to the chain reference observable list.
 */
using ManagedUI.Interop;
using System.Reflection;

namespace ZalvoBex.ViewModels.Chaining
{
  [DefaultMember("Item")]
  public class ChainReferenceViewModelCollection : ChainReferenceObservableList
  {
    public unsafe ChainReferenceViewModelCollection(
      IChainReferenceCollection* input,
      ChainReferenceObservableList.ProxyWrapping wrapping)
      : base((NativeChainReferenceCollection*) input, wrapping, 0)
    {
    }

    public unsafe ChainReferenceViewModelCollection(IChainReferenceCollection* input)
      : base((NativeChainReferenceCollection*) input)
    {
    }
  }
}
