using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ZalvoBex.ViewModels.Tests
{
    /// <summary>Builds stand-in host models for the tests.</summary>
    internal static unsafe class Host
    {
        public static IObservableModelProxy* New<T>() where T : unmanaged => (IObservableModelProxy*)IObservableModelProxy.Create<T>();

        /// <summary>Sets the "Value" of the model's editable part.</summary>
        public static void Set(IObservableModelProxy* model, string part, object value) => model->GetModel(part)->SetValue("Value", value);

        /// <summary>
        /// Runs each command of the view model but drag and drop, every other one with a parameter,
        /// and returns what the host is to record for them.
        /// </summary>
        public static string[] RunCommands(object viewModel)
        {
            var expected = new List<string>();
            foreach (var property in viewModel.GetType().GetProperties().Where(p => p.PropertyType == typeof(ICommand)))
            {
                string name = property.Name.Substring(0, property.Name.Length - "Command".Length);
                if (name == "DragOver" || name == "Drop")
                {
                    continue;
                }
                string parameter = expected.Count % 2 == 0 ? null : "p";
                ((ICommand)property.GetValue(viewModel)).Execute(parameter);
                expected.Add(parameter == null ? name : name + "(p)");
            }
            return expected.ToArray();
        }
    }
}
