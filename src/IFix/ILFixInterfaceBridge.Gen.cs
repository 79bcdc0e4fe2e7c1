using System.Collections;
using System.Collections.Generic;

namespace IFix
{
    /// <summary>
    /// The half of the bridge that InjectFix generates: each interface member runs the patched method
    /// whose id the constructor stored, in the order Current, IEnumerator.Current, MoveNext, Reset, Dispose.
    /// </summary>
    public partial class ILFixInterfaceBridge
    {
        public object Current
        {
            get { return virtualMachine.Execute(methodId_0, this, new object[0]); }
        }

        object IEnumerator.Current
        {
            get { return virtualMachine.Execute(methodId_1, this, new object[0]); }
        }

        public bool MoveNext()
        {
            return (bool)virtualMachine.Execute(methodId_2, this, new object[0]);
        }

        public void Reset()
        {
            virtualMachine.Execute(methodId_3, this, new object[0]);
        }

        public void Dispose()
        {
            virtualMachine.Execute(methodId_4, this, new object[0]);
        }
    }
}
