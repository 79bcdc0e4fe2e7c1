/*
 * Uses the same per-type sequential scheme as GuidGenerator but takes no subtype, so the values it
 * generates have subtype zero after Init. Init must be called after construction to set each
 * seed's type index and zero the rest of the seed.
 */
namespace com.bribevex.Common
{
    //生成GUID管理器，可为每种对象生成GUID
    public sealed class GuidGeneratorManager
    {
        #region ctors

        public GuidGeneratorManager()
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
        /// <returns></returns>
        public ulong GenerateGUID(ObjectType objectType)
        {
            var guid = new GUID();

            if (!TypeUtils.IsEnumDefined(objectType))
            {
                // Undefined enum values get ulong.MaxValue, which equals GUID.GuidInvalidValue.
                return ulong.MaxValue;
            }

            var id = _guidSeeds[(int)objectType].GetId();
            _guidSeeds[(int)objectType].SetId(++id);
            // Example: after Init, the first call for type 1 returns 0x01000001 and the second
            // returns 0x01000002.
            guid.SetValue(_guidSeeds[(int)objectType].GetValue());

            return guid.GetValue();
        }
        #endregion

        #region fields
        private GUID[] _guidSeeds = new GUID[TypeUtils.GetEnumCount<ObjectType>()];   // ObjectType和ObjectType种类SubType的种子值
        #endregion

    }
}
