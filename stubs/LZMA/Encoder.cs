// Stands in for the LZMA SDK's SevenZip.Compression.LZMA.Encoder; hands on to SharpCompress's LzmaStream.
// WriteCoderProperties writes the 5 property bytes, Code writes a raw LZMA stream (no header, no end
// marker) of the input, which Decoder reads back given those properties and the uncompressed size.
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    public class Encoder
    {
        private const int BufferSize = 1 << 16;
        private readonly LzmaEncoderProperties _properties = new LzmaEncoderProperties(false);
        private byte[] _coderProperties;

        public Encoder()
        {
        }

        public void WriteCoderProperties(Stream outStream)
        {
            if (_coderProperties == null)
            {
                using (LzmaStream probe = new LzmaStream(_properties, false, Stream.Null))
                {
                    _coderProperties = probe.Properties;
                }
            }
            outStream.Write(_coderProperties, 0, _coderProperties.Length);
        }

        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            long outStart = outStream.Position;
            long processed = 0;
            byte[] buffer = new byte[BufferSize];
            using (LzmaStream lzma = new LzmaStream(_properties, false, outStream))
            {
                while (inSize < 0 || processed < inSize)
                {
                    int toRead = inSize < 0 ? buffer.Length : (int)System.Math.Min(buffer.Length, inSize - processed);
                    int read = inStream.Read(buffer, 0, toRead);
                    if (read <= 0)
                    {
                        break;
                    }
                    lzma.Write(buffer, 0, read);
                    processed += read;
                    if (progress != null)
                    {
                        progress.SetProgress(processed, outStream.Position - outStart);
                    }
                }
            }
            if (progress != null)
            {
                progress.SetProgress(processed, outStream.Position - outStart);
            }
        }
    }
}
