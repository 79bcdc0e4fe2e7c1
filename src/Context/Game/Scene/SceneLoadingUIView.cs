/*
 * Loading-screen view that shows load progress on a slider. Once preloading is complete, it also
 * shows a random background pair and a hint picked from the loading tables. The progress value is
 * static, so it survives between openings. Each show either resets it or keeps it, depending on
 * the model's NextIsNotResetScrollValue flag. Each frame raises it to the task queue's percent and
 * never lowers it.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace com.bribevex.Context.Game.Scene
{
    public class SceneLoadingUIView : SceneBaseUIView
    {
        /// <summary>
        /// 显示进度
        /// </summary>
        [AutoUIInject]
        public Slider Slider;

        [AutoUIInject("Bg/BackgroundLeft")]
        public Image BackgroundLeft;

        [AutoUIInject("Bg/BackgroundRight")]
        public Image BackgroundRight;

        [AutoUIInject]
        public Text Tip;

        /// <summary>
        /// 记录当前显示的百分比
        /// </summary>
        private static float _percent;

        public SceneLoadingUIView()
        {
        }

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            // Runs before the preload check below, so the slider is set even when the background
            // and tip are skipped.
            Refresh(Singleton<SceneModel>.Instance.NextIsNotResetScrollValue);
            
            // Under this app config the bar is hidden, but UpdateView still computes progress.
            if (ConfigManager.AppInfoConfig.IsNextVersion()) 
                GameObjectHelper.SetActiveSilent(Slider.gameObject, false);

            #region 加载背景
            #region 资源未成功加载 无法设置数据 有需要判断的地方时调用2次方法 
            // Table data is read only after preloading finishes; until then the background and tip
            // stay as they were.
            if (!Singleton<SceneModel>.Instance.IsPreloadComplete)
                return;
            #endregion

            #region 设置背景图片
            var numericalConfigRowCount = ManagerMediator.DataManager.GetTableRowCount<TableTemplateLoading>();
            // Random.Range with int arguments excludes the maximum, so with 5 rows this gives 0 to
            // 4, a valid line index.
            var randTableLine = Random.Range(0, numericalConfigRowCount);
            var tableTemplateLoading = ManagerMediator.DataManager.GetTableDataByLine<TableTemplateLoading>(randTableLine);
            RSpriteLoader.SetSprite(BackgroundLeft, tableTemplateLoading.IconLeft, false);
            RSpriteLoader.SetSprite(BackgroundRight, tableTemplateLoading.IconRight, false);
            #endregion

            #region 设置文本
            var rowCount = ManagerMediator.DataManager.GetTableRowCount<TableTemplateLoadingText>();
            // Picked independently of the background row, so any hint can pair with any
            // background.
            var randomLine = Random.Range(0, rowCount);
            var tableTemplateLoadingText = ManagerMediator.DataManager.GetTableDataByLine<TableTemplateLoadingText>(randomLine);
            Tip.text = tableTemplateLoadingText.Hint;
            #endregion

            #endregion
        }

        protected override void AfterInitAfterShow()
        {
        }

        protected override void UpdateView(float deltaTimeInSecond)
        {
            // With no task queue there is nothing to report, and the bar keeps its last value.
            if (Singleton<SceneModel>.Instance.LoadSceneTaskQueue == null) return;

            // Math.Max stops the bar from moving back: if 0.6 is shown and a queue reports 0.1,
            // 0.6 stays.
            _percent = Math.Max(_percent, Singleton<SceneModel>.Instance.LoadSceneTaskQueue.ProcessedPercent);
            UpdateProgress(_percent);
        }

        private void UpdateProgress(float percent)
        {
            // Truncates to a whole percent and caps at 100. For example, 0.457 becomes 45 and then
            // 0.45, and 1.2 becomes 1.0.
            Slider.value = (Math.Min((long)(percent * 100), 100)) * 0.01f;
        }

        public void Refresh(bool nextIsNotResetScrollValue)
        {
            // When the flag is set, the previous percent carries over, so a chained load continues
            // from where the last one stopped.
            if (!nextIsNotResetScrollValue) _percent = 0;
            UpdateProgress(_percent);
        }
    }
}
