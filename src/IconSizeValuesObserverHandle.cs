/*
 * Holds a native block for an icon-size values observer node, as a disposable handle. The editable
 * value view model reads the node pointer to detach it, calls reset, and later disposes the
 * handle. Its dispose and finalize paths both end in the shared block release, with reset as the
 * callback.
 */
using System;
using System.Runtime.ExceptionServices;
#pragma warning disable 1591

public sealed partial class IconSizeValuesObserverHandle : IDisposable
{
    #region ------------- Fields -------------

    private unsafe NativeInterop.IconSizeValuesObserverBlock* pPtr;

    #endregion

    #region ------------ Methods -------------

    /// <summary>
    /// Reads the stored observer pointer; null after reset or for a released block.
    /// </summary>
    public unsafe ManagedUI.Interop.IconSizeValueNode* op_MemberSelection()
    {
        // Unlike a direct dereference, the pointer is fetched through Module1.Held; KeepAlive
        // keeps the handle reachable until that read completes.
        ManagedUI.Interop.IconSizeValueNode* result = (ManagedUI.Interop.IconSizeValueNode*)Module1.Held(this.pPtr);
        GC.KeepAlive(this);
        return result;
    }

    public unsafe void reset()
    {
        Module1.ResetValuesObserver(this.pPtr);
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.OnDisposing();
        }
        else
        {
            this.OnFinalizing();
        }
    }

    #region ---- Overrides ----

    #region ---- IDisposable ----

    /// <summary>
    /// [InheritDoc]
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    #endregion

    #endregion

    #endregion

    public unsafe IconSizeValuesObserverHandle(ManagedUI.Interop.IconSizeValueNode* p)
    {
        pPtr = Module1.NewBlock<NativeInterop.IconSizeValuesObserverBlock>(p);
    }

    private unsafe void OnDisposing()
    {
        // Passes the field by reference together with reset as a delegate, the same release
        // pattern the other block handles use.
        Module1.ReleaseBlock(ref pPtr, reset);
    }

    private void OnFinalizing()
    {
        OnDisposing();
    }
}
