/*
 * Opens the prompt dynamic effect, and once it plays writes Content into the effect's first Text
 * and sizes it. Short text keeps preferred-size fitting, while long text is capped at
 * _textMaxWidth and wraps onto more height.
 */
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    /// <summary>
    ///     显示提示命令
    /// </summary>
    public class ShowPromptCommand : UIBaseCommand
    {
        /// <summary>
        ///     展示文本宽度
        /// </summary>
        private const int _textMaxWidth = 1000;

        #region inject

        /// <summary>
        ///     展示文本
        /// </summary>
        [Inject]
        public string Content { get; set; }

        #endregion

        #region executor

        /// <summary>
        ///     执行
        /// </summary>
        public override void Execute()
        {
            // 构建动画对象
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.Prompt, null, null).Play(viewGameObject =>
            {
                // Without a view or a Text child, no content is written.
                if (null == viewGameObject)
                {
                    return;
                }
                Text text = viewGameObject.GetComponentInChildren<Text>();
                if (null == text)
                {
                    return;
                }

                text.text = Content;
                ContentSizeFitter contentSizeFitter = text.GetComponent<ContentSizeFitter>();
                // Example: a preferred width of 1200 is at or above 1000, so horizontal fitting is
                // switched off, the width is fixed at 1000 and the height is set to the preferred
                // height plus 12; a width of 800 keeps preferred-size fitting.
                if (text.preferredWidth >= _textMaxWidth)
                {
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    text.rectTransform.sizeDelta = new Vector2(_textMaxWidth, text.preferredHeight + 12);
                }
                else
                {
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                }
            });
        }

        #endregion
    }
}
