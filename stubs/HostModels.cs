// Stand-in for the host's native observable models: each host model type is only its proxy, so a
// pointer to one is a pointer to its IObservableModelProxy.
#pragma warning disable 0649

namespace Cnc.Common.Observable
{
    public struct ITreeItem
    {
        public IObservableModelProxy Proxy;
        public struct IEditableIconSize { public IObservableModelProxy Proxy; }
    }
    public struct ITreeItemCollection { public IObservableModelProxy Proxy; }
}

namespace Cnc.Planes.Observable
{
    public struct IPlaneTreeItem
    {
        public IObservableModelProxy Proxy;
        public struct IEditablePlaneAssignment { public IObservableModelProxy Proxy; }
        public struct IEditableWorkOffsetDisplay { public IObservableModelProxy Proxy; }
        public struct IEditableIconState { public IObservableModelProxy Proxy; }
        public struct IEditableDebugLevel { public IObservableModelProxy Proxy; }
        public struct IEditableCoordinateDisplay { public IObservableModelProxy Proxy; }
    }
    public struct IPlaneTreeItemCollection { public IObservableModelProxy Proxy; }
    public struct IGroupTreeItem { public IObservableModelProxy Proxy; }
    public struct IImportNamedPlanes { public IObservableModelProxy Proxy; }
    public struct ISelectNamedPlane { public IObservableModelProxy Proxy; }
    public struct ISelectPlanesGroup { public IObservableModelProxy Proxy; }
    public struct IPlaneReferenceCollection { public IObservableModelProxy Proxy; }
}

namespace Cnc.Levels.Observable
{
    public struct ILevelTreeItem { public IObservableModelProxy Proxy; }
    public struct ILevelTreeItemCollection { public IObservableModelProxy Proxy; }
    public struct IGroupTreeItem { public IObservableModelProxy Proxy; }
    public struct ISelectLevel { public IObservableModelProxy Proxy; }
    public struct IGroupReference { public IObservableModelProxy Proxy; }
    public struct IGroupReferenceCollection { public IObservableModelProxy Proxy; }
    public struct IEntitySummaryTreeItem { public IObservableModelProxy Proxy; }
    public struct IEntityReferenceCollection { public IObservableModelProxy Proxy; }
}

public struct IChainReference { public IObservableModelProxy Proxy; }
public struct IChainReferenceCollection { public IObservableModelProxy Proxy; }
public struct IColorReference { public IObservableModelProxy Proxy; }
public struct IColorReferenceCollection { public IObservableModelProxy Proxy; }
public struct IEntityReference { public IObservableModelProxy Proxy; }
public struct IPlaneSelection { public IObservableModelProxy Proxy; }
public struct IToolpathComment { public IObservableModelProxy Proxy; }
public struct IToolpathPlaneSelection { public IObservableModelProxy Proxy; }
public struct IToolpathToolPlaneWorkOffset
{
    public IObservableModelProxy Proxy;
    public struct IEditableOffsetMethod { public IObservableModelProxy Proxy; }
}
public struct IMiscellaneousValuesOptions { public IObservableModelProxy Proxy; }
public struct IMiscellaneousInteger { public IObservableModelProxy Proxy; }
public struct IAxisCombinationReference { public IObservableModelProxy Proxy; }
