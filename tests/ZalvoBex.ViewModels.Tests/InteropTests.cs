/*
 * Tests the handle types that hold native host pointers. Each handle must give back the pointer it
 * was given, drop it on reset, and accept a repeated Dispose. Observers attached through Module1
 * are checked by the order of their callbacks and by silence after detach and reset.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Cnc.Planes.Observable;
using ManagedUI.Interop;
using NativeInterop;
using Xunit;

namespace ZalvoBex.ViewModels.Tests
{
    public unsafe class InteropTests
    {
        /// <summary>
        /// Reads the private pPtr field by reflection and unboxes the Pointer, so a test can see
        /// whether Dispose cleared the handle's block.
        /// </summary>
        private static void* Block(object handle) =>
            Pointer.Unbox(handle.GetType().GetField("pPtr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handle));

        [Fact]
        public void HandleGivesBackItsHostPointerUntilResetAndFreesItsBlockOnce()
        {
            IPlaneSelection* selection = IObservableModelProxy.Create<IPlaneSelection>();
            var handle = new NativePlaneSelectionHandle(selection);

            Assert.True(handle.op_MemberSelection() == selection);
            // reset drops the held pointer, after which op_MemberSelection returns null.
            handle.reset();
            Assert.True(handle.op_MemberSelection() == null);
            handle.Dispose();
            // Dispose leaves pPtr null, and the second Dispose must not throw.
            Assert.True(Block(handle) == null);
            handle.Dispose();
        }

        [Fact]
        public void WrappingBlockKeepsTheWrappingUntilReset()
        {
            Func<int> wrapping = () => 7;
            NativeBlock* buffer = Module1.NewWrapping<NativeBlock>(wrapping);
            var handle = new TreeItemWrappingHandle(buffer);

            Assert.True(handle.GetWrapped() == buffer);
            // The first IntPtr in the block is a GCHandle whose target is the very delegate passed
            // to NewWrapping.
            Assert.Same(wrapping, GCHandle.FromIntPtr(*(IntPtr*)buffer).Target);
            handle.reset();
            Assert.True(handle.GetWrapped() == null);
            handle.Dispose();
            handle.Dispose();
        }

        [Fact]
        public void AttachedObserversHearTheHostUntilDetachedAndResetFreesThem()
        {
            IObservableModelProxy* list = IObservableModelProxy.Create<IObservableModelProxy>();
            IObservableModelProxy* item = (IObservableModelProxy*)IObservableModelProxy.Create<IPlaneTreeItem>();
            var heard = new List<string>();
            var items = new NativeCollectionObserver((CollectionObserverNative*)Module1.AttachItemsObserver(
                list, (index, changed, added) => heard.Add((added ? "+" : "-") + index + (changed == item ? "" : "?"))));
            var values = new TreeObserverHandle(Module1.AttachPropertyObserver(list, name => heard.Add(name)));

            list->Insert(0, item);
            list->SetValue("Name", "Top");
            list->RemoveAt(0);
            // Insert, set and remove give exactly these three entries, in call order.
            Assert.Equal(new[] { "+0", "Name", "-0" }, heard);

            // Once detached, the items observer hears nothing more. The second detach checks that
            // detaching twice is allowed.
            Module1.DetachCollectionObserver(items.op_MemberSelection());
            list->Insert(0, item);
            Assert.Equal(3, heard.Count);
            Module1.DetachCollectionObserver(items.op_MemberSelection());

            // reset clears the collection and frees the property observer, so the later write adds
            // nothing.
            items.reset();
            Assert.True(items.GetCollection() == null);
            values.reset();
            list->SetValue("Name", "Front");
            Assert.Equal(3, heard.Count);
            items.Dispose();
            values.Dispose();
        }
    }
}
