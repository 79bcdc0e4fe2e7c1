// Stands in for InjectFix's IFix.Core.VirtualMachine, the interpreter that runs patched methods. No
// interpreter exists here: a loaded patch is kept as bytes and any call into it throws, so nothing is
// ever patched.
using System;

namespace IFix.Core
{
    public class VirtualMachine
    {
        private readonly byte[] _patch;

        internal VirtualMachine(byte[] patch)
        {
            _patch = patch;
        }

        public object Execute(int methodId, object anonObj, object[] args)
        {
            throw new NotSupportedException("no virtual machine runs patched method " + methodId + " (patch of " + _patch.Length + " bytes)");
        }
    }
}
