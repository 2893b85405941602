/*
 * Runs the victory exit sequence. AddNode splits a '|'-separated proto into steps of the form
 * "type;a;b;c;d" and builds the steps. For each buddy ID it records the entity, its parent and the
 * step. When the base End reports that every step has finished, the game ends as a win. It then
 * either broadcasts game finish or asks to enter the next map, depending on the door's destination
 * stage.
 */
using GameData;
using UnityEngine;
using System;
using System.Collections.Generic;
using GF = GameFramework;
namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class AnimProcessVictoryManager : AnimProcessManager
    {
        public Dictionary<long, AnimProcessNode> animNodeList = new Dictionary<long, AnimProcessNode>();
        public Dictionary<long, LSEntity> entityList = new Dictionary<long, LSEntity>();
        public Dictionary<long, LSEntity> parentList = new Dictionary<long, LSEntity>();

        public AnimProcessVictoryManager() : base()
        {
        }
        public AnimProcessVictoryManager(LSGame game, string proto) : base(game, proto)
        {
        }

        public override void AddNode(LSEntity entity, LSEntity parent, string protoStr)
        {
            base.AddNode(entity, parent, protoStr);

            // Parsing happens only on the first call for a given buddy ID. Later calls for the
            // same buddy still run base.AddNode but add no steps.
            long buddyID = entity.BuddyID;
            if (!animNodeList.ContainsKey(buddyID) && !entityList.ContainsKey(buddyID) && !parentList.ContainsKey(buddyID))
            {
                string[] nodeArr = protoStr.Split('|');
                if (nodeArr.Length < 1)
                    return;

                for (int i = 0; i < nodeArr.Length; i++)
                {
                    string subProto = nodeArr[i];
                    string[] arr = subProto.Split(';');
                    // The loop stops at the first entry with fewer than five fields, and entries
                    // already parsed are kept. For "x;1;2;3;4|bad", one step is built.
                    if (arr.Length < 5)
                        break;

                    string type = arr[0];
                    // The type field is removed. The remaining four fields become the step's start
                    // and end trigger proto.
                    string txtParam = string.Format("{0};{1};{2};{3}", arr[1], arr[2], arr[3], arr[4]);
                    AnimProcessNode node = OnParseNode(entity, parent, (AnimProcessNodeTypeEnum)int.Parse(type), txtParam);
                    mNodeList.Add(node);

                    // A proto with more than one node for the same buddy keeps the last entry
                    // in the maps.
                    entityList[buddyID] = entity;
                    parentList[buddyID] = parent;
                    animNodeList[buddyID] = node;
                }
            }
        }

        /// <summary>
        /// Only the Vehicle type yields a step. For any other type the result is null, and AddNode
        /// still adds that null to mNodeList and the maps.
        /// </summary>
        protected  AnimProcessNode OnParseNode(LSEntity mEntity, LSEntity mParent, AnimProcessNodeTypeEnum processType, string proto)
        {
            AnimProcessNode node = null;

            if (processType == AnimProcessNodeTypeEnum.Vehicle)
            {
                node = new AnimProcessEnterDoorNodeVehicle(game, mEntity, mParent, this, proto);
            }
            return node;
        }

        public override bool End(AnimProcessNode endNode)
        {
            // hasAllEnd comes from the base manager. The exit logic runs only on the call where it
            // is true.
            bool hasAllEnd = base.End(endNode);
            if (hasAllEnd)
            {
                OnEntranceDone(endNode);
            }
            return hasAllEnd;
        }

        /// <summary>
        /// The game is declared won first. The buddy is then found by searching the map for the
        /// step that ended. If that step is not a value in animNodeList, the method returns after
        /// the game-over call.
        /// </summary>
        void OnEntranceDone(AnimProcessNode endNode)
        {
            game.GameOver(LSGame.GameOverResult.win);

            LSEntity parentEntity = null;
            LSEntity selfEntity = null;
            foreach (KeyValuePair<long, AnimProcessNode> kv in animNodeList)
            {
                if (kv.Value == endNode)
                {
                    parentEntity = parentList[kv.Key];
                    selfEntity = entityList[kv.Key];
                    break;
                }
            }

            if (parentEntity == null || selfEntity == null)
                return;

            DoorInfo info = DataLayer.Instance.doorData.GetDoorInfo(parentEntity.Attribute.sceneID, (int)parentEntity.BuddyID);
            // A destination stage of 0 broadcasts gameFinish with the current copy ID. Any other
            // value sends enterMapReq with the entity's seat index and the parent's BuddyID.
            if (info.nDestStageId == 0)
            {
                Broadcast(DgMsgID.gameFinish, game.BattleSeedData.copyID, true);
            }
            else
            {
                game.ProcessGameMsg(selfEntity.EntityWorld, (int)ServerMsgID.enterMapReq, selfEntity.SeatIndex, parentEntity.BuddyID);
            }
        }
    }
}
