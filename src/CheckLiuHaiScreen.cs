/*
 * Holds three inspector settings (a width flag, an X offset and a side flag) and has no behaviour.
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

public class CheckLiuHaiScreen : MonoBehaviour
{
    public bool IsChangeWidth = false;

    public float OffsetX = 80f;
    public bool IsLeft = true;
}
