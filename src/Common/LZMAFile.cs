/*
 * Compresses and decompresses single files with the LZMA coder, writing the 5 coder property bytes
 * and the 8-byte uncompressed length ahead of the compressed stream. The public synchronous
 * methods and the coroutine wrappers both pack their arguments into a FileChangeInfo and go
 * through the private object-taking overloads, which do the stream work. The async variants run
 * those overloads on a new thread and poll it once per frame, relaying progress on the coroutine's
 * own thread.
 */
namespace com.bribevex.Common
{
    using SevenZip;
    using SevenZip.Compression.LZMA;
    using System;
    using System.Collections;
    using System.IO;
    using System.Threading;
    using UnityEngine;

    public class LZMAFile
    {
        public LZMAFile()
        {
        }

        [IFix.Core.IDTag(1)]
        public static void Compress(string inpath, string outpath, ProgressDelegate progress)
        {
            FileChangeInfo info1 = new FileChangeInfo {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = progress
            };
            // The cast selects the private object overload, the same entry point the async
            // wrappers hand to a thread.
            Compress((object) info1);
        }

        /// <summary>
        /// Takes object so it fits ParameterizedThreadStart; an argument of another type fails the
        /// cast before the try block and so is neither logged nor cleaned up here.
        /// </summary>
        [IFix.Core.IDTag(0)]
        private static void Compress(object obj)
        {
            FileChangeInfo info = (FileChangeInfo) obj;
            string inFile = info.InPath;
            string outFile = info.OutPath;
            CodeProgress progress = null;
            if (info.ProgressDelegate != null)
            {
                progress = new CodeProgress(info.ProgressDelegate);
            }
            try
            {
                // The output directory is created first, since FileMode.Create cannot open a file
                // in a missing directory.
                PathUtils.DirectoryCreate(Path.GetDirectoryName(outFile), true);
                Encoder encoder = new Encoder();
                FileStream inStream = new FileStream(inFile, FileMode.Open);
                FileStream outStream = new FileStream(outFile, FileMode.Create);
                encoder.WriteCoderProperties(outStream);
                // The uncompressed length is written with BitConverter in the machine's byte
                // order; a 1,000-byte input gives 5 property bytes, 8 bytes holding 1000, then the
                // compressed data, and DeCompress reads them back in that order.
                outStream.Write(BitConverter.GetBytes(inStream.Length), 0, 8);
                // The compressed size isn't known beforehand, so -1 is passed as the output size.
                encoder.Code(inStream, outStream, inStream.Length, -1L, progress);
                outStream.Flush();
                outStream.Close();
                inStream.Close();
            }
            catch (Exception exception)
            {
                // A failed run is logged and leaves no output file, which is how callers and the
                // async wrappers tell it from a finished one.
                LogManager.LogException(new object[] { exception });
                FileUtils.FileDelete(outFile);
            }
        }

        [IFix.Core.IDTag(1)]
        public static void DeCompress(string inpath, string outpath, ProgressDelegate progress)
        {
            FileChangeInfo info1 = new FileChangeInfo {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = progress
            };
            DeCompress((object) info1);
        }

        [IFix.Core.IDTag(0)]
        private static void DeCompress(object obj)
        {
            FileChangeInfo info = (FileChangeInfo) obj;
            string inFile = info.InPath;
            string outFile = info.OutPath;
            CodeProgress progress = null;
            if (info.ProgressDelegate != null)
            {
                progress = new CodeProgress(info.ProgressDelegate);
            }
            try
            {
                PathUtils.DirectoryCreate(Path.GetDirectoryName(outFile), true);
                Decoder decoder = new Decoder();
                FileStream inStream = new FileStream(inFile, FileMode.Open);
                FileStream outStream = new FileStream(outFile, FileMode.Create);
                byte[] properties = new byte[5];
                // These reads mirror Compress: 5 property bytes, then the 8-byte length, leaving
                // the stream at the first compressed byte.
                inStream.Read(properties, 0, properties.Length);
                byte[] buffer = new byte[8];
                inStream.Read(buffer, 0, buffer.Length);
                long outSize = BitConverter.ToInt64(buffer, 0);
                decoder.SetDecoderProperties(properties);
                // outSize, the original length from the header, tells the decoder how many bytes
                // to produce.
                decoder.Code(inStream, outStream, inStream.Length, outSize, progress);
                outStream.Flush();
                outStream.Close();
                inStream.Close();
            }
            catch (Exception exception)
            {
                LogManager.LogException(new object[] { exception });
                FileUtils.FileDelete(outFile);
            }
        }

        public static IEnumerator CompressAsync(string inpath, string outpath, ProgressDelegate progress)
        {
            System.Threading.Thread thread = new System.Threading.Thread(new ParameterizedThreadStart(LZMAFile.Compress));
            long tempProcessSize = 0L;
            long tempSize = 0L;
            // The worker only stores its latest counts in these captured locals, and the coroutine
            // forwards them, so the caller's delegate runs on whichever thread steps the
            // enumerator; if the worker last reported 400 of 1000, the next frame calls
            // progress(400, 1000).
            ProgressDelegate changeDelegate = delegate (long processSize, long size) {
                tempProcessSize = processSize;
                tempSize = size;
            };
            FileChangeInfo info = new FileChangeInfo {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = changeDelegate
            };
            thread.Start(info);
            // IsAlive turns false once the worker returns, whether it finished or failed.
            while (thread.IsAlive)
            {
                yield return null;
                if (progress != null)
                {
                    progress(tempProcessSize, tempSize);
                }
            }
            yield return null;
        }

        /// <summary>
        /// Same polling scheme as CompressAsync, with DeCompress on the worker thread.
        /// </summary>
        public static IEnumerator DeCompressAsync(string inpath, string outpath, ProgressDelegate progress)
        {
            System.Threading.Thread thread = new System.Threading.Thread(new ParameterizedThreadStart(LZMAFile.DeCompress));
            long tempProcessSize = 0L;
            long tempSize = 0L;
            ProgressDelegate changeDelegate = delegate (long processSize, long size) {
                tempProcessSize = processSize;
                tempSize = size;
            };
            FileChangeInfo info = new FileChangeInfo {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = changeDelegate
            };
            thread.Start(info);
            while (thread.IsAlive)
            {
                yield return null;
                if (progress != null)
                {
                    progress(tempProcessSize, tempSize);
                }
            }
            yield return null;
        }
    }
}
