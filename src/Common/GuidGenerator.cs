/*
 * Hands out sequential GUID values for each ObjectType, keeping one seed GUID per enum entry. The
 * constructor only allocates the seeds, with all bits set. Init must run before generating, so
 * that each seed gets its type index and a zero subtype and id.
 */
namespace com.bribevex.Common
{
    //生成GUID器，可为每种对象生成GUID
    public sealed class GuidGenerator
    {
        #region ctors

        public GuidGenerator()
        {
            for (int i = 0; i < TypeUtils.GetEnumCount<ObjectType>(); i++)
            {
                _guidSeeds[i] = new GUID();
            }
        }

        #endregion
        #region functions
        public void Init()
        {
            for (int i = 0; i < TypeUtils.GetEnumCount<ObjectType>(); i++)
            {
                _guidSeeds[i].SetType((char)i);
                _guidSeeds[i].SetSubType('\0');
                _guidSeeds[i].SetId(0);
            }
        }

        /// <summary>
        /// 生成GUID(暂时识别码最大为0xFFFF=65535个GUID)
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="subType"></param>
        /// <returns></returns>
        public ulong GenerateGUID(ObjectType objectType, char subType = '\0')
        {
            var guid = new GUID();

            if (!TypeUtils.IsEnumDefined(objectType))
            {
                return ulong.MaxValue;
            }

            // The seed's id is the counter for the whole type and is shared by every subtype, so
            // the first call returns id 1.
            var id = _guidSeeds[(int)objectType].GetId();
            _guidSeeds[(int)objectType].SetId(++id);
            guid.SetValue(_guidSeeds[(int)objectType].GetValue());
            // Only the returned copy gets the subtype: the first call for type 2 with subtype 3
            // gives 0x02030001, while the seed stays at 0x02000001.
            guid.SetSubType(subType);

            return guid.GetValue();
        }
        #endregion

        #region fields
        private GUID[] _guidSeeds = new GUID[TypeUtils.GetEnumCount<ObjectType>()];   // ObjectType和ObjectType种类SubType的种子值
        #endregion

    }
}
