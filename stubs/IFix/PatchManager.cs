// Stands in for InjectFix's IFix.Core.PatchManager. Load takes a patch stream and checks that it is a
// patch as this stand-in knows one: it starts with the 8 ASCII bytes "IFIXPTCH". Anything else (empty,
// short, another header) throws InvalidDataException. A patch is kept by a VirtualMachine that cannot run
// it, so no method gets patched.
using System.IO;
using System.Text;

namespace IFix.Core
{
    public static class PatchManager
    {
        private static readonly byte[] s_Header = Encoding.ASCII.GetBytes("IFIXPTCH");

        public static VirtualMachine Load(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            byte[] patch = copy.ToArray();
            if (patch.Length < s_Header.Length)
            {
                throw new InvalidDataException("not a patch: " + patch.Length + " bytes");
            }
            for (int i = 0; i < s_Header.Length; i++)
            {
                if (patch[i] != s_Header[i])
                {
                    throw new InvalidDataException("not a patch: unknown header");
                }
            }
            return new VirtualMachine(patch);
        }
    }
}
