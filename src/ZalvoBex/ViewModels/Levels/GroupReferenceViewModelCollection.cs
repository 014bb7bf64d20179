/*
 * Group reference view model collection over a native group collection. It casts
 * IGroupReferenceCollection to NativeGroupReferenceCollection and uses either the caller's
 * wrapping delegate or the base default, which creates a GroupReferenceViewModel for each proxy.
 */
using Cnc.Levels.Observable;
using ManagedUI.Interop;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace ZalvoBex.ViewModels.Levels
{
	[DefaultMember("Item")]
	public class GroupReferenceViewModelCollection : GroupReferenceCollectionBase
	{
		public unsafe GroupReferenceViewModelCollection(IGroupReferenceCollection* input, GroupReferenceCollectionBase.ProxyWrapping wrapping)
			: base((NativeGroupReferenceCollection*)input, wrapping, 0)
		{
		}

		public unsafe GroupReferenceViewModelCollection(IGroupReferenceCollection* input)
			: base((NativeGroupReferenceCollection*)input)
		{
		}
	}
}
