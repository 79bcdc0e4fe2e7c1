// Stands in for the LZMA SDK's SevenZip.Compression.LZMA.Decoder; hands on to SharpCompress's LZMA
// decoder: SetDecoderProperties takes the 5 property bytes, Code decodes a raw LZMA stream until outSize
// bytes are written (nothing for an empty input).
using System.IO;

namespace SevenZip.Compression.LZMA
{
    public class Decoder
    {
        private readonly SharpCompress.Compressors.LZMA.Decoder _decoder = new SharpCompress.Compressors.LZMA.Decoder();

        public Decoder()
        {
        }

        public void SetDecoderProperties(byte[] properties)
        {
            _decoder.SetDecoderProperties(properties);
        }

        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            long inStart = inStream.Position;
            long outStart = outStream.Position;
            if (outSize != 0)
            {
                _decoder.Code(inStream, outStream, inSize, outSize, null);
            }
            if (progress != null)
            {
                progress.SetProgress(inStream.Position - inStart, outStream.Position - outStart);
            }
        }
    }
}
