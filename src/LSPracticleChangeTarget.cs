/*
 * Swaps the main world's monsters for one monster of a requested template when a
 * MSGPRACTILECHANGTARGET message arrives with a template id. Init must run first to register the
 * handler. ChangeTarget returns without change if a monster of that template already exists.
 * Otherwise it removes every current monster and clears assets, then spawns the new monster as an
 * enemy at the last removed monster's x and z, with that monster's facing, and pauses its AI.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class LSPracticleChangeTarget: LSBase
    {
        List<string> except = new List<string>();
        public LSPracticleChangeTarget(LSGame game ,LSScene scene) : base(game) { }
        public void Init() {
            RegisterMsg<int>(LSConstValue.MSGPRACTILECHANGTARGET, ChangeTarget);
        }

        private void ChangeTarget(int  tempId)
        {
            // except is filled only on the first call, from the current assets of the local
            // player's team members.
            if (except.Count <= 0)
            {
                List<LSEntity> entity = game.Main_EntityWorld.PlayerTeamManager.GetMyPlayerTeam().GetTeamMembers();
                for (int j = 0; j < entity.Count; j++)
                {
                    except.AddRange(entity[j].Preload.GetCurUseAsset());
                }
            }
            // With no monsters present these defaults remain, so the new monster spawns at x 0, z
            // 0, not facing right.
            LSVector pos = LSVector.Zero;
            bool face = false;
            List<LSEntity> targets = game.Main_EntityWorld.EntityCollection.Monsters;
            for (int j = 0; j < targets.Count; j++)
            {
                if (targets[j].TemplateID == tempId)
                {
                    return;
                }
            }
            for (int j = 0; j < targets.Count; j++)
            {
                LSEntity entity = targets[j];
                // Requesting the monster that is already present does nothing; that case returns
                // above before any monster is removed.
                if (entity.TemplateID == tempId)
                {
                    return;
                }
                pos = entity.Transform.Pos;
                face = entity.Transform.FaceRight;
                entity.EntityWorld.EntityManager.RemoveEntity(entity);
                entity.RemoveAllComp();
                // Stepping j back reads the same index again, so the loop moves on only when
                // RemoveEntity has shrunk the Monsters list.
                j--;
            }
            // The list is cleared and DoRemoveEntity is run before the new monster is created, so
            // neither step touches it.
            game.Main_EntityWorld.EntityCollection.Monsters.Clear();
            game.Main_EntityWorld.EntityManager.DoRemoveEntity();
            Broadcast(DgMsgID.ClearAllAssets);
            ObjInfo info = new ObjInfo();
            info.nNetID = tempId;
            info.nTemplateID = tempId;
            info.nType = 1;
            info.nMinDiff = 1;
            info.nMaxDiff = 255;
            info.bNeedKilled = true;
            info.nKeepWhileSwitchPartNum = 0;
            // y is forced to 0; only the x and z of the last removed monster carry over.
            info.vecPos = new LSVector(pos.x, 0,pos.z);
            info.bFaceRight = face;
            info.eMyCamp = eCampKind.Enemy;
            LSEntity entity1 = LSEntityFactory.CreateMonster(game.Main_EntityWorld, info, PredictCreateOption.Default);
            game.AddEntity(entity1);
            entity1.ProcessMsg(LSGameMessages.IGM_Borning, MsgDispatchDir.SELF_TO_LOWER);
            // The monster is born but its AI is paused, and its behavior tree, if it has one, is
            // disabled.
            entity1.AISystem.Pause = true;
            if (entity1.GetComponent<LSBehaviorTree>() != null)
            {
                entity1.GetComponent<LSBehaviorTree>().SetEnable(false);
            }
        }
    }
}
