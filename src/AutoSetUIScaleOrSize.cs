/*
 * Resizes or rescales the attached RectTransform once in Awake, using the scale or size that
 * ManagerMediator.ScreenDevice gives for the current screen. IsSingleDirection and DirType can
 * make it skip that step, depending on ScreenDevice.IsOverScale.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex;


/// <summary>
/// UI缩放自动适配脚本
/// </summary>
public class AutoSetUIScaleOrSize : MonoBehaviour
{
    public enum DirectionType
    {
        OnlyHorizontal,
        OnlyVertical,
        Both,
    }
    /// <summary>
    /// 是否仅一个方向
    /// </summary>
    public bool IsSingleDirection = false;
    public bool IsScale = true;
    public DirectionType DirType = DirectionType.Both;
    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        if (IsSingleDirection)
        {
            // && binds tighter than ||, so this skips in two cases: horizontal-only with
            // IsOverScale false, or vertical-only with IsOverScale true. Both never skips.
            if (DirType == DirectionType.OnlyHorizontal && !ManagerMediator.ScreenDevice.IsOverScale || DirType == DirectionType.OnlyVertical && ManagerMediator.ScreenDevice.IsOverScale)
            {
                return;
            }
        }
        if (IsScale)
        {
            gameObject.GetComponent<RectTransform>().localScale = ManagerMediator.ScreenDevice.GetUIScale(IsSingleDirection);
        }
        else
        {
            gameObject.GetComponent<RectTransform>().sizeDelta = ManagerMediator.ScreenDevice.GetUISize(IsSingleDirection);
        }
    }
}
