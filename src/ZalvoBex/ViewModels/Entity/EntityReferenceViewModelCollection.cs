/*
 * Wraps a native entity reference collection in entity view models. The input pointer is cast to
 * NativeEntityReferenceCollection and either a caller's wrapping delegate is used or the base's
 * default, which builds an EntityReferenceViewModel for each proxy.
 */
using Cnc.Levels.Observable;
using ManagedUI.Interop;
using System.Reflection;

namespace ZalvoBex.ViewModels.Entity
{
	[DefaultMember("Item")]
	public class EntityReferenceViewModelCollection : ObservableProxyCollection
	{
		/// <summary>
		/// 0 fills the base constructor's int parameter.
		/// </summary>
		public unsafe EntityReferenceViewModelCollection(IEntityReferenceCollection* input, ObservableProxyCollection.ProxyWrapping wrapping)
			: base((NativeEntityReferenceCollection*)input, wrapping, 0)
		{
		}

		public unsafe EntityReferenceViewModelCollection(IEntityReferenceCollection* input)
			: base((NativeEntityReferenceCollection*)input)
		{
		}
	}
}
