/*
 * Singleton model for the EditorBuilder context that holds a PowerCollections Set of
 * IModelSingleton entries, so each entry is stored at most once.
 */
using com.bribevex.Common;
using Wintellect.PowerCollections;

namespace com.bribevex.Context.EditorBuilder
{
    public class EditorBuilderModel : Singleton<EditorBuilderModel>
    {
        public Set<IModelSingleton> AllModelSingletons = new Set<IModelSingleton>();
    }
}
