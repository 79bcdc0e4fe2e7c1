/*
 * Two shell-stage views. One is a loading screen with a tip and a progress slider that can fill
 * itself frame by frame. The other is a message box that shows a tip and forwards confirm or
 * cancel clicks to a stored callback. The text type and format arguments passed to the loading
 * view are only checked for being a defined enum value.
 */
using com.bribevex.Common;
using com.bribevex.nativecode;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace com.bribevex.shell
{
    public class ShellLoadingUIView : MonoBehaviour
    {
        [SerializeField]
        private Slider _slider;
        public Image BG;
        public Text Tip;
        private const float Speed = 0.02f;

        public void Show()
        {
            gameObject.SetActive(true);
            Tip.gameObject.SetActive(true);
            _slider.value = 0;
            _slider.gameObject.SetActive(false);

            var packageName = NativeCodeGlobalInterface.GetPackageName();
            // Hides the background image for one specific package name only.
            if (packageName == "com.kx.dian.and")
            {
                BG.gameObject.SetActive(false);
            }
        }

        public void ShowTip(ShellTextDictType shellTextDictType, params object[] param)
        {
            if (!shellTextDictType.IsEnumDefined())
            {
                return;
            }

            Tip.gameObject.SetActive(true);
        }

        public void ShowProgress(float percent, ShellTextDictType shellTextDictType, params object[] param)
        {
            if (!shellTextDictType.IsEnumDefined())
            {
                return;
            }

            _slider.gameObject.SetActive(true);
            UpdateProgress(percent);
        }

        public void HideProgress()
        {
            _slider.gameObject.SetActive(false);
        }

        public void StartToLoadResource()
        {
            ShowProgress(0, ShellTextDictType.LoadingResource);
            ContextEntranceUtils.StaticStartCoroutine(UpdateProgressSelf());
        }

        public void EndToLoadResource()
        {
            ContextEntranceUtils.StaticStopCoroutine(UpdateProgressSelf());
            // Setting the value to 1 makes a still-running self-filling loop break on its next
            // pass and hide the slider.
            UpdateProgress(1);
        }

        IEnumerator UpdateProgressSelf()
        {
            while (true)
            {
                // Each frame adds Speed and re-quantises through UpdateProgress until the value
                // reaches 1.
                UpdateProgress(_slider.value + Speed);
                if (_slider.value >= 1)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            _slider.gameObject.SetActive(false);
        }

        private void UpdateProgress(float percent)
        {
            // Rounds down to whole percent and caps at 100, so 0.456 becomes 0.45 and 1.5 becomes
            // 1.0; the Slider's own range limits values below its minimum.
            _slider.value = Math.Min((long)(percent * 100), 100L) * 0.01f;
        }
    }

    public class ShellMessageBoxUIView : MonoBehaviour
    {
        public Text Tip;

        public Action<bool> ClickAction;

        public void Show(ShellTextDictType textDictType, Action<bool> click)
        {
            Show(Singleton<DataManager>.Instance.GetShellTextString(textDictType), click);
        }

        public void Show(string tip, Action<bool> click)
        {
            ClickAction = click;
            gameObject.SetActive(true);
            // An empty tip leaves the previous text in place.
            if (!string.IsNullOrEmpty(tip))
            {
                Tip.text = tip;
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The callback stays set after a click or Hide, so a further click calls it again.
        /// </summary>
        public void Click(bool isConfirm)
        {
            if (null == ClickAction)
            {
                return;
            }

            ClickAction(isConfirm);
        }
    }
}
