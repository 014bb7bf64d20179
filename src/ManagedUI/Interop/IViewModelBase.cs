using System.ComponentModel;

namespace ManagedUI.Interop
{
    /// <summary>
    /// What every view model over a host model offers its view.
    /// </summary>
    public interface IViewModelBase : INotifyPropertyChanged
    {
    }
}
