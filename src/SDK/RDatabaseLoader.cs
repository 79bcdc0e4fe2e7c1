/*
 * Loads a single UnityEngine.Object through the shared simple-resource loader, using the asset
 * extension.
 */
using System;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class RDatabaseLoader : RSimpleResourceLoader<RDatabaseLoader, UnityEngine.Object>
    {
        protected override string Extension
        {
            get { return "asset"; }
        }
    }
}
