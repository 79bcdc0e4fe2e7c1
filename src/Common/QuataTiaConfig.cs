/*
 * Holds float tuning values for illumination factors, main and blend texture saturation amounts in
 * default, died and QuataTia states, and light motion settings, as public fields on a JsonData
 * subclass with no logic of its own.
 */
using UnityEngine;
using System;

namespace com.bribevex.Common
{
    [Serializable]
    public class QuataTiaConfig : JsonData
    {
        public float TankDefaultIllumFactor;
        public float TankDiedIllumFactor;
        public float TankQuataTiaIllumFactor;
        public float MainTextureDefaultSaturationAmount;
        public float MainTextureDiedSaturationAmount;
        public float MainTextureQuataTiaSaturationAmount;
        public float BlendTextureDefaultSaturationAmount;
        public float BlendTextureDiedSaturationAmount;
        public float BlendTextureQuataTiaSaturationAmount;
        /// <summary>
        /// The five Light fields are plain floats with no range or unit checked here.
        /// </summary>
        public float LightPower;
        public float LightInterval;
        public float LightDurationTime;
        public float LightSpeedX;
        public float LightSpeedY;
    }
}
