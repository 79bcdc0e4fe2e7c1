/*
 * Tick's argument is the elapsed frame time in seconds.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 模块的数据模型单例：启动后依次Init、OnLoadData，之后每帧Tick
    /// </summary>
    public interface IModelSingleton
    {
        void Init();

        void OnLoadData();

        void Tick(float deltaTimeInSecond);
    }
}
