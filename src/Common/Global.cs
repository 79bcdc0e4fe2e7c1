/*
 * Shared constants and read-only defaults for the game: buff limits, color scaling, default
 * positions, rotations and scales, frame and timing values, debug switches and per-package
 * identifiers. Every member is static, so values are read directly through the class with no
 * instance or setup call.
 */
using System;
using System.Text;
using UnityEngine;

namespace com.bribevex.Common
{
    public static class Global
    {
        public const int MaxBuffCount = 15;
        public const float BuffEffectWidth = 1;
        /// <summary>
        /// Multiplying a 0–255 channel value by this maps it to Unity's 0–1 color range, for
        /// example 128 * (1/255) ≈ 0.502.
        /// </summary>
        public const float ColorConverter = 1/255f;

        public static readonly Vector3 s_DefaultUnfrozenPosition = Vector3.right + Vector3.forward;
        public static readonly Vector3 s_BornPosition = new Vector3(-10000, -10000f, -10000f);
        public static readonly Vector3 s_ZeroPosition = Vector3.zero;
        public static readonly Vector3 s_BornRotate = Vector3.zero;
        public static readonly Vector3 s_DefaultScale = Vector3.one;
        public static readonly Vector3 s_UIMirrorHorizontalScale = new Vector3(-1, 1, 1);
        /// <summary>
        /// Static readonly fields initialize in textual order, so s_BornRotate must stay declared
        /// above this line for its value to be used here.
        /// </summary>
        public static readonly Quaternion s_BornRotation = Quaternion.Euler(s_BornRotate);
        public static readonly Quaternion s_ZeroRotation = Quaternion.Euler(Vector3.zero);

        public static readonly Color ColorTransparencyWhite = new Color(1, 1, 1, 0);
        /// <summary>
        /// Passing false means this encoder emits no byte order mark when writing UTF-8.
        /// </summary>
        public static readonly Encoding UTF8 = new UTF8Encoding(false);
        public static readonly Type[] EmptyTypes = new Type[] { };

        public const int FrameRate = 30;
        public const int MinAsyncTime = 1;
        public const float WaitForSecondsTime = 0.001f;

        public const float TurnSmoothing = 0.01f;
        public const float RotateSpeed = 30;

        public const int PartDamageUIShowTime = 1200; //单位毫秒

        public const bool IsDebugBattle = false;

        public const string InvalidEnumName = "Invalid";

        public const int MinOverlap = 1;

        public const int DefualtLevel = 1;

        public const float ScrollbarMinValue = 0;
        public const float ScrollbarMaxValue = 1;

        public const int CustomFontDefaultSize = 0;

        //不同包包名
        public const string DefaultPackageName = "cn.word.idiom";
        public const string YouCheng182PackageName = "com.garnerix.youcheng";
        public const string XuanZang425PackageName = "com.garnerix.xuanzang";
        public const string LBWanPackageName = "com.garnerix.lbw";
    }
}
