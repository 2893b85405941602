/*
 * Drives one step of an animation sequence through the states Node, Start, Runing and End. Excute
 * arms the step. Each Update then first checks the start trigger and then the end trigger, so a
 * step can start and begin counting toward its end in the same frame. End tells the owning
 * manager. Both triggers come from one proto of four ';'-separated fields: start type, start
 * param, end type, end param.
 */
using GameData;
using UnityEngine;
using Debug = Debugger.Debug;
using System;
using GF = GameFramework;
namespace BattleLogic
{
    //发生通用节点
    [DeepCopy.Snapshot]
    public class AnimProcessNode : LSBase
    {
        /// <summary>
        /// Set from the manager each time the node is executed. A NodeFinish start trigger waits
        /// for this node to reach End, and a null value lets the start happen at once.
        /// </summary>
        AnimProcessNode mPreNode;
        public AnimProcessNodeState state = AnimProcessNodeState.Node;
        AnimProcessNodeTrigger startTrigger;
        AnimProcessNodeTrigger endTrigger;
        /// <summary>
        /// One timer is shared by both triggers. It is zeroed by Excute and again by Start, so a
        /// Time end trigger counts from the moment the node started running.
        /// </summary>
        float mPassTime = 0;
        AnimProcessManager mManager;

        public AnimProcessNode()
        {
        }
        public AnimProcessNode(LSGame game, AnimProcessManager manager, string proto) : base(game)
        {
            mManager = manager;
            ParseProto(proto);
        }

        /// <summary>
        /// Only a node already in Start is left untouched. From any other state, including End, the
        /// node is re-armed with a zeroed timer and a freshly fetched predecessor.
        /// </summary>
        public void Excute()
        {
            if (state == AnimProcessNodeState.Start)
                return;

            mPassTime = 0;
            mPreNode = mManager.GetPreNode(this);
            state = AnimProcessNodeState.Start;
        }

        protected void Start()
        {
            if (state == AnimProcessNodeState.Runing)
                return;

            mPassTime = 0;
            state = AnimProcessNodeState.Runing;
            OnStart();
        }

        /// <summary>
        /// The guard keeps the manager from being told twice about the same node. OnEnd runs before
        /// the manager is notified.
        /// </summary>
        protected void End()
        {
            if (state == AnimProcessNodeState.End)
                return;

            state = AnimProcessNodeState.End;
            OnEnd();
            mManager.End(this);
        }

        /// <summary>
        /// The order matters. If StartUpdate moves the node to Runing, EndUpdate adds this frame's
        /// deltaTime to the freshly zeroed timer straight away.
        /// </summary>
        public virtual void Update()
        {
            StartUpdate();
            EndUpdate();
        }

        void StartUpdate()
        {
            if (state != AnimProcessNodeState.Start)
                return;

            if (startTrigger.trigger == AnimProcessNodeTriggerEnum.Time)
            {
                mPassTime += game.GameModel.deltaTime;
                // For example, a param of 0.5 with a deltaTime of 0.2 reaches 0.6 on the third
                // update, and the node starts on that update.
                if (mPassTime >= startTrigger.param)
                {
                    Start();
                }
            }
            else if (startTrigger.trigger == AnimProcessNodeTriggerEnum.NodeFinish)
            {
                if (mPreNode == null || mPreNode.state == AnimProcessNodeState.End)
                {
                    Start();
                }
            }
        }

        void EndUpdate()
        {
            if (state != AnimProcessNodeState.Runing)
                return;

            if (endTrigger.trigger == AnimProcessNodeTriggerEnum.Time)
            {
                mPassTime += game.GameModel.deltaTime;
                if (mPassTime >= endTrigger.param)
                {
                    End();
                }
            }
            else if (endTrigger.trigger == AnimProcessNodeTriggerEnum.NodeFinish)
            {
            }
        }

        /// <summary>
        /// Fields 0 and 1 form the start trigger and fields 2 and 3 the end trigger. With fewer
        /// than four fields, neither trigger is built.
        /// </summary>
        private void ParseProto(string proto)
        {
            string[] arr = proto.Split(';');
            if (arr.Length < 4)
                return;

            startTrigger = new AnimProcessNodeTrigger(this, string.Format("{0};{1}", arr[0], arr[1]));
            endTrigger = new AnimProcessNodeTrigger(this, string.Format("{0};{1}", arr[2], arr[3]));
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnEnd()
        {
        }
    }

    //发生通用触发设置节点
    [DeepCopy.Snapshot]
    public class AnimProcessNodeTrigger
    {
        AnimProcessNode mManageNode;
        public AnimProcessNodeTriggerEnum trigger = AnimProcessNodeTriggerEnum.Time;
        public float param;

        public AnimProcessNodeTrigger()
        {
        }
        public AnimProcessNodeTrigger(AnimProcessNode node, string proto)
        {
            this.mManageNode = node;
            ParseProto(proto);
        }

        /// <summary>
        /// Field 0 is cast to the trigger enum and field 1 is the float param. With fewer than two
        /// fields the defaults stay: Time and 0.
        /// </summary>
        void ParseProto(string proto)
        {
            string[] arr = proto.Split(';');
            if (arr.Length < 2)
                return;

            trigger = (AnimProcessNodeTriggerEnum)int.Parse(arr[0]);
            param = float.Parse(arr[1]);
        } 
    }
}
