/*
 * Singleton hub for EditorBuilder signals, split into a command-side holder and a view-side
 * holder, both created as field initialisers; neither holder class declares any members.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.EditorBuilder
{
    public class EditorBuilderSignalManager : Singleton<EditorBuilderSignalManager>
    {
        public CommandManager CommandSignalManager = new CommandManager();
        public ViewManager ViewSignalManager = new ViewManager();

        #region 分管理类，为了方便信号的管理

        public class CommandManager
        {

        }

        public class ViewManager
        {
        }

        #endregion
    }
}
