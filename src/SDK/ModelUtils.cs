using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public static class ModelUtils
    {
        /// <summary>
        /// The sound the model's audio row gives for this action; the invalid id when the model
        /// or its audio row is missing.
        /// </summary>
        public static AudioId GetAudioIdByModelAudioType(int modelId, TableTemplateModelAudio.AudioType audioType)
        {
            var model = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(modelId);
            if (null == model || !ManagerMediator.DataManager.IsTableContainsRow<TableTemplateModelAudio>(model.ModelAudioId))
            {
                return TypeUtils.GetEnumInvalid<AudioId>();
            }
            return ManagerMediator.DataManager.GetTableData<TableTemplateModelAudio>(model.ModelAudioId).GetAudioId(audioType);
        }
    }
}
