/*
 * Base for JSON-backed data, with an overridable post-import hook that does nothing here.
 */
using com.bribevex.SDK;

namespace com.bribevex.Common
{
    public class JsonData : IJsonData, IData
    {
        protected JsonData()
        {

        }

        public virtual void PostImportData()
        {

        }
    }
}
