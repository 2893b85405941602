/*
 * Stores the state of a Fresnel shader effect on an entity: start and end request flags, an active
 * flag, timing values, color, rim, power and a layer. StartFresnelShaderEffect records a start
 * request with its parameters, and ClearFresnelShaderEffect records an end request and zeroes the
 * timers. Neither method sets the request flags back to false, so whatever reads IsToStart and
 * IsToEnd has to reset them through the properties.
 */
using System;
using DeepCopy;
using GameData;
using Object = System.Object;

namespace BattleLogic
{
    [Snapshot]
    public class FresnelData
    {
        private bool isToStart = false;
        private bool isToEnd = false;
        private bool startFresnel = false;
        private LColor fresnelColor;
        private float fresnelLastTime = 0;
        private float fresnelDisappearTime = 0;
        private float curFresnelDisappearTime = 0;
        private float colorPower;
        private float rim;
        /// <summary>
        /// Changed only through its property; neither the start nor the clear method touches it.
        /// </summary>
        private FresnelAndOutlineLayer fresnelAndOutlineLayer;

        public bool StartFresnel
        {
            get => startFresnel;
            set => startFresnel = value;
        }

        public float FresnelLastTime
        {
            get => fresnelLastTime;
            set => fresnelLastTime = value;
        }

        public float FresnelDisappearTime
        {
            get => fresnelDisappearTime;
            set => fresnelDisappearTime = value;
        }

        public float CurFresnelDisappearTime
        {
            get => curFresnelDisappearTime;
            set => curFresnelDisappearTime = value;
        }

        public LColor FresnelColor
        {
            get => fresnelColor;
            set => fresnelColor = value;
        }

        public float ColorPower
        {
            get => colorPower;
            set => colorPower = value;
        }

        public float Rim
        {
            get => rim;
            set => rim = value;
        }

        public FresnelAndOutlineLayer FresnelAndOutlineLayer
        {
            get => fresnelAndOutlineLayer;
            set => fresnelAndOutlineLayer = value;
        }

        public bool IsToStart
        {
            get => isToStart;
            set => isToStart = value;
        }

        public bool IsToEnd
        {
            get => isToEnd;
            set => isToEnd = value;
        }

        /// <summary>
        /// 开启菲涅耳特效
        /// </summary>
        public void StartFresnelShaderEffect(float lastTime,float disappearTime,float power,LColor color)
        {
            IsToStart = true;
            StartFresnel = true;
            FresnelLastTime = lastTime;
            FresnelDisappearTime = disappearTime;
            // The current disappear time starts equal to the full one. For example, disappearTime
            // 0.5 gives both FresnelDisappearTime and CurFresnelDisappearTime the value 0.5.
            CurFresnelDisappearTime = disappearTime;
            this.fresnelColor = color;
            // Rim is set to 1 on every start, and no parameter can change it here.
            this.rim = 1;
            this.colorPower = power;

        }
        
        /// <summary>
        /// 结束菲涅耳特效
        /// </summary>
        public void ClearFresnelShaderEffect()
        {
            // Color, power, rim, the layer and IsToStart are left unchanged, so after a start
            // followed by a clear both IsToStart and IsToEnd read true.
            IsToEnd = true;
            StartFresnel = false;
            FresnelLastTime = 0;
            FresnelDisappearTime = 0;
            CurFresnelDisappearTime = 0;
        }
    }
}
