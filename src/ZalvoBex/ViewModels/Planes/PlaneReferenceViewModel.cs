using Cnc.Common.Observable;
using ZalvoBex.ViewModels.Common;

namespace ZalvoBex.ViewModels.Planes
{
	/// <summary>
	/// A plane as a list refers to it.
	/// </summary>
	public class PlaneReferenceViewModel : TreeItemViewModel
	{
		public unsafe PlaneReferenceViewModel(ITreeItem* model)
			: base(model)
		{
		}
	}
}
