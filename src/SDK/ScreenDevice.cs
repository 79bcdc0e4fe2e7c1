/*
 * Fits the game to the device screen against a datum resolution. Load must run first: it records
 * the datum and the screen's original size and computes both aspect ratios. It then calls
 * SetResolutionToDatumAspectRation, which sets a screen resolution, chooses height or width as the
 * axis to match, and derives the UI scale, the shown resolution and related ratios. The other
 * methods and properties read these stored values, so they reflect the device only after Load has
 * run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.nativecode;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 屏幕设备适应方案
    /// 1、ui宽高比以Datum;
    /// </summary>
    public sealed partial class ScreenDevice
    {
        public bool IsNotchInScreen = false;
        /// <summary>
        /// Set by SetResolutionToDatumAspectRation: how far the UI extends relative to the datum
        /// along the axis that is not matched.
        /// </summary>
        public float UIScale = 1.0f;

        public Vector2 DatumResolution { get; private set; }
        public Vector2 OriginalResolution { get; private set; }
        public float DatumAspectRatio { get; private set; }
        public float ScreenAspectRatio { get; private set; }

        public float ScreenScale { get; private set; }
        public float UIScreenScale { get; private set; }
        public float AspectScale { get; private set; }
        public Vector2 CurrentResolution { get; private set; }
        public Vector2 ShowResolution { get; private set; }
        public Rect CameraRect { get; private set; }
        public float MatchWidthOrHeight { get; private set; }
        public Vector2 UIResolution { get; private set; }
        public bool IsOverScale { get; private set; }

        /// <summary>
        /// With isSingleDirection, only the free axis is scaled: x when the screen is wider than
        /// the datum, otherwise y. Without it, both axes use UIScale.
        /// </summary>
        public Vector2 GetUIScale(bool isSingleDirection)
        {
            if(isSingleDirection)
            {
                return IsOverScale ? new Vector2(this.UIScale, 1) : new Vector2(1, this.UIScale);
            }
            else
            {
                return new Vector3(this.UIScale, this.UIScale, 1);
            }
        }

        public Vector2 GetUISize(bool isSingleDirection)
        {
            if(isSingleDirection)
            {
                // For a 1920x1080 datum with UIScale 1.25 on a wider screen, this gives 2400x1080;
                // a narrower screen stretches the height instead.
                return IsOverScale ?
                new Vector2(DatumResolution.x * this.UIScale, DatumResolution.y) :
                new Vector2(DatumResolution.x, DatumResolution.y * this.UIScale);
            }
            else
            {
                return new Vector2(DatumResolution.x * this.UIScale, DatumResolution.y * this.UIScale);
            }
        }

        public float CurrentScreenRatio
        {
            get { return MathUtils.SafeDivideFloat(this.OriginalResolution.x, this.OriginalResolution.y); }
        }

        public float DatumScreenRatio
        {
            get { return MathUtils.SafeDivideFloat(this.DatumResolution.x, this.DatumResolution.y); }
        }

        public float ScreenRatioDiff
        {
            // Positive when the screen is narrower than the datum, negative when it is wider.
            get { return this.DatumScreenRatio - this.CurrentScreenRatio; }
        }

        public bool IsScreenCanDarken
        {
            set
            {
                // Allowing darkening defers to the system sleep setting; otherwise the screen
                // never sleeps.
                Screen.sleepTimeout = value ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
            }
        }

        public bool IsLandscape
        {
            // Judged from the datum resolution, not from the device screen.
            get { return this.DatumResolution.x > this.DatumResolution.y; }
        }
        public void Load(Vector2 datumResolution)
        {
            this.DatumResolution = datumResolution;
            this.OriginalResolution = new Vector2(Screen.width, Screen.height);

            this.ScreenAspectRatio = MathUtils.SafeDivideFloat(this.OriginalResolution.x, this.OriginalResolution.y);
            this.DatumAspectRatio = MathUtils.SafeDivideFloat(this.DatumResolution.x, this.DatumResolution.y);

            this.SetResolutionToDatumAspectRation();
            // Width of the resolution actually set, measured in datum widths.
            this.AspectScale = MathUtils.SafeDivideFloat(this.CurrentResolution.x, this.DatumResolution.x);

            IsNotchInScreen = NativeCodeGlobalInterface.IsNotchInScreen();
        }

        public List<Resolution> GetSameAspectRationResolutions()
        {
            List<Resolution> list = new List<Resolution>();
            Resolution[] arr = Screen.resolutions;
            foreach(Resolution res in arr)
            {
                // Cross-multiplication tests for an equal aspect ratio in integers, without float
                // division. On a 2340x1080 screen, 1170x540 passes because 1170 × 1080 = 540 ×
                // 2340.
                if(res.width * Screen.height != res.height * Screen.width)
                {
                    continue;
                }
                // Drops an entry whose width equals the one added just before, so a size listed
                // several times in a row, such as at different refresh rates, is kept once.
                if(list.Count > 0 && list[list.Count - 1].width == res.width)
                {
                    continue;
                }
                list.Add(res);
            }
            return list;
        }

        public void ResetResolution()
        {
            Screen.SetResolution((int)OriginalResolution.x - 10, (int)OriginalResolution.y - 10, true);
            LogManager.LogError("ResetResolution:" + Screen.currentResolution.width + "*" + Screen.currentResolution.height + " " + (int)this.OriginalResolution.x + "*" + (int)this.OriginalResolution.y + " " + Screen.width + "*" + Screen.height);
        }

        public Vector2 GetSmallestResolutionLargerThanDatum()
        {
            List<Resolution> list = this.GetSameAspectRationResolutions();
            // Scans from the end for an entry at index 1 or higher whose width reaches the datum
            // width while the previous entry's width is below it. With widths 1280, 1920 and 2560
            // and a datum width of 1920, the 1920 entry is returned; with no such boundary, the
            // original resolution is used.
            for (int i = list.Count - 1; i > 0; i--)
            {
                if (list[i].width >= DatumResolution.x)
                {
                    if (list[i - 1].width < DatumResolution.x)
                    {
                        return new Vector2(list[i].width, list[i].height);
                    }
                }
            }
            return this.OriginalResolution;
        }

        public void SetResolutionToDatumAspectRation()
        {
            // Compares aspect ratios by cross-multiplying: a positive result means the screen is
            // wider than the datum, which sets IsOverScale.
            float diff = (this.OriginalResolution.x * this.DatumResolution.y) - (this.OriginalResolution.y * this.DatumResolution.x);
            this.IsOverScale = diff > 0.0f;

            Vector2 res = this.OriginalResolution;
            this.UIResolution = this.DatumResolution;
            Vector2 showNessesaryResolution = this.OriginalResolution;
            // A smaller same-aspect resolution is looked up only when the screen exceeds the datum
            // along the matched axis: height for a wider screen, width for a narrower one.
            if(((diff >= 0.0f) && (this.OriginalResolution.y > this.DatumResolution.y)) ||
                ((diff < 0.0f) && (this.OriginalResolution.x > this.DatumResolution.x)))
            {
                showNessesaryResolution = this.GetSmallestResolutionLargerThanDatum();
            }
            
            Screen.SetResolution((int)showNessesaryResolution.x - 1, (int)showNessesaryResolution.y - 1, true);
            Screen.fullScreen = true;
            // The size is read back from Screen after the request, and the scales below are
            // computed from it.
            this.CurrentResolution = new Vector2(Screen.width, Screen.height);
            if (diff >= 0.0f)
            {
                // Height is matched: the shown width is the height times the datum aspect ratio,
                // floored and made even, so 1921 would become 1920. For a 1920x1080 datum on a
                // 2340x1080 screen this gives 1920x1080. If Screen then reports 2339x1079, UIScale
                // is (2339 ÷ (1079 ÷ 1080)) ÷ 1920 ≈ 1.219.
                res.x = (int)Math.Floor(res.y * this.DatumAspectRatio);
                if ((int)res.x % 2 != 0) res.x -= 1;  
                this.CameraRect = new Rect(new Vector2(0.0f, 0.0f), new Vector2(1.0f, 1.0f));
                this.MatchWidthOrHeight = 1.0f;

                float scale = MathUtils.SafeDivideFloat(this.CurrentResolution.y, this.DatumResolution.y);
                float curWidth = MathUtils.SafeDivideFloat(this.CurrentResolution.x, scale);
                this.UIScale = MathUtils.SafeDivideFloat(curWidth, this.DatumResolution.x);
            }
            else
            {
                // Width is matched: the shown height is the width divided by the datum aspect
                // ratio, floored and made even. UIScale is the screen height in datum units over
                // the datum height.
                res.y = (int)Math.Floor(MathUtils.SafeDivideFloat(res.x, this.DatumAspectRatio));
                if ((int)res.y % 2 != 0) res.y -= 1;  
                this.CameraRect = new Rect(new Vector2(0.0f, 0.0f), new Vector2(1.0f, 1.0f));
                this.MatchWidthOrHeight = 0.0f;

                float scale = MathUtils.SafeDivideFloat(this.CurrentResolution.x, this.DatumResolution.x);
                float curHeight = MathUtils.SafeDivideFloat(this.CurrentResolution.y, scale);
                this.UIScale = MathUtils.SafeDivideFloat(curHeight, this.DatumResolution.y);
            }

            this.ShowResolution = res;
            // ScreenScale relates the set width to the original width. UIScreenScale relates the
            // datum width to the shown width, which is 1 in the example above.
            this.ScreenScale = MathUtils.SafeDivideFloat(this.CurrentResolution.x, this.OriginalResolution.x);
            this.UIScreenScale = MathUtils.SafeDivideFloat(this.UIResolution.x, this.ShowResolution.x);
            LogManager.LogInfo("SetResolutionToDatumAspectRation: Origin[" + (int)this.OriginalResolution.x + "*" + (int)this.OriginalResolution.y +
                "], Current[" + (int)this.CurrentResolution.x + "*" + (int)this.CurrentResolution.y +
                "], Show[" + (int)this.ShowResolution.x + "*" + (int)this.ShowResolution.y +
                "], UI[" + (int)this.UIResolution.x + "*" + (int)this.UIResolution.y + "]");
        }
    }
}
