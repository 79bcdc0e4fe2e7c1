/*
 * Shows one value across consecutive sections, each with its own maximum, using two stacked fill
 * images. The lower image shows the previous section as full, and the upper one fills for the
 * section the value has reached. SetValue walks the sections and subtracts each maximum until the
 * value runs out, so the last section visited sets the final images and texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 分段显示数值的滑动条
    /// </summary>
    public class UIMultiTextSlider : MonoBehaviour
    {
        /// <summary>
        /// 显示越后面的数值
        /// </summary>
        [HideInInspector]
        [SerializeField]
        Image _down;

        /// <summary>
        /// 显示前面的数值
        /// </summary>
        [HideInInspector]
        [SerializeField]
        Image _up;

        [SerializeField]
        Text _percentRect;
        [SerializeField]
        Text _percentValueRect;

        public void SetValue(long current, long[] eachSectionMaxValue, SpriteId[] spriteIds = null)
        {
            // For example, 150 with sections [100, 100]: section 0 fills fully and shows 150/100.
            // Then the value drops to 50, and section 1 shows the lower image full, the upper at
            // 0.5 and 50/100.
            for (int i = 0; i < eachSectionMaxValue.Length; i++)
            {
                // The upper image is hidden for the first section, since there is no earlier
                // section to show under it.
                _up.gameObject.SetActiveSilent(i >= 1);
                if (i >= 1)
                {
                    if (spriteIds != null)
                    {
                        // Sprites are indexed by section, so spriteIds needs an entry for each
                        // section reached.
                        RSpriteLoader.SetSprite(_down, spriteIds[i - 1]);
                        RSpriteLoader.SetSprite(_up, spriteIds[i]);
                    }
                    _down.fillAmount = 1.0f;
                    _up.fillAmount = Math.Min(1.0f, MathUtils.SafeDivideFloat(current, eachSectionMaxValue[i]));
                }
                else
                {
                    if (spriteIds != null)
                    {
                        RSpriteLoader.SetSprite(_down, spriteIds[i]);
                    }
                    _down.fillAmount = Math.Min(1.0f, MathUtils.SafeDivideFloat(current, eachSectionMaxValue[i]));
                }
                if (_percentValueRect != null)
                {
                    _percentValueRect.text = StringUtils.LinkText(current, "/", eachSectionMaxValue[i]);
                }
                if (_percentRect != null)
                {
                    _percentRect.text = StringUtils.LinkText(MathUtils.SafeDivideFloat(current * 100f, eachSectionMaxValue[i]), "%");
                }

                // Landing exactly on a section's maximum stops here. For example, 100 with
                // sections [100, 100] stays on the first section, shown full.
                current -= eachSectionMaxValue[i];

                if (current <= 0)
                {
                    break;
                }
            }
        }
    }
}
