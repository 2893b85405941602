/*
 * Runs each frame to start and end an entity's action restrictions, which are recorded in its
 * BehaviorData_Restricted. Start flags in RestrictedToStartDic are handled once each. They put the
 * entity into a dizzy action, a hit-fly action with stopped animation, or a dizzy click action.
 * RestrictedTimeList counts down per slot and raises the matching RestrictedToEndDic flag at zero.
 * End flags then move the entity out of the Dizzy or Frozen child state or restore animation
 * speed. Overwrite copies the cached data from another instance of the same type.
 */
using GameData;
using libLockstep;
using System;

namespace BattleLogic
{
    /// <summary>
    /// 限制行为
    /// </summary>
    public class BehaviorSystem_Restricted : BehaviorSystemBase
    {
        #region 字段成员

        /// <summary>
        /// 缓存数据
        /// </summary>
        private BehaviorData_Restricted behaviorData;
        /// <summary>
        /// 组件行为参数
        /// </summary>
        private BehaviorData_Restricted BehaviorData
        {
            // Looked up once from Parent and cached; a null lookup is tried again on the next
            // access.
            get
            {
                if (behaviorData == null)
                    behaviorData = Parent.BehaviorData.GetBehaviorData<BehaviorData_Restricted>(BehaviorDataId.Restricted);
                return behaviorData;
            }
        }
        #endregion

        #region 更新

        public override void Update()
        {
            BehaviorData_Restricted data = BehaviorData;
            // 行动限制BegAction
            if (data.RestrictedToStartDic[0])
            {
                // The flag is cleared first, so each start request acts only once, however long
                // the restriction lasts.
                data.RestrictedToStartDic[0] = false;
                // An entity already in a hit state keeps its hit reaction, but the flag is still
                // consumed.
                if (!Parent.Behavior.BeHitState)
                {
                    Parent.Transform.StopPhysicalTranslate();
                    Parent.Behavior.DoDizzyAction();
                }
            }

            // 行动限制FlyAction
            if (data.RestrictedToStartDic[1])
            {
                data.RestrictedToStartDic[1] = false;
                // Steady, God or the NotHitFly attribute each block the launch, but the animation
                // freeze below still applies.
                bool isNotCanFly = false;
                if (Parent.SteadyComp != null && Parent.SteadyComp.GetSteady() > 0)
                {
                    isNotCanFly = true;
                }

                if (Parent.GodComp != null && Parent.GodComp.GetGod() > 0)
                {
                    isNotCanFly = true;
                }
                if (Parent.Attribute.NotHitFly)
                    isNotCanFly = true;

                if (!isNotCanFly)
                {
                    Parent.Transform.StopPhysicalTranslate();
                    // Default launch action, replaced by strBeHitActingName when that is set.
                    string actName = "land_to_air_01";
                    if (!string.IsNullOrEmpty(data.strBeHitActingName))
                    {
                        actName = data.strBeHitActingName;
                    }
                    Parent.Behavior.DoHitAction(actName, null, false);
                }
                // Runs whether or not the launch was blocked, so the Behaviour animation part
                // stays stopped until the FlyAction end flag clears it.
                Parent.Model.ModifyAnimSpeed(EntityAnimSpeedPart.Behaviour, 0);
            }

            // 行动限制ClickAction
            if (data.RestrictedToStartDic[2])
            {
                data.RestrictedToStartDic[2] = false;
                Parent.Transform.StopPhysicalTranslate();
                Parent.Behavior.DoDizzyAction();
            }

            // 限制行为时间减少
            for (int i = 0; i < data.RestrictedTimeList.Length; i++)
            {
                // Only positive entries tick, so a slot that reached 0 stays at 0 and raises its
                // end flag once. For example, a value of 3 sets the end flag on the third Update.
                if (data.RestrictedTimeList[i] > 0)
                {
                    data.RestrictedTimeList[i]--;
                    if (data.RestrictedTimeList[i] == 0)
                        data.RestrictedToEndDic[i] = true;
                }
            }

            // 行动限制结束BegAction
            if (data.RestrictedToEndDic[0])
            {
                data.RestrictedToEndDic[0] = false;
                // The entity leaves the dizzy state only if that state is still current, so a
                // state entered in the meantime is not interrupted.
                if (Parent.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.Dizzy)
                {
                    Parent.Behavior.StateMain.GotoSubState(2);
                }
            }

            // 行动限制结束FlyAction
            if (data.RestrictedToEndDic[1])
            {
                data.RestrictedToEndDic[1] = false;
                // Undoes the speed of 0 set when the FlyAction restriction started.
                Parent.Model.ClearAnimSpeed(EntityAnimSpeedPart.Behaviour);
            }

            // 行动限制结束ClickAction
            if (data.RestrictedToEndDic[2])
            {
                data.RestrictedToEndDic[2] = false;
                if (Parent.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.Dizzy)
                {
                    Parent.Behavior.StateMain.GotoSubState(2);
                }
            }

            // Slot 3 has no start branch here; its end flag leaves the Frozen child state the same
            // way.
            if (data.RestrictedToEndDic[3])
            {
                data.RestrictedToEndDic[3] = false;
                if (Parent.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.Frozen)
                {
                    Parent.Behavior.StateMain.GotoSubState(2);
                }
            }
        }
        #endregion

        /// <summary>
        /// Copies behaviorData from other: null when other has none, otherwise into this instance's
        /// own object, which is created first if needed.
        /// </summary>
        public override void Overwrite(EntitySystemBase other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is BehaviorSystem_Restricted)
            {
                BehaviorSystem_Restricted typedThing = other as BehaviorSystem_Restricted;
                {
                    if (typedThing.behaviorData == null)
                    {
                        this.behaviorData = null;
                    }
                    else
                    {
                        if (this.behaviorData == null) this.behaviorData = new BehaviorData_Restricted();
                        this.behaviorData.Overwrite(typedThing.behaviorData);
                    }
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
