/*
 * Builds a tree item collection from an IPlaneTreeItemCollection pointer, reinterpreted as a
 * NativePlaneTreeItemCollection. It uses either the caller's wrapping delegate or the default one
 * that makes plain PlaneTreeItemViewModel items.
 */
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using System.Reflection;
using NativeInterop;

namespace ZalvoBex.ViewModels.Planes
{
	[DefaultMember("Item")]
	public class PlaneTreeItemViewModelCollection : PlaneTreeItemCollectionBase
	{
		public unsafe PlaneTreeItemViewModelCollection(IPlaneTreeItemCollection* input, ProxyWrapping wrapping)
			: base((NativePlaneTreeItemCollection*)input, wrapping, 0)
		{
		}

		public unsafe PlaneTreeItemViewModelCollection(IPlaneTreeItemCollection* input)
			: base((NativePlaneTreeItemCollection*)input)
		{
		}
	}
}
