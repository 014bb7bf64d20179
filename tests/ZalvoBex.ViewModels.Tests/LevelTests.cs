/*
 * Tests the level, entity, color, chain, group, plane-reference and toolpath view models over
 * in-memory host models. Values must read through, writes must land in each property's sub-model
 * "Value", every command must reach the host's Executed log, and Dispose must stop all listening.
 * The Lists table runs one theory over every reference collection, pairing a collection factory
 * with a factory for a matching item host. New, Set and RunCommands come from Host through the
 * static import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Cnc.Common.Observable;
using Cnc.Levels.Observable;
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using Xunit;
using ZalvoBex.ViewModels.Chaining;
using ZalvoBex.ViewModels.Color;
using ZalvoBex.ViewModels.Common;
using ZalvoBex.ViewModels.Entity;
using ZalvoBex.ViewModels.Levels;
using ZalvoBex.ViewModels.Planes;
using ZalvoBex.ViewModels.Toolpath;
using static ZalvoBex.ViewModels.Tests.Host;

namespace ZalvoBex.ViewModels.Tests
{
    public unsafe class LevelTests
    {
        /// <summary>
        /// Reads each wrapper's RawNativeModel by reflection and unboxes it, so list contents can
        /// be compared by identity with the host item pointers they wrap.
        /// </summary>
        private static IntPtr Raw(object item) =>
            (IntPtr)Pointer.Unbox(item.GetType().GetProperty("RawNativeModel").GetValue(item));

        /// <summary>
        /// Each row pairs a collection factory with an item factory of the interface that
        /// collection expects. Pointers travel as IntPtr because MemberData rows are object arrays.
        /// </summary>
        public static IEnumerable<object[]> Lists => new[]
        {
            new object[] { (Func<IntPtr, object>)(p => new LevelTreeItemViewModelCollection((ILevelTreeItemCollection*)p)), (Func<IntPtr>)(() => (IntPtr)New<ILevelTreeItem>()) },
            new object[] { (Func<IntPtr, object>)(p => new LevelReferenceCollectionBase((IObservableModelProxy*)p)), (Func<IntPtr>)(() => (IntPtr)New<ITreeItem>()) },
            new object[] { (Func<IntPtr, object>)(p => new EntityReferenceViewModelCollection((IEntityReferenceCollection*)p)), (Func<IntPtr>)(() => (IntPtr)New<IEntityReference>()) },
            new object[] { (Func<IntPtr, object>)(p => new ColorReferenceViewModelCollection((IColorReferenceCollection*)p)), (Func<IntPtr>)(() => (IntPtr)New<IColorReference>()) },
            new object[] { (Func<IntPtr, object>)(p => new ChainReferenceViewModelCollection((IChainReferenceCollection*)p)), (Func<IntPtr>)(() => (IntPtr)New<IChainReference>()) },
            new object[] { (Func<IntPtr, object>)(p => new GroupReferenceViewModelCollection((IGroupReferenceCollection*)p)), (Func<IntPtr>)(() => (IntPtr)New<IGroupReference>()) },
            new object[] { (Func<IntPtr, object>)(p => new TreeItemViewModelCollection((ITreeItemCollection*)p)), (Func<IntPtr>)(() => (IntPtr)New<ITreeItem>()) },
            new object[] { (Func<IntPtr, object>)(p => new PlaneReferenceViewModelCollection((IPlaneReferenceCollection*)p)), (Func<IntPtr>)(() => (IntPtr)New<IPlaneTreeItem>()) },
        };

        [Theory]
        [MemberData(nameof(Lists))]
        public void ListWrapsTheHostItemsFollowsThemAndGoesQuietAfterDispose(Func<IntPtr, object> create, Func<IntPtr> item)
        {
            IObservableModelProxy* model = New<IObservableModelProxy>();
            IntPtr first = item(), second = item(), inserted = item();
            // Two items are in the host before the view is built, which proves that existing items
            // are wrapped at construction.
            model->Insert(0, (IObservableModelProxy*)first);
            model->Insert(1, (IObservableModelProxy*)second);
            object list = create((IntPtr)model);
            var items = (IList)list;
            var changes = new List<NotifyCollectionChangedAction>();
            ((INotifyCollectionChanged)list).CollectionChanged += (sender, e) => changes.Add(e.Action);

            Assert.Equal(new[] { first, second }, items.Cast<object>().Select(Raw));
            // Inserting at index 1 on the host puts the new wrapper at index 1, giving [first,
            // inserted, second].
            model->Insert(1, (IObservableModelProxy*)inserted);
            Assert.Equal(new[] { first, inserted, second }, items.Cast<object>().Select(Raw));
            var removed = (INotifyPropertyChanged)items[0];
            int removedHeard = 0;
            removed.PropertyChanged += (sender, e) => removedHeard++;
            ((IObservableModelProxy*)first)->SetValue("IsSelected", true);
            Assert.Equal(1, removedHeard);
            model->RemoveAt(0);
            // The count is taken right after RemoveAt; it must not grow, because the removed
            // wrapper has to stop hearing its host item.
            int heardUntilRemoved = removedHeard;
            ((IObservableModelProxy*)first)->SetValue("IsSelected", false);
            Assert.Equal(heardUntilRemoved, removedHeard);
            Assert.Equal(new[] { inserted, second }, items.Cast<object>().Select(Raw));
            // Exactly one Add and one Remove are raised, one per host change.
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Remove }, changes);

            ((IDisposable)list).Dispose();
            ((IDisposable)list).Dispose();
            // After a double Dispose a host insert raises nothing, and the list stays at two
            // items.
            model->Insert(0, (IObservableModelProxy*)item());
            Assert.Equal(2, changes.Count);
            Assert.Equal(2, items.Count);
        }

        [Fact]
        public void LevelShowsTheHostValuesAndWritesReachTheHost()
        {
            IObservableModelProxy* model = New<ILevelTreeItem>();
            // Values are set on the host before construction, so the asserts show they are read
            // when the view model is built.
            Set(model, "LevelNumber", 7);
            Set(model, "IsLevelVisible", true);
            Set(model, "IsActiveLevel", false);
            Set(model, "EntityCount", 12);
            IObservableModelProxy* summary = New<IEntitySummaryTreeItem>();
            Set(summary, "Name", "Lines");
            model->GetModel("Children")->Insert(0, summary);
            var level = new LevelTreeItemViewModel((ILevelTreeItem*)model);

            Assert.Equal(7, level.LevelNumber.Value);
            Assert.True(level.IsLevelVisible.Value);
            Assert.False(level.IsActiveLevel.Value);
            Assert.Equal(12, level.EntityCount.Value);
            // The single child's host was made as IEntitySummaryTreeItem, and the test expects it
            // wrapped as EntitySummaryTreeItemViewModel with its name read through.
            Assert.Equal("Lines", Assert.IsType<EntitySummaryTreeItemViewModel>(Assert.Single(level.Children)).Name.Value);

            level.LevelNumber.Value = 8;
            level.IsActiveLevel.Value = true;
            // Each property is backed by its own sub-model, so writes are checked on that
            // sub-model's "Value".
            Assert.Equal(8, model->GetModel("LevelNumber")->GetValue("Value"));
            Assert.Equal(true, model->GetModel("IsActiveLevel")->GetValue("Value"));
            level.Dispose();
        }

        [Fact]
        public void EveryCommandReachesItsHostModel()
        {
            IObservableModelProxy* levelModel = New<ILevelTreeItem>();
            IObservableModelProxy* summaryModel = New<IEntitySummaryTreeItem>();
            IObservableModelProxy* planesModel = New<IToolpathPlaneSelection>();
            IObservableModelProxy* optionsModel = New<IMiscellaneousValuesOptions>();
            var level = new LevelTreeItemViewModel((ILevelTreeItem*)levelModel);
            var summary = new EntitySummaryTreeItemViewModel((IEntitySummaryTreeItem*)summaryModel);
            var planes = new ToolpathPlaneSelectionViewModel((IToolpathPlaneSelection*)planesModel);
            var options = new MiscellaneousValuesOptionsViewModel((IMiscellaneousValuesOptions*)optionsModel);

            // The commands of each view model, run in turn, must appear in the host's Executed log
            // in the same order. Because the counts 21, 5, 3 and 2 are pinned here, adding or
            // removing a command on any of these view models requires this test to change.
            Assert.Equal(RunCommands(level), levelModel->Executed);
            Assert.Equal(21, levelModel->Executed.Count);
            Assert.Equal(RunCommands(summary), summaryModel->Executed);
            Assert.Equal(5, summaryModel->Executed.Count);
            Assert.Equal(RunCommands(planes), planesModel->Executed);
            Assert.Equal(3, planesModel->Executed.Count);
            Assert.Equal(RunCommands(options), optionsModel->Executed);
            Assert.Equal(2, optionsModel->Executed.Count);
            level.Dispose();
            summary.Dispose();
            planes.Dispose();
            options.Dispose();
        }

        [Fact]
        public void SelectLevelDialogShowsTheHostsRootGroupAndSelectedLevel()
        {
            IObservableModelProxy* root = New<IGroupReference>();
            Set(root, "Name", "All levels");
            IObservableModelProxy* selected = New<ILevelTreeItem>();
            Set(selected, "Name", "Walls");
            // The children are a group and then a level, to check that each host item type gets
            // its own view model class.
            root->GetModel("Children")->Insert(0, New<IGroupReference>());
            root->GetModel("Children")->Insert(1, selected);
            IObservableModelProxy* model = New<ISelectLevel>();
            model->SetModel("RootGroup", root);
            var dialog = new SelectLevelModalContentViewModel((ISelectLevel*)model);

            // The dialog's Content and TypedContent are the same object.
            Assert.Same(dialog.TypedContent, dialog.Content);
            Assert.Equal("All levels", dialog.TypedContent.RootGroup.Name.Value);
            Assert.IsType<GroupReferenceViewModel>(dialog.TypedContent.RootGroup.Children[0]);
            Assert.IsType<LevelReferenceViewModel>(dialog.TypedContent.RootGroup.Children[1]);
            // With no SelectedLevel on the host, the dialog shows null.
            Assert.Null(dialog.TypedContent.SelectedLevel);
            dialog.Dispose();

            model->SetModel("SelectedLevel", selected);
            // A new dialog is built after the host gets a SelectedLevel, because the previous one
            // was disposed.
            dialog = new SelectLevelModalContentViewModel((ISelectLevel*)model);
            LevelReferenceViewModel walls = dialog.TypedContent.SelectedLevel;
            Assert.Equal("Walls", walls.Name.Value);
            IObservableModelProxy* roof = New<ILevelTreeItem>();
            Set(roof, "Name", "Roof");
            model->SetModel("SelectedLevel", roof);
            // Replacing SelectedLevel on the host leaves the old wrapper with a null Name and
            // wraps the new level.
            Assert.Null(walls.Name);
            Assert.Equal("Roof", dialog.TypedContent.SelectedLevel.Name.Value);
            // Setting null on the host clears the selection in the view model too.
            model->SetModel("SelectedLevel", null);
            Assert.Null(dialog.TypedContent.SelectedLevel);
            dialog.Dispose();
        }

        [Fact]
        public void ToolpathViewModelsShowTheHostValuesAndWritesReachTheHost()
        {
            IObservableModelProxy* planesModel = New<IToolpathPlaneSelection>();
            Set(planesModel, "OriginX", 1.5);
            planesModel->GetModel("PlaneReferences")->Insert(0, New<IPlaneTreeItem>());
            IObservableModelProxy* offsetModel = New<IToolpathToolPlaneWorkOffset>();
            // A host SetWorkOffsetBy of 1 must read back as OffsetMethod.Manual, matching the
            // "Manual" row in the editor tests.
            Set(offsetModel, "SetWorkOffsetBy", 1);
            Set(offsetModel, "WorkOffset", 54);
            IObservableModelProxy* commentModel = New<IToolpathComment>();
            Set(commentModel, "Comment", "Rough");
            Set(commentModel, "OutputComment", true);
            IObservableModelProxy* colorModel = New<IColorReference>();
            Set(colorModel, "Color", 12);
            var planes = new ToolpathPlaneSelectionViewModel((IToolpathPlaneSelection*)planesModel);
            var offset = new ToolpathToolPlaneWorkOffsetViewModel((IToolpathToolPlaneWorkOffset*)offsetModel);
            var comment = new ToolpathCommentViewModel((IToolpathComment*)commentModel);
            var color = new ColorReferenceViewModel((IColorReference*)colorModel);

            Assert.Equal(1.5, planes.OriginX.Value);
            Assert.Single(planes.PlaneReferences);
            Assert.Equal(ToolpathToolPlaneWorkOffsetViewModel.OffsetMethod.Manual, offset.SetWorkOffsetBy.Value);
            Assert.Equal(54, offset.WorkOffset.Value);
            Assert.Equal("Rough", comment.Comment.Value);
            Assert.True(comment.OutputComment.Value);
            Assert.Equal(12, color.Color.Value);

            // Writes go to each property's sub-model. The -2 written through the double property
            // reads back as -2.0.
            planes.OriginZ.Value = -2;
            offset.WorkOffset.Value = 55;
            comment.Comment.Value = "Finish";
            comment.OutputComment.Value = false;
            color.Color.Value = 3;
            Assert.Equal(-2.0, planesModel->GetModel("OriginZ")->GetValue("Value"));
            Assert.Equal(55, offsetModel->GetModel("WorkOffset")->GetValue("Value"));
            Assert.Equal("Finish", commentModel->GetModel("Comment")->GetValue("Value"));
            Assert.Equal(false, commentModel->GetModel("OutputComment")->GetValue("Value"));
            Assert.Equal(3, colorModel->GetModel("Color")->GetValue("Value"));
            planes.Dispose();
            offset.Dispose();
            comment.Dispose();
            color.Dispose();
        }

        [Fact]
        public void DisposingALevelDisposesItsChildrenAndStopsHearingTheHost()
        {
            IObservableModelProxy* model = New<ILevelTreeItem>();
            model->GetModel("Children")->Insert(0, New<IEntitySummaryTreeItem>());
            var level = new LevelTreeItemViewModel((ILevelTreeItem*)model);
            // The children list, the summary and LevelNumber are captured before Dispose so they
            // can still be checked after it.
            var children = level.Children;
            var summary = (EntitySummaryTreeItemViewModel)children[0];
            var number = level.LevelNumber;
            var heard = new List<string>();
            level.PropertyChanged += (sender, e) => heard.Add(e.PropertyName);
            number.PropertyChanged += (sender, e) => heard.Add("number");

            level.Dispose();
            // Notices raised by Dispose itself are cleared, so only host changes made afterwards
            // are under test.
            heard.Clear();
            Set(model, "LevelNumber", 3);
            model->SetValue("IsExpanded", true);
            model->GetModel("Children")->Insert(0, New<IEntitySummaryTreeItem>());

            // Neither the level nor LevelNumber hears anything. Children is null on the level, the
            // captured list stays at one entry despite the host insert, and the child's
            // SelectCommand is null once it is disposed.
            Assert.Empty(heard);
            Assert.Null(level.Children);
            Assert.Single(children);
            Assert.Null(summary.SelectCommand);
        }
    }
}
