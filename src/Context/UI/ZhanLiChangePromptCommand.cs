/*
 * Keeps a running total of ZhanLi changes across command runs in static fields and fills a prompt
 * view with the values. Execute destroys a pending static TaskQueue and adds ChangeValue to
 * _totalZhanLiChangeValue when such a queue exists, and starts the sum afresh when none exists.
 * Refresh writes TotalValue and either the gain or the loss text into a view found by fixed child
 * paths.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    /// <summary>
    ///     战力变化提示命令
    /// </summary>
    public class ZhanLiChangePromptCommand : UIBaseCommand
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
            // Example: with a pending queue and a total of 50, a ChangeValue of -20 gives 30; with
            // no queue the total becomes -20.
            if (null != _taskQueue)
            {
                ManagerMediator.TaskQueueManager.DestroyObjectImmediately(_taskQueue);
                _totalZhanLiChangeValue += Param.ChangeValue;
            }
            else
            {
                _totalZhanLiChangeValue = Param.ChangeValue;
            }
        }

        /// <summary>
        ///     更新界面
        /// </summary>
        private void Refresh(GameObject viewGameObject,int zhanLiChangeValue)
        {
            // The view needs PanelOffset/Background holding an AutoPlayAudio and TotalZhanLi,
            // AddZhanLi and DecreaseZhanLi children that each carry a Text. Any missing piece
            // stops the refresh, and only a missing AutoPlayAudio is logged.
            if (null == viewGameObject)
            {
                return;
            }

            RectTransform rect = viewGameObject.transform.Find("PanelOffset/Background") as RectTransform;
            if (null == rect)
            {
                return;
            }

            AutoPlayAudio autoPlayAudio = rect.gameObject.GetComponent<AutoPlayAudio>();
            if (null==autoPlayAudio)
            {
                LogManager.LogError("autoPlayAudio == null");
                return;
            }
            // Sound is enabled only for a positive change, and it is set before the text lookups,
            // so the setting applies even if a later lookup fails.
            autoPlayAudio.enabled = Param.ChangeValue > 0;

            Transform totalZhanLiTransform = rect.Find("TotalZhanLi");
            if (null == totalZhanLiTransform)
            {
                return;
            }

            Transform addZhanLiTransform = rect.Find("AddZhanLi");
            if (null == addZhanLiTransform)
            {
                return;
            }

            Transform decreaseZhanLiTransform = rect.Find("DecreaseZhanLi");
            if (null == decreaseZhanLiTransform)
            {
                return;
            }

            Text totalZhanLiText = totalZhanLiTransform.GetComponent<Text>();
            if (null == totalZhanLiText)
            {
                return;
            }

            Text addZhanLiText = addZhanLiTransform.GetComponent<Text>();
            if (null == addZhanLiText)
            {
                return;
            }

            Text decreaseZhanLiText = decreaseZhanLiTransform.GetComponent<Text>();
            if (null == decreaseZhanLiText)
            {
                return;
            }

            totalZhanLiText.text = Param.TotalValue.ToString();
            // The branch follows the sign of Param.ChangeValue, but the number shown is the
            // zhanLiChangeValue argument, and zero counts as a loss. Example: ChangeValue -30 with
            // an argument of -45 shows the loss text with 45.
            if (Param.ChangeValue > 0)
            {
                addZhanLiTransform.gameObject.SetActiveSilent(true);
                decreaseZhanLiTransform.gameObject.SetActiveSilent(false);
                addZhanLiText.text = zhanLiChangeValue.ToString();
            }
            else
            {
                addZhanLiTransform.gameObject.SetActiveSilent(false);
                decreaseZhanLiTransform.gameObject.SetActiveSilent(true);
                decreaseZhanLiText.text = (-zhanLiChangeValue).ToString();
            }
        }
        #endregion

        #region parameter

        /// <summary>
        ///     指令参数
        /// </summary>
        public class CommandParam
        {
            /// <summary>
            ///     原本战力
            /// </summary>
            public int TotalValue;

            /// <summary>
            ///     变化值
            /// </summary>
            public int ChangeValue;

            /// <summary>
            ///     延迟时间
            /// </summary>
            public float DelayTime;
        }

        #endregion

        #region logic

        private const string StringName = "ZhanLiChangePromptCommand";

        /// <summary>
        /// Static, so the pending queue and the running total are shared by every instance of this
        /// command.
        /// </summary>
        private static TaskQueue _taskQueue;

        private static int _totalZhanLiChangeValue;

        #endregion
    }
}
