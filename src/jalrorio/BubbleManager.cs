/*
 * Shows a floating tip bubble from a single static instance. ShowTips resets any running
 * animation, places the bubble below centre and starts a 2-second DOTween rise. When the tween
 * completes, the bubble and its text are hidden again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace jalrorio
{
    public class BubbleManager : MonoBehaviour
    {
        public static BubbleManager Instance;
        [SerializeField]
        private Text tipsText;
        [SerializeField]
        private Image tipsBG;

        private Tween tipsAnim;


        private void Awake()
        {
            // The newest instance wins, and the previous instance's GameObject is destroyed.
            if (Instance != null)
            {
                Object.Destroy(Instance.gameObject);
            }
            Instance = this;
            // Scales relative to a 1080-pixel-wide screen; for example, a width of 540 gives a
            // scale of 0.5.
            tipsBG.transform.localScale = Vector3.one * Screen.width / 1080;
            tipsText.gameObject.SetActive(false);
            tipsBG.enabled = false;
        }

        public void ShowTips(string tips)
        {
            // Rewinding stops a tip that is still rising before the new tween is created.
            if (tipsAnim != null && tipsAnim.IsPlaying())
            {
                tipsAnim.Rewind();
            }

            // Integer division is used: on a 1920-pixel-high screen, the bubble starts at -384 and
            // rises to 480.
            tipsBG.transform.localPosition = new Vector3(0, -Screen.height / 5, 0);
            tipsText.text = tips;
            tipsAnim = tipsBG.transform.DOLocalMoveY(Screen.height / 4, 2).OnComplete(() =>
            {
                tipsText.gameObject.SetActive(false);
                tipsBG.enabled = false;
            });
            tipsText.gameObject.SetActive(true);
            tipsBG.enabled = true;
        }

        public void ShowNoEnoughMoney()
        {
            ShowTips("金币不足");
        }
    }
}
