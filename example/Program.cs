// Plays the host's part over the stand-in host models in stubs/: builds a small model, drives the view models, prints.
using System;
using Cnc.Levels.Observable;
using Cnc.Planes.Observable;
using IGroupTreeItem = Cnc.Planes.Observable.IGroupTreeItem;
using ZalvoBex.ViewModels.Common;
using ZalvoBex.ViewModels.Levels;
using ZalvoBex.ViewModels.Planes;
using ZalvoBex.ViewModels.Toolpath;

static unsafe class Program
{
    /// <summary>
    /// Reads any host model pointer as an IObservableModelProxy and returns its named child model.
    /// Each field of a model, and its Children list, is such a child.
    /// </summary>
    static IObservableModelProxy* Part(void* model, string name) => ((IObservableModelProxy*)model)->GetModel(name);

    /// <summary>
    /// A field's data sits in its child model's "Value", so Set(plane, "Name", "Top") writes "Top"
    /// into the Name child's Value.
    /// </summary>
    static void Set(void* model, string name, object value) => Part(model, name)->SetValue("Value", value);

    static IPlaneTreeItem* NewPlane(string name, double x, double y, double z, int workOffset)
    {
        IPlaneTreeItem* plane = IObservableModelProxy.Create<IPlaneTreeItem>();
        Set(plane, "Name", name);
        Set(plane, "XOrigin", x);
        Set(plane, "YOrigin", y);
        Set(plane, "ZOrigin", z);
        Set(plane, "WorkOffset", workOffset);
        return plane;
    }

    static ILevelTreeItem* NewLevel(int number, string name, string summary)
    {
        ILevelTreeItem* level = IObservableModelProxy.Create<ILevelTreeItem>();
        Set(level, "Name", name);
        Set(level, "LevelNumber", number);
        IEntitySummaryTreeItem* entities = IObservableModelProxy.Create<IEntitySummaryTreeItem>();
        Set(entities, "Name", summary);
        // The entity summary becomes the level's only child, at index 0. The Levels loop later
        // prints it under the level.
        Part(level, "Children")->Insert(0, (IObservableModelProxy*)entities);
        return level;
    }

    /// <summary>
    /// Any child that is not a plane is printed as a group, by name only.
    /// </summary>
    static void PrintPlanes(GroupTreeItemViewModel group)
    {
        Console.WriteLine($"Planes: group '{group.Name.Value}'");
        foreach (TreeItemViewModel item in group.Children)
        {
            if (item is PlaneTreeItemViewModel p)
                Console.WriteLine($"  plane '{p.Name.Value}' origin ({p.XOrigin.Value}, {p.YOrigin.Value}, {p.ZOrigin.Value}) work offset {p.WorkOffset.Value}");
            else
                Console.WriteLine($"  group '{item.Name.Value}'");
        }
    }

    static int Main(string[] args)
    {
        // The first argument goes to AssignValueCommand; with no arguments, "Manual" is used.
        string assignment = args.Length > 0 ? args[0] : "Manual";

        // The host's model.
        IGroupTreeItem* group = IObservableModelProxy.Create<IGroupTreeItem>();
        Set(group, "Name", "Setup 1");
        IObservableModelProxy* planes = Part(group, "Children");
        // Top must stay at index 0, because the edits below cast Children[0] to a plane view model
        // and read planes->GetItem(0).
        planes->Insert(0, (IObservableModelProxy*)NewPlane("Top", 0.0, 0.0, 0.0, 54));
        planes->Insert(1, (IObservableModelProxy*)NewPlane("Front", 10.0, -5.0, 2.5, 55));

        ILevelTreeItemCollection* levels = IObservableModelProxy.Create<ILevelTreeItemCollection>();
        ILevelTreeItem* level1 = NewLevel(1, "Geometry", "3 lines");
        // level1 is kept so its Proxy can be read after MakeActiveCommand runs on levelsVm[0], the
        // view model over this level.
        levels->Proxy.Insert(0, (IObservableModelProxy*)level1);
        levels->Proxy.Insert(1, (IObservableModelProxy*)NewLevel(2, "Stock", "1 solid"));

        IToolpathComment* comment = IObservableModelProxy.Create<IToolpathComment>();
        Set(comment, "Comment", "Rough pocket");
        Set(comment, "OutputComment", true);

        // The panels' view models over it.
        var groupVm = new GroupTreeItemViewModel(group);
        var levelsVm = new LevelTreeItemViewModelCollection(levels);
        var commentVm = new ToolpathCommentViewModel(comment);
        try
        {
            PrintPlanes(groupVm);
            Console.WriteLine("Levels:");
            foreach (LevelTreeItemViewModel level in levelsVm)
            {
                Console.WriteLine($"  {level.LevelNumber.Value} '{level.Name.Value}'");
                foreach (TreeItemViewModel summary in level.Children)
                    Console.WriteLine($"    {summary.Name.Value}");
            }
            Console.WriteLine($"Comment: '{commentVm.Comment.Value}' output {commentVm.OutputComment.Value}");

            // Edits and commands through the view models.
            var top = (PlaneTreeItemViewModel)groupVm.Children[0];
            try
            {
                // If the command rejects the argument, the program returns exit code 1. The
                // finally block still disposes all three view models.
                top.DisplayWorkOffsetAs.AssignValueCommand.Execute(assignment);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine($"AssignValueCommand('{assignment}'): {e.Message}");
                return 1;
            }
            Console.WriteLine($"Top DisplayWorkOffsetAs: {top.DisplayWorkOffsetAs.Value}");

            // EditCommand takes no argument; RenameCommand takes the new name.
            top.EditCommand.Execute(null);
            top.RenameCommand.Execute("Top view");
            levelsVm[0].MakeActiveCommand.Execute(null);
            // These setters write to the host model. The "Host received" lines below read the
            // values back from the host directly, bypassing the view models.
            commentVm.Comment.Value = "Finish pocket";
            commentVm.OutputComment.Value = false;

            Console.WriteLine("Host received:");
            // Prints what the host's plane model at index 0, and level1, recorded for the commands
            // sent through their view models.
            Console.WriteLine($"  plane Top executed: {string.Join(", ", planes->GetItem(0)->Executed)}");
            Console.WriteLine($"  level 1 executed: {string.Join(", ", level1->Proxy.Executed)}");
            Console.WriteLine($"  comment: '{Part(comment, "Comment")->GetValue("Value")}' output {Part(comment, "OutputComment")->GetValue("Value")}");

            // The host inserts a plane; the list follows.
            planes->Insert(1, (IObservableModelProxy*)NewPlane("Side", 0.0, 20.0, 0.0, 56));
            Console.WriteLine("After the host inserts a plane:");
            // The printed order is now Top, Side, Front, because Side went in at index 1 and
            // groupVm was not rebuilt.
            PrintPlanes(groupVm);
        }
        finally
        {
            // The view models are disposed in the reverse order of their creation. This also runs
            // on the exit-code-1 return.
            commentVm.Dispose();
            levelsVm.Dispose();
            groupVm.Dispose();
        }
        // A return of 0 means every step above ran and printed.
        return 0;
    }
}
