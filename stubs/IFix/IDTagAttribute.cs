// Stands in for InjectFix's IFix.Core.IDTagAttribute: tags an overload with a number so that a patch can
// tell same-named methods apart. Nothing here reads it.
using System;

namespace IFix.Core
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public class IDTagAttribute : Attribute
    {
        public IDTagAttribute(int id)
        {
            ID = id;
        }

        public int ID { get; private set; }
    }
}
