using System.Collections;
using com.bribevex.Common;

namespace IFix
{
    /// <summary>
    /// The half of the wrapper that InjectFix generates: one __Gen_Wrap_N per patched signature, each
    /// handing the call to the patch's virtual machine.
    /// </summary>
    public partial class ILFixDynamicMethodWrapper
    {
        public void __Gen_Wrap_1(object P0)
        {
            virtualMachine.Execute(methodId, anonObj, new object[] { P0 });
        }

        public BuildPackageData __Gen_Wrap_34()
        {
            return (BuildPackageData)virtualMachine.Execute(methodId, anonObj, new object[0]);
        }

        public IEnumerator __Gen_Wrap_47(object P0)
        {
            return (IEnumerator)virtualMachine.Execute(methodId, anonObj, new object[] { P0 });
        }

        public void __Gen_Wrap_48(object P0, float P1)
        {
            virtualMachine.Execute(methodId, anonObj, new object[] { P0, P1 });
        }

        public void __Gen_Wrap_59(object P0, long P1, long P2)
        {
            virtualMachine.Execute(methodId, anonObj, new object[] { P0, P1, P2 });
        }
    }

    /// <summary>
    /// Generated with the wrapper: a method id counts as patched only when a loaded patch has put its
    /// wrapper into wrapperArray.
    /// </summary>
    public static class WrappersManagerImpl
    {
        public static bool IsPatched(int id)
        {
            return id >= 0 && id < ILFixDynamicMethodWrapper.wrapperArray.Length && ILFixDynamicMethodWrapper.wrapperArray[id] != null;
        }

        public static ILFixDynamicMethodWrapper GetPatch(int id)
        {
            return ILFixDynamicMethodWrapper.wrapperArray[id];
        }
    }
}
