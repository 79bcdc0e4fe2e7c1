/*
 * File-system helpers that wrap System.IO calls with existence checks, plus extension-name
 * constants. Reading a missing file returns an empty string or null instead of throwing. Writes,
 * copies and moves first create the parent directory through PathUtils. Copies and moves also
 * delete any existing destination, so they replace it. FileRename builds on FileMove.
 * FileReplaceContent builds on ReadAllText and WriteAllText. DeleteUnityFile also removes the
 * companion .meta file, and then the folder once it is empty.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.bribevex.Common
{
    public static class FileUtils
    {
        public static readonly string[] PicFileExtensions = new []
        {
            "jpg", // jpeg Image (JPEG)
            "png", // Portable Network Graphics Image (PNG)
            "tga", // Truevision TGA (Truevision Graphics Adapter)
        };

        public static readonly string[] TextFileExtensions = new[]
        {
            "bytes", // Serialized Data File 
            "conf",  // GroupConfig.LaunchConfig
            "tab",   // TabBin.ASTIANT_Equip_Advance
            "txt",   // version.json.txt
            "dll",   // HotFix_Project.dll.txt
        };

        private const long ChunkSize = 10240000;   // 10M every chunk

        public const string AnimationFileExtension = "anim";
        public const string ABFileExtension = "ab";
        public const string BytesFileExtension = "bytes";
        public const string FBXFileExtension = "fbx";
        public const string MatFileExtension = "mat";
        public const string MP3FileExtension = "mp3";
        public const string PatchFileExtension = "patch";
        public const string PrefabFileExtension = "prefab";
        public const string ShaderFileExtension = "shader";
        public const string UnityFileExtension = "unity";
        public const string AssetFileExtension = "asset";
        public const string PngFileExtension = "png";
        public const string LightmapFileExtension = "exr";
        public const string ManagedLibraryFileExtension = "dll";
        /// <summary>
        /// Unlike the other constants, this one includes its leading dot.
        /// </summary>
        public const string UnmanagedLibraryExtensionName = ".so";
        public const string JsonFileExtension = "json";
        public const string TexturePackerSheetFileExtension = "tpsheet";
        public const string MetaFileExtension = "meta";
        public const string VideoFileExtension = "mp4";
        public const string ShaderVariantsExtension = "shadervariants";
        public const string TTFFontFileExtension = "ttf";
        public const string CustomFontFileExtension = "fontsettings";
        public const string AnimationControllerFileExtension = "controller";

        /// <summary>
        /// get file content
        /// </summary>
        /// <returns></returns>
        public static string ReadAllText(string path)
        {
            // A missing file gives string.Empty, whereas ReadAllLines and ReadAllBytes give null.
            return !File.Exists(path) ? string.Empty : File.ReadAllText(path);
        }

        public static string[] ReadAllLines(string path)
        {
            return !File.Exists(path) ? null : File.ReadAllLines(path);
        }

        public static byte[] ReadAllBytes(string path)
        {
            return !File.Exists(path) ? null : File.ReadAllBytes(path);
        }

        public static void WriteAllLines(string path,string[] lines)
        {
            // Lines are joined with "\n" through StringUtils. Unlike WriteAllText below, no
            // explicit encoding is passed.
            string newContent = StringUtils.LinkTextWithEndString("\n",lines);
            PathUtils.DirectoryCreate(Path.GetDirectoryName(path));
            File.WriteAllText(path, newContent);
        }

        /// <summary>
        /// write content to file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="text"></param>
        public static void WriteAllText(string path, string text)
        {
            PathUtils.DirectoryCreate(Path.GetDirectoryName(path));
            File.WriteAllText(path, text, Global.UTF8);
        }

        /// <summary>
        /// write all bytes
        /// </summary>
        public static void WriteAllBytes(string path, byte[] bytes)
        {
            PathUtils.DirectoryCreate(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// Copies in blocks of bufferSize bytes until Read returns 0 at the end of the source.
        /// </summary>
        private static void InternalCopyTo(Stream source, Stream destination, long bufferSize)
        {
            byte[] array = new byte[bufferSize];
            int count;
            while ((count = source.Read(array, 0, array.Length)) != 0) destination.Write(array, 0, count);
        }

        /// <summary>
        /// get temp file name with full path
        /// </summary>
        public static string GetTempFileName()
        {
            // Path.GetTempFileName creates an empty file on disk and returns its path, which is
            // then combined with Unity's temporary cache path.
            return PathUtils.CombinePath(Application.temporaryCachePath, Path.GetTempFileName());
        }

        /// <summary>
        /// copy file
        /// </summary>
        public static void FileCopy(string sourceFileName, string destFileName)
        {
            if (!File.Exists(sourceFileName)) { return; }
            PathUtils.DirectoryCreate(Path.GetDirectoryName(destFileName));
            // File.Copy without an overwrite flag refuses an existing destination, so the
            // destination is deleted first to let the copy replace it.
            FileDelete(destFileName);
            File.Copy(sourceFileName, destFileName);
        }

        /// <summary>
        /// move file
        /// </summary>
        public static void FileMove(string sourceFileName, string destFileName)
        {
            if (!File.Exists(sourceFileName)) return;
            string directoryName = Path.GetDirectoryName(destFileName);
            // A destination with no directory part, such as a bare file name, makes the move do
            // nothing.
            if (string.IsNullOrEmpty(directoryName)) return;
            PathUtils.DirectoryCreate(directoryName);
            FileDelete(destFileName);
            File.Move(sourceFileName, destFileName);
        }

        /// <summary>
        /// delete file
        /// </summary>
        public static void FileDelete(string filePath)
        {
            if (!File.Exists(filePath)) return;
            File.Delete(filePath);
        }

        /// <summary>
        /// rename file
        /// </summary>
        public static void FileRename(string filePath, string newFileName)
        {
            if (!File.Exists(filePath)) return;
            var fileName = Path.GetFileName(filePath);
            // Nothing happens when the name is unchanged. Replace works on the whole path string,
            // so every occurrence of the old name in the path changes.
            if (string.IsNullOrEmpty(fileName) || string.Compare(fileName, newFileName, StringComparison.Ordinal) == 0) return;
            FileMove(filePath, filePath.Replace(fileName, newFileName));
        }

        /// <summary>
        /// replace file content
        /// </summary>
        public static void FileReplaceContent(string filePath, string oldContent, string newContent)
        {
            // Empty oldContent is rejected because string.Replace throws on an empty search
            // string. An empty file also stops here, at the check below.
            if (!File.Exists(filePath) || string.IsNullOrEmpty(oldContent)) return;
            var content = ReadAllText(filePath);
            if (string.IsNullOrEmpty(content)) return;
            content = content.Replace(oldContent, newContent);
            WriteAllText(filePath, content);
        }

        /// <summary>
        /// delete file and meta
        /// </summary>
         public static void DeleteUnityFile(string filePath)
        {
            // Removes the asset and its .meta file. The containing folder is removed only when
            // nothing is left in it.
            FileDelete(filePath);
            FileDelete(filePath + "." + MetaFileExtension);

            string dirPath= Path.GetDirectoryName(filePath);
            if (!PathUtils.IsEmptyDirectory(dirPath))
                return;

            PathUtils.DeleteUnityDirectory(dirPath);
        }

        /// <summary>
        /// Gets the above file MD5 value extension CONFIGIST
        /// </summary>
        public static string GetFileMD5(string filePath)
        {
            // Hashes the file as a stream. Unlike the other helpers here, a missing file throws
            // from File.OpenRead.
            using (var fileMD5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
            {
                using (var fileStream = File.OpenRead(filePath))
                {
                    return StringUtils.GetMD5FromHash(fileMD5.ComputeHash(fileStream));
                }
            }
        }
    }
}
