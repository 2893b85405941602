/*
 * Stores the state of an outline effect: start and end request flags, an active flag, color,
 * width, a time value and a layer. StartOutline records a start request with its parameters, and
 * ClearOutline records an end request and zeroes the time. The layer, like the request flags'
 * reset, is changed only through the properties.
 */
using System;
using DeepCopy;
using GameData;
using Object = System.Object;
namespace BattleLogic
{
    [Snapshot]
    public class OutlineData
    {
        private bool isToStartOutline = false;
        /// <summary>
        /// Backing field for IsToEndOutline.
        /// </summary>
        private bool isEndStartOutline = false;
        private bool startChangeOutline = false;
        private LColor outLineColor;
        private float outlineWidth = 0;
        private float curOutlineTime = 0;
        private FresnelAndOutlineLayer fresnelAndOutlineLayer;
        public bool StartChangeOutline
        {
            get => startChangeOutline;
            set => startChangeOutline = value;
        }

        public bool IsToStartOutline
        {
            get => isToStartOutline;
            set => isToStartOutline = value;
        }

        public bool IsToEndOutline
        {
            get => isEndStartOutline;
            set => isEndStartOutline = value;
        }

        public LColor OutLineColor
        {
            get => outLineColor;
            set => outLineColor = value;
        }

        public float OutlineWidth
        {
            get => outlineWidth;
            set => outlineWidth = value;
        }

        public float CurOutlineTime
        {
            get => curOutlineTime;
            set => curOutlineTime = value;
        }

        public FresnelAndOutlineLayer FresnelAndOutlineLayer
        {
            get => fresnelAndOutlineLayer;
            set => fresnelAndOutlineLayer = value;
        }

        /// <summary>
        /// 开启描边特效
        /// </summary>
        public void StartOutline(float lastTime,float width,LColor color)
        {
            isToStartOutline = true;
            startChangeOutline = true;
            // The given lastTime goes straight into CurOutlineTime, and no separate total duration
            // is kept.
            curOutlineTime = lastTime;
            outLineColor = color;
            outlineWidth = width;
        }

        /// <summary>
        /// 结束描边特效
        /// </summary>
        public void ClearOutline()
        {
            // Color and width stay as set, and IsToStartOutline is not cleared, so both request
            // flags can be true at once.
            isEndStartOutline = true;
            startChangeOutline = false;
            CurOutlineTime = 0;
        }
    }
}
