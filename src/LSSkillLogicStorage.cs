/*
 * Runs a charge skill. The charge system sends ELM_EntityChargeStageChange with a stage index. A
 * negative index plays the configured begin act; otherwise the stage's act plays and the charge
 * data decides whether the entity may move. Direction input then moves the entity at run speed and
 * switches between the cached Run and Idle actings when movement starts and stops, with
 * StorageCanRuning recording which one was played last. Hits taken during the charge and the end
 * of the begin act are reported back to the skill system.
 */
using libLockstep;
using DeepCopy;
namespace BattleLogic
{
    [Snapshot]
    public class LSSkillLogicStorage : LSSkillLogicBase
    {
        /// <summary>
        /// Looked up once in the constructor and copied by reference in Overwrite, so snapshot
        /// copies reuse the same acting templates.
        /// </summary>
        GameData.XplActTemplate.StructActTemplate actingRun = null;
        GameData.XplActTemplate.StructActTemplate actingIdle = null;

        public LSSkillLogicStorage() { }
        public LSSkillLogicStorage(LSGame game, LSEntity entity)
            : base(game, entity)
        {
            actingRun = Parent.BehaviorData.GetActiveActing("Run");
            actingIdle = Parent.BehaviorData.GetActiveActing("Idle");

            RegisterMsg<int>((int)LSEntityEventMsgType.ELM_EntityChargeStageChange, OnEntityChargeStageChange);
            // Hits taken while charging are forwarded to OnInChargeSkillBeAttack on the skill
            // system.
            RegisterMsg((int)LSEntityEventMsgType.ELM_BeAttack, OnBeAttack);
        }
        private void OnBeAttack()
        {
            Parent.LsSkill.OnInChargeSkillBeAttack();
        }
        private void OnEntityChargeStageChange(int stage)
        {
            PlayStageActing(stage);
        }
        public override void OnSkillBegin(object[] parameter)
        {
            
            base.OnSkillBegin(parameter);
        }

        private void PlayStageActing(int stageIndex)
        {
            string stageActing = null;
            GameData.SkillChargeData data = Parent.LsSkill.ChargeSkillUnitSystem.skillStorageData;
            // A negative index means the charge has just begun: -1 plays BeginAct and leaves
            // IsStorageCanMove as it was.
            if (stageIndex < 0)
            {
                stageActing = data.BeginAct;
            }
            else
            {
                // A non-negative index must lie within SkillChargeStageDataList; stage 0 plays the
                // first stage act and applies IsCanMove again.
                stageActing = data.SkillChargeStageDataList[stageIndex].StageActing;

                //处理蓄力过程中不能移动的问题
                if (data.IsCanMove)
                {
                    SkillLogicComponent.IsStorageCanMove = true;
                }
                else
                {
                    SkillLogicComponent.IsStorageCanMove = false;
                }
            }

            // Acts are matched by m_strActID in the skill's acting list; only the first match
            // plays, and nothing plays if there is no match.
            if (!string.IsNullOrEmpty(stageActing))
            {
                LSBaseSkill skill = Parent.LsSkill.GetSkill(SkillLogicComponent.SkillId);
                foreach (var item in skill.SkillActingList)
                {
                    if (item.Value.m_strActID == stageActing)
                    {
                        Parent.Behavior.PlayAct(item.Value, false,0,false);
                        break;
                    }
                }
            }
        }

        public override void DirectInput(LSVector dir)
        {
            // All input is ignored until a stage has allowed movement.
            if (!SkillLogicComponent.IsStorageCanMove)
                return;
            // Nonzero input faces and moves the entity every call, but Run is started only on the
            // first call of a movement so it is not restarted each frame.
            if (dir != LSVector.Zero)
            {
                Parent.Transform.SetFaceRight(dir);
                GotoRun(dir);
                if (!SkillLogicComponent.StorageCanRuning)
                {
                    Parent.Behavior.PlayAct(actingRun, false,0,false);
                    SkillLogicComponent.StorageCanRuning = true;
                }
            }
            else
            {
                // On release, the zero vector goes through GotoRun to stop the velocity and Idle
                // plays once; further zero input changes nothing.
                if (SkillLogicComponent.StorageCanRuning)
                {
                    GotoRun(dir);
                    Parent.Behavior.PlayAct(actingIdle, false, 0, false);
                    SkillLogicComponent.StorageCanRuning = false;
                }
            }
        }

        /// <summary>
        /// 移动
        /// </summary>
        private void GotoRun(LSVector vecDir)
        {
            MoveToDir(vecDir);
        }

        /// <summary>
        /// 向指定方向移动
        /// </summary>
        private void MoveToDir(LSVector vecDir)
        {
            LSVector tmp = LSVector.Zero;
            // Input components are fixed-point with 10000 as one, so dir.x 5000 and RunSpeed.x 200
            // give 100; y stays zero, keeping charge movement horizontal.
            tmp.x = (vecDir.x * Parent.Attribute.RunSpeed.x) / 10000;
            tmp.z = (vecDir.z * Parent.Attribute.RunSpeed.z) / 10000;
            Parent.Transform.SetVelAndDir(tmp, true);
        }

        public override void OnSkillEnd()
        {
            base.OnSkillEnd();
        }
        public override void OnActingNormalEnd(string ActingName)
        {
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug(string.Format("LSSkillLogicStorage OnActingNormalEnd ActingName:{0} BeginAct:{1}", ActingName, Parent.LsSkill.ChargeSkillUnitSystem.skillStorageData.BeginAct), Parent.EntityWorld, GameLogModule.lockstep);
            }
            {
                // Only the end of BeginAct is reported; stage acts finishing do nothing here.
                if (ActingName == Parent.LsSkill.ChargeSkillUnitSystem.skillStorageData.BeginAct)
                    Parent.LsSkill.StorageBeginActEnd();
            }
        }

        public override void Overwrite(EntitySystemBase other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSSkillLogicStorage)
            {
                var o = other as LSSkillLogicStorage;
                // The acting references are the only fields; charge flags live on
                // SkillLogicComponent and are not copied here.
                actingRun = o.actingRun;
                actingIdle = o.actingIdle;
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
