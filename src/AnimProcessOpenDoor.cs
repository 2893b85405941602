/*
 * Two sequence steps for door entry. The scenario step looks up the parent door's entry scenario,
 * starts it, and ends when the scenario-end message arrives. The delay step switches ground
 * picking off while it runs and back on when it ends. Its timing comes entirely from the base
 * triggers.
 */
using GF = GameFramework;
using UnityEngine;
using Debug = Debugger.Debug;
using System;
using GameData;
using AbstractVisual;
namespace BattleLogic
{
    //播放剧情
    [DeepCopy.Snapshot]
    public class AminProcessNodeScenario : AnimProcessNode
    {
        LSEntity mEntity;
        LSEntity mParent;

        public AminProcessNodeScenario()
        {
        }
        public AminProcessNodeScenario(LSGame game, LSEntity entity, LSEntity parent, AnimProcessManager manager, string proto) : base(game, manager, proto)
        {
            mEntity = entity;
            mParent = parent;
        }

        /// <summary>
        /// The listener is added before the scenario starts, so an end message raised during
        /// OnStartScenario still reaches OnEntranceDone. Ground picking is switched off for the
        /// duration.
        /// </summary>
        protected override void OnStart()
        {
            AddListener(DgMsgID.onScenarioEnd, OnEntranceDone);

            //播放进门剧情
            mEntity.BehaviorData.EnableGroundPick = false;
            // The door is identified by the parent's scene ID and its BuddyID.
            DoorInfo info = DataLayer.Instance.doorData.GetDoorInfo(mParent.Attribute.sceneID, (int)mParent.BuddyID);
            game.scenarioManager.OnStartScenario(info.enterDoorScenarioID, info.enterDoorScenarioID);
        }

        protected override void OnEnd()
        {
            RemoveListener(DgMsgID.onScenarioEnd, OnEntranceDone);
        }

        void OnEntranceDone()
        {
            End();
        }
    }

    //延迟X秒
    [DeepCopy.Snapshot]
    public class AnimProcessNodeDelayTime : AnimProcessNode
    {
        LSEntity mEntity;
        public AnimProcessNodeDelayTime()
        {
        }
        public AnimProcessNodeDelayTime(LSGame game, LSEntity entity, AnimProcessManager manager, string proto) : base(game, manager, proto)
        {
            mEntity = entity;
        }

        /// <summary>
        /// Picking is disabled in OnStart and restored in OnEnd, so it stays off for exactly the
        /// span between the start and end triggers.
        /// </summary>
        protected override void OnStart()
        {
            mEntity.BehaviorData.EnableGroundPick = false;
        }

        protected override void OnEnd()
        {
            mEntity.BehaviorData.EnableGroundPick = true;
        }
    }
}
