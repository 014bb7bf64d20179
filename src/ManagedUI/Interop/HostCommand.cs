using System;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace ManagedUI.Interop
{
    /// <summary>
    /// A command that hands itself to the host: running it asks the host model to run the command
    /// of that name with the parameter.
    /// </summary>
    public static class HostCommand
    {
        public static unsafe ICommand Create(IObservableModelProxy* model, string name)
        {
            IntPtr proxy = (IntPtr)model;
            return new RelayCommand<object>(parameter => ((IObservableModelProxy*)proxy)->Execute(name, parameter));
        }
    }
}
