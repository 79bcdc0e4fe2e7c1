// Stands in for InjectFix's IFix.Core.AnonymousStorey: the base of objects that hold a patched closure's
// fields, fieldNum slots of them.
namespace IFix.Core
{
    public class AnonymousStorey
    {
        protected readonly object[] unmanagedFields;

        public AnonymousStorey(int fieldNum)
        {
            unmanagedFields = new object[fieldNum];
        }
    }
}
