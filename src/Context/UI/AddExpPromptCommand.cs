namespace com.bribevex.Context.UI
{
    /// <summary>
    ///     增加经验值提示命令
    /// </summary>
    public class AddExpPromptCommand : UIBaseCommand
    {
        #region inject

        /// <summary>
        ///     传递参数
        /// </summary>
        [Inject]
        public CommandParam Param { get; set; }

        #endregion

        #region executor

        /// <summary>
        ///     执行
        /// </summary>
        public override void Execute()
        {
        }

        #endregion

        #region parameter

        /// <summary>
        ///     指令参数
        /// </summary>
        public class CommandParam
        {
            /// <summary>
            ///     增加的经验值
            /// </summary>
            public long AddExp;
        }

        #endregion
    }
}
