/*
 * Applies per-entity rim (Fresnel) and outline effects recorded in BehaviorData_Visual during the
 * visual update. Each array is walked from its last entry down, and only the highest-index active
 * entry drives the renderer. Lower active entries still run their timers without rendering. Timers
 * use Unity's Time.deltaTime, so they count seconds of rendered time.
 */
using GameData;
using libLockstep;
using UnityEngine;


namespace BattleLogic
{
    /// <summary>
    /// 表现组件
    /// </summary>
    public class Behavior_Visual : BehaviorSystemBase
    {
        #region 字段成员
        #region 缓存
        /// <summary>
        /// 表现组件行为参数
        /// </summary>
        private BehaviorData_Visual BehaviorData
        {
            // Not cached: it is looked up from Parent on every access, so UpdateVisual reads it
            // once into a local.
            get
            {
                return Parent.BehaviorData.GetBehaviorData<BehaviorData_Visual>(BehaviorDataId.Visual);
            }
        }
        #endregion
        #endregion

        #region 更新表现
        public override void UpdateVisual()
        {
            BehaviorData_Visual BehaviorData_Visual = BehaviorData;
            bool b = true;
            for (int i = BehaviorData_Visual.FresnelDataArray.Length - 1; i >= 0; i--)
            {
                if (BehaviorData_Visual.FresnelDataArray[i].IsToEnd)
                {
                    // An ending entry resets the rim only while no higher-index entry is active
                    // this frame, so it does not wipe an effect that is still showing.
                    if (b)
                        Parent.Visual.SetFresnelShaderEffect(0, BehaviorData_Visual.FresnelDataArray[i].ColorPower, BehaviorData_Visual.FresnelDataArray[i].FresnelColor);
                    BehaviorData_Visual.FresnelDataArray[i].IsToEnd = false;
                }
                if (BehaviorData_Visual.FresnelDataArray[i].StartFresnel)
                {
                    UpdateFresnel(BehaviorData_Visual.FresnelDataArray[i], b);
                    //只有第一个进这里，保证只有一个的刷
                    b = false;
                }
            }
            bool outLine = true;
            for (int i = BehaviorData_Visual.OutlineDataArray.Length - 1; i >= 0; i--)
            {
                if (BehaviorData_Visual.OutlineDataArray[i].IsToEndOutline)
                {
                    // Same rule for outlines: an ending entry resets colour and width only if no
                    // higher-index outline is active.
                    if (outLine)
                    {
                        Parent.Visual.SetRendererMaterialLineAdjustColor(LColor.black);
                        Parent.Visual.SetRendererMaterialOutline(0);
                    }

                    BehaviorData_Visual.OutlineDataArray[i].IsToEndOutline = false;
                }
                if (BehaviorData_Visual.OutlineDataArray[i].StartChangeOutline)
                {
                    UpdateOutline(BehaviorData_Visual.OutlineDataArray[i], outLine);
                    //只有第一个进这里，保证只有一个的刷
                    outLine = false;
                }
            }
        }
        /// <summary>
        /// While CurOutlineTime is positive, sets the outline colour and width each frame and
        /// counts the time down. Once it is 0 or less, the outline is reset to black with width 0
        /// when rendering, and StartChangeOutline is cleared.
        /// </summary>
        private void UpdateOutline(OutlineData outlineData, bool isRender)
        {
            OutlineData data = outlineData;
            if (isRender)
            {
                Parent.Visual.SetRendererMaterialLineAdjustColor(data.OutLineColor);
                Parent.Visual.SetRendererMaterialOutline(data.OutlineWidth);
            }
            if (data.CurOutlineTime > 0)
            {
                data.CurOutlineTime -= Time.deltaTime;
            }
            else
            {
                if (isRender)
                {
                    Parent.Visual.SetRendererMaterialLineAdjustColor(LColor.black);
                    Parent.Visual.SetRendererMaterialOutline(0);
                }
                data.StartChangeOutline = false;
            }
        }

        /// <summary>
        /// Three phases: hold the full Rim while FresnelLastTime is positive, fade while
        /// CurFresnelDisappearTime is positive, then set the rim to 0 and clear StartFresnel.
        /// During the fade the rim is the remaining fraction; for example, 0.25 left of 0.5 gives
        /// 0.5. This overrides the full Rim set at the top of the same call.
        /// </summary>
        private void UpdateFresnel(FresnelData fresnelData, bool isRender)
        {
            FresnelData data = fresnelData;
            if (isRender)
                Parent.Visual.SetFresnelShaderEffect(data.Rim, data.ColorPower, data.FresnelColor);
            if (data.FresnelLastTime > 0)
            {
                data.FresnelLastTime -= Time.deltaTime;
            }
            else
            {
                if (data.CurFresnelDisappearTime > 0)
                {
                    data.CurFresnelDisappearTime -= Time.deltaTime;
                    if (isRender)
                        Parent.Visual.SetFresnelShaderEffect(data.CurFresnelDisappearTime / data.FresnelDisappearTime, data.ColorPower, data.FresnelColor);
                }
                else
                {
                    if (isRender)
                        Parent.Visual.SetFresnelShaderEffect(0, data.ColorPower, data.FresnelColor);
                    data.StartFresnel = false;

                }
            }
        }
        #endregion
    }
}
