using Cnc.Levels.Observable;
using ManagedUI.Interop;

namespace ZalvoBex.ViewModels.Levels
{
/// <summary>
/// Managed collection over a native level-tree item collection; the native pointer is reinterpreted
/// as the native collection type that the base constructor expects.
/// </summary>
public class LevelTreeItemViewModelCollection : LevelTreeItemCollection
{
	/// <summary>
	/// Passes zero as the third base argument along with the caller's wrapping choice.
	/// </summary>
	public unsafe LevelTreeItemViewModelCollection(ILevelTreeItemCollection* input, ProxyWrapping wrapping)
		: base((NativeLevelTreeItemCollection*)input, wrapping, 0)
	{
	}

	public unsafe LevelTreeItemViewModelCollection(ILevelTreeItemCollection* input)
		: base((NativeLevelTreeItemCollection*)input)
	{
	}
}
}
