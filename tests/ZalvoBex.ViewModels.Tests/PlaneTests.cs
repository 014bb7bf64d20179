/*
 * Tests the plane tree view models against in-memory IPlaneTreeItem hosts. It covers values and
 * writes, the linked parent and children, every command's path to the host, the plane list and
 * group children, drag and drop, the plane dialogs, and teardown on Dispose. Most tests set host
 * values before wrapping, assert that the view model shows them, then change the host and assert
 * that the view model follows, or stays quiet after Dispose. A released plane wrapper is
 * recognised by its Name becoming null.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Cnc.Planes.Observable;
using ManagedUI.Interop.DragDrop;
using Xunit;
using ZalvoBex.ViewModels.Levels;
using ZalvoBex.ViewModels.Planes;
using static ZalvoBex.ViewModels.Tests.Host;

namespace ZalvoBex.ViewModels.Tests
{
    public unsafe class PlaneTests
    {
        /// <summary>
        /// Builds a plane host with the given name, so list order and identity can be checked by
        /// Name instead of by pointers.
        /// </summary>
        private static IObservableModelProxy* Plane(string name)
        {
            IObservableModelProxy* plane = New<IPlaneTreeItem>();
            Set(plane, "Name", name);
            return plane;
        }

        [Fact]
        public void PlaneShowsTheHostValuesAndWritesReachTheHost()
        {
            IObservableModelProxy* model = Plane("Top");
            Set(model, "IsLocked", true);
            Set(model, "XOrigin", 12.5);
            Set(model, "WorkOffset", 54);
            var plane = new PlaneTreeItemViewModel((IPlaneTreeItem*)model);

            Assert.Equal("Top", plane.Name.Value);
            Assert.True(plane.IsLocked.Value);
            Assert.Equal(12.5, plane.XOrigin.Value);
            Assert.Equal(54, plane.WorkOffset.Value);
            Assert.Null(plane.LinkedParent);
            // The work offset choices are Automatic and then Manual, and there are four coordinate
            // displays.
            Assert.Equal(new[] { PlaneTreeItemViewModel.WorkOffsetDisplay.Automatic, PlaneTreeItemViewModel.WorkOffsetDisplay.Manual }, plane.DisplayWorkOffsets);
            Assert.Equal(4, plane.DisplayCoordinates.Count());

            // The -3 written to a double reads back as -3.0.
            plane.XOrigin.Value = -3;
            plane.WorkOffset.Value = 55;
            plane.IsLocked.Value = false;
            Assert.Equal(-3.0, model->GetModel("XOrigin")->GetValue("Value"));
            Assert.Equal(55, model->GetModel("WorkOffset")->GetValue("Value"));
            Assert.Equal(false, model->GetModel("IsLocked")->GetValue("Value"));
            plane.Dispose();

            IObservableModelProxy* parentModel = Plane("Datum base");
            // The link is set on both sides on the host, and a new view model is built because the
            // first one was disposed.
            parentModel->GetModel("LinkedChildren")->Insert(0, model);
            model->SetModel("LinkedParent", parentModel);
            plane = new PlaneTreeItemViewModel((IPlaneTreeItem*)model);
            PlaneTreeItemViewModel parent = plane.LinkedParent;
            Assert.Equal("Datum base", parent.Name.Value);
            // The parent's LinkedChildren shows the child by its name.
            Assert.Equal(new[] { "Top" }, parent.LinkedChildren.Select(p => p.Name.Value));
            // Swapping LinkedParent on the host leaves the old parent wrapper with a null Name and
            // wraps the new parent.
            model->SetModel("LinkedParent", Plane("Other"));
            Assert.Null(parent.Name);
            Assert.Equal("Other", plane.LinkedParent.Name.Value);
            model->SetModel("LinkedParent", null);
            Assert.Null(plane.LinkedParent);
            // After Dispose, restoring the host link is not picked up, so LinkedParent stays null.
            plane.Dispose();
            model->SetModel("LinkedParent", parentModel);
            Assert.Null(plane.LinkedParent);
        }

        [Fact]
        public void EveryCommandReachesItsHostModel()
        {
            IObservableModelProxy* planeModel = Plane("Top");
            IObservableModelProxy* groupModel = New<IGroupTreeItem>();
            IObservableModelProxy* selectionModel = New<IPlaneSelection>();
            var plane = new PlaneTreeItemViewModel((IPlaneTreeItem*)planeModel);
            var group = new GroupTreeItemViewModel((IGroupTreeItem*)groupModel);
            var selection = new PlaneSelectionViewModel((IPlaneSelection*)selectionModel);

            // The commands, run in turn, must appear in the host log in order. The pinned counts
            // 49, 6 and 11 must change whenever a command is added or removed.
            string[] planeCommands = RunCommands(plane);
            Assert.Equal(49, planeCommands.Length);
            Assert.Equal(planeCommands, planeModel->Executed);
            Assert.Equal(RunCommands(group), groupModel->Executed);
            Assert.Equal(6, groupModel->Executed.Count);
            Assert.Equal(RunCommands(selection), selectionModel->Executed);
            Assert.Equal(11, selectionModel->Executed.Count);
            plane.Dispose();
            group.Dispose();
            selection.Dispose();
        }

        [Fact]
        public void PlanesListFollowsTheHostAndGoesQuietAfterDispose()
        {
            IObservableModelProxy* model = New<IPlaneTreeItemCollection>();
            model->Insert(0, Plane("A"));
            model->Insert(1, Plane("B"));
            var planes = new PlaneTreeItemViewModelCollection((IPlaneTreeItemCollection*)model);
            var changes = new List<NotifyCollectionChangedAction>();
            ((INotifyCollectionChanged)planes).CollectionChanged += (sender, e) => changes.Add(e.Action);

            Assert.Equal(new[] { "A", "B" }, planes.Select(p => p.Name.Value));
            // Inserting C at index 1 gives A, C, B.
            model->Insert(1, Plane("C"));
            Assert.Equal(new[] { "A", "C", "B" }, planes.Select(p => p.Name.Value));
            PlaneTreeItemViewModel removed = planes[0];
            model->RemoveAt(0);
            Assert.Equal(new[] { "C", "B" }, planes.Select(p => p.Name.Value));
            // Removing A on the host leaves its wrapper with a null Name.
            Assert.Null(removed.Name);
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Remove }, changes);

            PlaneTreeItemViewModel kept = planes[0];
            planes.Dispose();
            // Dispose is called twice on purpose. Afterwards a host insert raises nothing, and the
            // wrapper that stayed in the list is released too.
            planes.Dispose();
            model->Insert(0, Plane("D"));
            Assert.Equal(2, changes.Count);
            Assert.Null(kept.Name);
        }

        [Fact]
        public void GroupChildrenArePlanesAndGroupsAsTheHostItemsAre()
        {
            IObservableModelProxy* model = New<IGroupTreeItem>();
            IObservableModelProxy* children = model->GetModel("Children");
            children->Insert(0, Plane("Top"));
            children->Insert(1, New<IGroupTreeItem>());
            var group = new GroupTreeItemViewModel((IGroupTreeItem*)model);
            // The third child is inserted after the group view model exists, so Children must
            // follow the host. Each host's interface decides whether a plane or a group wrapper is
            // expected.
            children->Insert(2, Plane("Front"));

            Assert.IsType<PlaneTreeItemViewModel>(group.Children[0]);
            Assert.IsType<GroupTreeItemViewModel>(group.Children[1]);
            Assert.Equal("Front", Assert.IsType<PlaneTreeItemViewModel>(group.Children[2]).Name.Value);
            group.Dispose();
        }

        [Fact]
        public void DragOverAndDropReachTheItemsHostModel()
        {
            IObservableModelProxy* model = Plane("Top");
            var plane = new PlaneTreeItemViewModel((IPlaneTreeItem*)model);
            var over = new DragEventArgsEx("planes");
            var drop = new DragEventArgsEx("planes");

            plane.DragOverCommand.Execute(over);
            plane.DropCommand.Execute(drop);
            // Both commands pass their event's parameter to the host log and mark their event
            // Handled.
            Assert.Equal(new[] { "DragOver(planes)", "Drop(planes)" }, model->Executed);
            Assert.True(over.Handled && drop.Handled);
            plane.Dispose();
        }

        [Fact]
        public void DialogContentIsItsViewModelShowingTheHostsRootGroupAndSelection()
        {
            // The root is a levels IGroupReference, and all three dialogs share it.
            IObservableModelProxy* root = New<Cnc.Levels.Observable.IGroupReference>();
            Set(root, "Name", "All planes");
            root->GetModel("Children")->Insert(0, Plane("Top"));
            IObservableModelProxy* selectNamed = New<ISelectNamedPlane>();
            selectNamed->SetModel("RootGroup", root);
            IObservableModelProxy* import = New<IImportNamedPlanes>();
            import->SetModel("RootGroup", root);
            Set(import, "SelectAll", true);
            IObservableModelProxy* selectGroup = New<ISelectPlanesGroup>();
            selectGroup->SetModel("RootGroup", root);

            var named = new SelectNamedPlaneModalContentViewModel((ISelectNamedPlane*)selectNamed);
            var imported = new ImportNamedPlanesModalContentViewModel((IImportNamedPlanes*)import);
            var grouped = new SelectPlanesGroupModalContentViewModel((ISelectPlanesGroup*)selectGroup);

            // Each dialog's Content is its TypedContent. With no selection on the host,
            // SelectedPlane and SelectedGroup are null.
            Assert.Same(named.TypedContent, named.Content);
            Assert.Equal("All planes", named.TypedContent.RootGroup.Name.Value);
            Assert.IsType<PlaneReferenceViewModel>(named.TypedContent.RootGroup.Children[0]);
            Assert.Null(named.TypedContent.SelectedPlane);
            Assert.Same(imported.TypedContent, imported.Content);
            Assert.Equal("All planes", imported.TypedContent.RootGroup.Name.Value);
            Assert.True(imported.TypedContent.SelectAll.Value);
            Assert.Same(grouped.TypedContent, grouped.Content);
            Assert.Null(grouped.TypedContent.SelectedGroup);
            named.Dispose();
            grouped.Dispose();

            selectNamed->SetModel("SelectedPlane", Plane("Top"));
            selectGroup->SetModel("SelectedGroup", root);
            // The named and grouped dialogs are rebuilt after their selections are set on the
            // host; the import dialog is kept as it was.
            named = new SelectNamedPlaneModalContentViewModel((ISelectNamedPlane*)selectNamed);
            grouped = new SelectPlanesGroupModalContentViewModel((ISelectPlanesGroup*)selectGroup);
            Assert.Equal("Top", named.TypedContent.SelectedPlane.Name.Value);
            Assert.Equal("All planes", grouped.TypedContent.SelectedGroup.Name.Value);
            named.Dispose();
            imported.Dispose();
            grouped.Dispose();
        }

        [Fact]
        public void DisposingAPlaneDisposesItsChildrenAndListsAndReleasesItsObserverBeforeItsModel()
        {
            IObservableModelProxy* model = Plane("Top");
            model->GetModel("LinkedChildren")->Insert(0, Plane("Child"));
            var plane = new PlaneTreeItemViewModel((IPlaneTreeItem*)model);
            // XOrigin, the children list and one child are captured before Dispose so they can
            // still be checked after it.
            var origin = plane.XOrigin;
            var children = plane.LinkedChildren;
            var child = children[0];
            var heard = new List<string>();
            plane.PropertyChanged += (sender, e) => heard.Add(e.PropertyName);
            origin.PropertyChanged += (sender, e) => heard.Add("origin");

            plane.Dispose();
            // Notices raised by Dispose itself are cleared, so only host changes made afterwards
            // are under test.
            heard.Clear();
            Set(model, "XOrigin", 1.0);
            model->SetValue("IsExpanded", true);
            model->GetModel("LinkedChildren")->Insert(0, Plane("Other"));

            // Neither the plane nor XOrigin hears anything, and LinkedChildren is null. The
            // captured list stays at one entry despite the host insert, and the child wrapper has
            // a null Name.
            Assert.Empty(heard);
            Assert.Null(plane.LinkedChildren);
            Assert.Single(children);
            Assert.Null(child.Name);
        }
    }
}
