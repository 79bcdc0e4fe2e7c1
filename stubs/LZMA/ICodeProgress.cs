// Stands in for the LZMA SDK's SevenZip.ICodeProgress: the progress callback an Encoder or Decoder
// reports to while coding (bytes read, bytes written).
namespace SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }
}
