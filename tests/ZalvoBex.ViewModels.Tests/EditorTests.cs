/*
 * Tests the editable value view models and the enum editors against in-memory observable host
 * models. They check that reads and writes pass through to the host's "Value" entry, that change
 * notices arrive only until Dispose, and that the assign, enter-key and delete commands reach the
 * host. The Editors table feeds two theories. Each row gives a factory that wraps a raw host
 * pointer in one editor type, a member name, and the integer that member must map to. Each test
 * builds its own hosts through New, so no host state is shared between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Cnc.Common.Observable;
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using Xunit;
using ZalvoBex.ViewModels.Common;
using ZalvoBex.ViewModels.Planes;
using ZalvoBex.ViewModels.Toolpath;

namespace ZalvoBex.ViewModels.Tests
{
    /// <summary>
    /// Marked unsafe because every host model is handled as a raw IObservableModelProxy pointer.
    /// </summary>
    public unsafe class EditorTests
    {
        /// <summary>
        /// Every host here starts as a new proxy from IObservableModelProxy.Create, so tests never
        /// see each other's values or logs.
        /// </summary>
        private static IObservableModelProxy* New() => IObservableModelProxy.Create<IObservableModelProxy>();

        /// <summary>
        /// Builds a host list entry with the given integer in "Value". The list theory expects the
        /// editor to expose it as a number, so Item(5) appears as 5.
        /// </summary>
        private static IObservableModelProxy* Item(int value)
        {
            IObservableModelProxy* item = New();
            item->SetValue("Value", value);
            return item;
        }

        /// <summary>
        /// Turns a non-generic sequence into int[] through Convert.ToInt32, so editor lists holding
        /// boxed enums or ints can be compared with plain int arrays. An element that cannot be
        /// converted throws.
        /// </summary>
        private static int[] Ints(IEnumerable values) => values.Cast<object>().Select(Convert.ToInt32).ToArray();

        /// <summary>
        /// Each row holds a factory that casts the IntPtr to the interface the editor expects, a
        /// member name to assign, and the integer that name must produce. Pointers travel as IntPtr
        /// because MemberData rows are object arrays.
        /// </summary>
        public static IEnumerable<object[]> Editors => new[]
        {
            new object[] { (Func<IntPtr, object>)(p => new TreeItemViewModel.EditableIconSizeViewModel((ITreeItem.IEditableIconSize*)p)), "Large", 3 },
            new object[] { (Func<IntPtr, object>)(p => new EnumValueEditor((IObservableModelProxy*)p)), "Open", 0 },
            new object[] { (Func<IntPtr, object>)(p => new PlaneTreeItemViewModel.EditableIconStateViewModel((IPlaneTreeItem.IEditableIconState*)p)), "UsedMill", 7 },
            new object[] { (Func<IntPtr, object>)(p => new PlaneTreeItemViewModel.EditablePlaneAssignmentViewModel((IPlaneTreeItem.IEditablePlaneAssignment*)p)), "Tplane", 3 },
            new object[] { (Func<IntPtr, object>)(p => new PlaneTreeItemViewModel.EditableWorkOffsetDisplayViewModel((IPlaneTreeItem.IEditableWorkOffsetDisplay*)p)), "Manual", 1 },
            new object[] { (Func<IntPtr, object>)(p => new PlaneTreeItemViewModel.EditableCoordinateDisplayViewModel((IPlaneTreeItem.IEditableCoordinateDisplay*)p)), "LatheX", 3 },
            new object[] { (Func<IntPtr, object>)(p => new PlaneTreeItemViewModel.EditableDebugLevelViewModel((IPlaneTreeItem.IEditableDebugLevel*)p)), "EventLog", 2 },
            new object[] { (Func<IntPtr, object>)(p => new ToolpathToolPlaneWorkOffsetViewModel.EditableOffsetMethodViewModel((IToolpathToolPlaneWorkOffset.IEditableOffsetMethod*)p)), "Manual", 1 },
        };

        [Fact]
        public void EditableValueReadsAndWritesTheHostAndHearsItUntilDisposed()
        {
            IObservableModelProxy* model = New();
            model->SetValue("Value", 2.5);
            // The value 2.5 is set on the host before construction, so the first read shows the
            // view model reads the host rather than a cached default.
            var value = new EditableDoubleViewModel(model);
            var heard = new List<string>();
            value.PropertyChanged += (sender, e) => heard.Add(e.PropertyName);

            Assert.Equal(2.5, value.Value);
            // The int literal becomes 4.0 through the double property, which is why the host is
            // checked against 4.0.
            value.Value = 4;
            Assert.Equal(4.0, model->GetValue("Value"));
            model->SetValue("Value", 1.0);
            Assert.Equal(1.0, value.Value);
            // One notice comes from the earlier write and one from the host-side change, so
            // exactly two "Value" entries are expected.
            Assert.Equal(new[] { "Value", "Value" }, heard);

            // After Dispose a host change must not reach the subscriber, so the count stays at
            // two.
            value.Dispose();
            model->SetValue("Value", 3.0);
            Assert.Equal(2, heard.Count);
            // A host with no "Value" set yields the type default: 0 for the int editor and null
            // for the string editor.
            Assert.Equal(0, new EditableIntViewModel(New()).Value);
            Assert.Null(new EditableStringViewModel(New()).Value);
        }

        [Theory]
        [MemberData(nameof(Editors))]
        public void AssignValueCommandTurnsAMemberNameIntoValue(Func<IntPtr, object> create, string member, int number)
        {
            IObservableModelProxy* model = New();
            // The test starts from a value other than the expected one (1 when the expected number
            // is 0, otherwise 0), so the check after Execute proves the command changed it.
            model->SetValue("Value", number == 0 ? 1 : 0);
            // dynamic lets one test reach AssignValueCommand, Value and Dispose on every editor
            // type in the table; the members are bound at run time.
            dynamic editor = create((IntPtr)model);
            ICommand assign = editor.AssignValueCommand;

            // For example, the "Tplane" row must leave Value at 3.
            assign.Execute(member);
            Assert.Equal(number, Convert.ToInt32((object)editor.Value));
            // An unknown member name throws ArgumentException and leaves Value as it was.
            Assert.Throws<ArgumentException>(() => assign.Execute("NoSuchMember"));
            Assert.Equal(number, Convert.ToInt32((object)editor.Value));
            editor.Dispose();
        }

        [Theory]
        [MemberData(nameof(Editors))]
        public void ValuesFollowTheHostListsUntilDisposedAndCommandsReachTheHost(Func<IntPtr, object> create, string member, int number)
        {
            IObservableModelProxy* model = New();
            model->SetValue("Value", number);
            // The list sub-models are fetched before the editor is built; the later changes then
            // test that the editor follows the live host lists.
            IObservableModelProxy* standard = model->GetModel("StandardValues");
            IObservableModelProxy* recent = model->GetModel("RecentValues");
            // The entry 5 is seeded before construction, so the first list check shows that
            // existing entries are picked up.
            standard->Insert(0, Item(5));
            dynamic editor = create((IntPtr)model);

            Assert.Equal(number, Convert.ToInt32((object)editor.Value));
            Assert.Equal(new[] { 5 }, Ints(editor.StandardValues));
            standard->Insert(1, Item(number));
            Assert.Equal(new[] { 5, number }, Ints(editor.StandardValues));
            // The host edits are mirrored in order: [5] becomes [5, number] and then [number]. The
            // recent list follows its host the same way.
            standard->RemoveAt(0);
            recent->Insert(0, Item(number));
            Assert.Equal(new[] { number }, Ints(editor.StandardValues));
            Assert.Equal(new[] { number }, Ints(editor.RecentValues));

            ((ICommand)editor.EnterKeyCommand).Execute(member);
            ((ICommand)editor.DeleteCommand).Execute(null);
            // The host's Executed log records EnterKey with its parameter in parentheses and
            // Delete with no parameter, in call order.
            Assert.Equal(new[] { "EnterKey(" + member + ")", "Delete" }, model->Executed);

            editor.Dispose();
            // A second Dispose must not throw.
            editor.Dispose();
            // After Dispose the host list changes are no longer mirrored, so both lists stay at
            // [number].
            standard->Insert(0, Item(5));
            recent->RemoveAt(0);
            Assert.Equal(new[] { number }, Ints(editor.StandardValues));
            Assert.Equal(new[] { number }, Ints(editor.RecentValues));
        }

        [Fact]
        public void DisposeNoticesEachDestroyedPropertyOnceBeforeDisposingItThenStopsHearingTheHost()
        {
            // The host is created as ITreeItem so that TreeItemViewModel and GetModel("Name") find
            // the tree item's members.
            IObservableModelProxy* model = (IObservableModelProxy*)IObservableModelProxy.Create<ITreeItem>();
            // The Name sub-model pointer is kept as an IntPtr and cast back inside the handler
            // below.
            IntPtr nameModel = (IntPtr)model->GetModel("Name");
            var item = new TreeItemViewModel((ITreeItem*)model);
            EditableStringViewModel name = item.Name;
            int nameHeard = 0;
            name.PropertyChanged += (sender, e) => nameHeard++;
            var notices = new List<string>();
            item.PropertyChanged += (sender, e) =>
            {
                notices.Add(e.PropertyName);
                // This host write happens while the "Name" notice is being raised during Dispose.
                // nameHeard ending at 1 shows the Name editor is still listening when its notice
                // goes out and stops only afterwards.
                if (e.PropertyName == "Name")
                {
                    ((IObservableModelProxy*)nameModel)->SetValue("Value", "during");
                }
            };

            model->SetValue("IsSelected", true);
            Assert.Equal(new[] { "IsSelected" }, notices);
            // The notice from before Dispose is cleared, so only the notices raised by Dispose
            // remain.
            notices.Clear();
            item.Dispose();

            // Dispose raises one notice per destroyed property, each exactly once and in this
            // order.
            Assert.Equal(new[] { "Name", "SatisfiesFilter", "IconSizeAs", "DragOverCommand", "DropCommand" }, notices);
            Assert.Equal(1, nameHeard);
            Assert.Null(item.Name);
            ((IObservableModelProxy*)nameModel)->SetValue("Value", "after");
            // Writes after Dispose reach neither the released Name editor nor the item, so both
            // counts stay as they were.
            model->SetValue("IsSelected", false);
            Assert.Equal(1, nameHeard);
            Assert.Equal(5, notices.Count);
        }
    }
}
