/*
 * Declares the IFix bridging types that route calls into a VirtualMachine by method id. Both
 * classes are partial, so the members that use the stored ids are declared elsewhere. A wrapper
 * pairs one method id with an object passed in at construction; the interface bridge stores
 * exactly five method ids next to its storey fields.
 */
using System;
using IFix.Core;
using System.Collections.Generic;

namespace IFix 
{
    public partial class ILFixDynamicMethodWrapper
    {
        VirtualMachine virtualMachine;
        int methodId;

        object anonObj;

        /// <summary>
        /// Shared static table, starting empty.
        /// </summary>
        public static ILFixDynamicMethodWrapper[] wrapperArray = new ILFixDynamicMethodWrapper[0];

        public ILFixDynamicMethodWrapper(VirtualMachine virtualMachine, int methodId, object anonObj)
        {
            this.virtualMachine = virtualMachine;
            this.methodId = methodId;
            this.anonObj = anonObj;
        }
    }

    public partial class ILFixInterfaceBridge : IFix.Core.AnonymousStorey, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<Object>, System.IDisposable
    {
        VirtualMachine virtualMachine;

        int methodId_0;
        int methodId_1;
        int methodId_2;
        int methodId_3;
        int methodId_4;

        /// <summary>
        /// fieldNum goes to the AnonymousStorey base; the ids are copied into fixed fields in array
        /// order.
        /// </summary>
        public ILFixInterfaceBridge(int fieldNum, int[] methodIdArray, VirtualMachine virtualMachine) : base(fieldNum)
        {
            // Any other length is rejected before any field is set.
            if (methodIdArray.Length != 5) throw new Exception("invalid length of methodId array");
            this.virtualMachine = virtualMachine;
            methodId_0 = methodIdArray[0];
            methodId_1 = methodIdArray[1];
            methodId_2 = methodIdArray[2];
            methodId_3 = methodIdArray[3];
            methodId_4 = methodIdArray[4];
        }
    }
}
