/*
 * Singleton that applies an IFix patch at runtime. If the file at PathUtils.InjectFixCodePath
 * exists, its bytes are loaded through PatchManager.Load and the load time is logged.
 */
using System;
using System.IO;
using System.Diagnostics;
using IFix.Core;
using UnityEngine;

namespace IFix
{
    public class InjectFix : com.bribevex.Common.Singleton<InjectFix>
    {
        public void Inject()
        {
            try
            {
                if (!File.Exists(com.bribevex.Common.PathUtils.InjectFixCodePath))
                {
                    // A missing patch file is not an error; the method simply returns.
                    return;
                }

                byte[] bytes = File.ReadAllBytes(com.bribevex.Common.PathUtils.InjectFixCodePath);

                if (bytes != null)
                {
                    com.bribevex.Common.LogManager.LogWarning("loading Assembly-CSharp.patch ...");

                    Stopwatch sw = Stopwatch.StartNew();

                    PatchManager.Load(new MemoryStream(bytes));

                    com.bribevex.Common.LogManager.LogWarning("patch Assembly-CSharp.patch, using " + sw.ElapsedMilliseconds + " ms");
                }
            }
            catch (Exception e)
            {
                // Any failure is logged as a warning and swallowed, so the caller carries on
                // without the patch.
                com.bribevex.Common.LogManager.LogWarning(e);
            }
        }

    }
}
