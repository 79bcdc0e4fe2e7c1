/*
 * Compresses one file or the top-level files of a directory with LZMA, and decompresses single
 * files. Each method builds its result in a GUID-named file under the temporary cache path and
 * passes it to FileUtils.FileMove only after it is fully written. A single-file archive holds the
 * 5 coder property bytes, an optional ASCII field of caller-chosen length, the 8-byte uncompressed
 * length and the compressed stream. Nested try blocks close the stream open at each level and
 * delete the temporary file on an IOException before rethrowing it.
 */
namespace com.bribevex.Common
{
    using SevenZip.Compression.LZMA;
    using System;
    using System.IO;
    using System.Text;
    using UnityEngine;
    using Decoder = SevenZip.Compression.LZMA.Decoder;
    using Encoder = SevenZip.Compression.LZMA.Encoder;

    public static class SevenZipCompressor
    {
        private const string BundleAdditionalField = "tank-2018";
        /// <summary>
        /// Read once when the class is first used; every temporary file is created in this
        /// directory.
        /// </summary>
        private static readonly string s_TempPath = Application.temporaryCachePath;
        /// <summary>
        /// Header sizes: the LZMA properties block takes 5 bytes and the uncompressed length is a
        /// 64-bit integer.
        /// </summary>
        private const int PropertiesFieldLength = 5;
        private const int FileLengthFieldLength = 8;

        public static void CompressFileLZMA(string inFile, string outFile, string additionalField = null)
        {
            try
            {
                if (!File.Exists(inFile))
                {
                    // A missing input returns without creating output or throwing.
                    return;
                }
                Encoder encoder = new Encoder();
                FileStream stream = new FileStream(inFile, FileMode.Open);
                try
                {
                    FileStream temp = GetTempFile();
                    string tempPath = temp.Name;
                    try
                    {
                        encoder.WriteCoderProperties(temp);
                        // The field is raw ASCII with no length prefix, so the reader must pass
                        // its exact byte count; a 9-character field makes the header 5 + 9 + 8 =
                        // 22 bytes. Null or empty writes nothing, which matches
                        // additionalFieldSize 0.
                        if (!string.IsNullOrEmpty(additionalField))
                        {
                            byte[] additionalFieldBytes = Encoding.ASCII.GetBytes(additionalField);
                            temp.Write(additionalFieldBytes, 0, additionalFieldBytes.Length);
                        }
                        temp.Write(BitConverter.GetBytes(stream.Length), 0, 8);
                        encoder.Code(stream, temp, stream.Length, -1L, null);
                        temp.Flush();
                        temp.Close();
                        // Both streams are closed before the move so the temporary file is no
                        // longer held open.
                        stream.Close();
                        FileUtils.FileMove(tempPath, outFile);
                    }
                    catch (IOException exception)
                    {
                        // Only IOException is handled: the temporary file is closed and deleted,
                        // then the outer handler closes the input and rethrows.
                        temp.Flush();
                        temp.Close();
                        File.Delete(tempPath);
                        throw exception;
                    }
                }
                catch (IOException exception2)
                {
                    stream.Close();
                    throw exception2;
                }
            }
            catch (IOException exception3)
            {
                throw exception3;
            }
        }

        public static void CompressDirectoryLZMA(string inPath, string outFile)
        {
            try
            {
                // Only files directly inside inPath are read, in the order Directory.GetFiles
                // returns them; a missing directory returns without output.
                if (!Directory.Exists(inPath))
                {
                    return;
                }
                Encoder encoder = new Encoder();
                FileStream outTemp = GetTempFile();
                string tempPath = outTemp.Name;
                try
                {
                    // One properties header serves every entry, and the same encoder is reused for
                    // each file.
                    encoder.WriteCoderProperties(outTemp);
                    string[] files = Directory.GetFiles(inPath);
                    foreach (string file in files)
                    {
                        FileStream fileStream = new FileStream(file, FileMode.Open);
                        try
                        {
                            // Each non-empty file adds an 8-byte length and its own compressed
                            // stream; empty files add nothing and no names are stored, so files of
                            // 100 and 0 bytes give 5 property bytes, 8 bytes holding 100, then one
                            // stream.
                            if (fileStream.Length > 0L)
                            {
                                outTemp.Write(BitConverter.GetBytes(fileStream.Length), 0, 8);
                                encoder.Code(fileStream, outTemp, fileStream.Length, -1L, null);
                            }
                            fileStream.Close();
                        }
                        catch (IOException exception)
                        {
                            fileStream.Close();
                            throw exception;
                        }
                    }
                    outTemp.Flush();
                    outTemp.Close();
                    FileUtils.FileMove(tempPath, outFile);
                }
                catch (IOException exception2)
                {
                    outTemp.Flush();
                    outTemp.Close();
                    File.Delete(tempPath);
                    throw exception2;
                }
            }
            catch (IOException exception3)
            {
                throw exception3;
            }
        }

        /// <summary>
        /// additionalFieldSize must equal the byte count of the field CompressFileLZMA wrote, or
        /// the length is read from the wrong offset.
        /// </summary>
        public static void DecompressFileLZMA(string inFile, string outFile, int additionalFieldSize = 0, string additionalField = null)
        {
            try
            {
                Decoder decoder = new Decoder();
                FileStream inStream = new FileStream(inFile, FileMode.Open);
                try
                {
                    FileStream outStream = GetTempFile();
                    string tempPath = outStream.Name;
                    try
                    {
                        byte[] properties = new byte[5];
                        inStream.Read(properties, 0, 5);
                        // The field bytes are consumed so the next read lands on the length.
                        if (additionalFieldSize > 0)
                        {
                            byte[] additionalFieldBytes = new byte[additionalFieldSize];
                            inStream.Read(additionalFieldBytes, 0, additionalFieldSize);
                            if (additionalField == null)
                            {
                                additionalField = Encoding.ASCII.GetString(additionalFieldBytes);
                            }
                        }
                        byte[] outSizeBytes = new byte[8];
                        inStream.Read(outSizeBytes, 0, 8);
                        long outSize = BitConverter.ToInt64(outSizeBytes, 0);
                        decoder.SetDecoderProperties(properties);
                        // The decoder writes outSize bytes, the length from the header, into the
                        // temporary file.
                        decoder.Code(inStream, outStream, inStream.Length, outSize, null);
                        outStream.Flush();
                        outStream.Close();
                        inStream.Close();
                        FileUtils.FileMove(tempPath, outFile);
                    }
                    catch (IOException exception)
                    {
                        outStream.Flush();
                        outStream.Close();
                        File.Delete(tempPath);
                        throw exception;
                    }
                }
                catch (IOException exception2)
                {
                    inStream.Close();
                    throw exception2;
                }
            }
            catch (IOException exception3)
            {
                throw exception3;
            }
        }

        /// <summary>
        /// Creates and opens an empty file with a fresh GUID name, so concurrent calls get separate
        /// files; the caller owns the returned stream and uses its Name to move or delete it.
        /// </summary>
        private static FileStream GetTempFile()
        {
            string str = Guid.NewGuid().ToString();
            str = Path.Combine(s_TempPath, str);
            return new FileInfo(str).Create();
        }
    }
}
