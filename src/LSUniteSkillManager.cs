/*
 * Pairs two entities of one world into a joint "unite" skill cast and tracks it until both halves
 * finish. The first requester becomes the main player after casting its wait skill, which opens a
 * timed invitation. A second requester with the needed skills completes the pair, and DoUniteSkill
 * casts the main and sub skills, sets cooldowns, then clears the pending pair while keeping the
 * two casters recorded. Further requests are ignored until both MainPlayerFinish and
 * SubPlayerFinish have been called or the invitation times out in UpdateLockstep. Overwrite copies
 * all of this state from another world's manager.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSUniteSkillManager : LSBase_Entity
    {
        public LSEntity m_MainPlayer = null;
        public LSEntity m_SubPlayer = null;
        /// <summary>
        /// Counts down the invitation window; it is non-null only from the main player's wait-skill
        /// cast until the pairing in DoUniteSkill, a Reset, or the timeout.
        /// </summary>
        GameData.LSCounter lsUniteInvateCounter = null;
        /// <summary>
        /// The casters of the main and sub skill in the running joint cast; they stay set after
        /// DoUniteSkill clears the pair, and that is what makes ReqUniteSkill ignore new requests.
        /// </summary>
        public LSEntity m_UseMainSkillPlayer = null;
        public LSEntity m_UseSubSkillPlayer = null;

        /// <summary>
        /// Compared with the local entity's camp in UpdateLockstep to decide whether the timeout is
        /// announced; it is not set in this class.
        /// </summary>
        public int Camp;
        public LSUniteSkillManager(LSEntityWorld entityWorld) : base(entityWorld)
        {
        }

        /// <summary>
        /// Sends a request to one of two roles: with no main player the entity tries to open an
        /// invitation, otherwise it tries to join as the sub player. An entity already in the pair
        /// is ignored, and so is any request while a joint cast runs.
        /// </summary>
        public void ReqUniteSkill(LSEntity entity)
        {
            if ((m_MainPlayer == entity) || (m_SubPlayer == entity))
            {
                return;
            }

            if (m_UseMainSkillPlayer != null)
                return;

            if (m_MainPlayer == null)
            {
                // The skill set comes from the requester's own base five element; the wait skill
                // is requested only after all three usability checks pass, because &&
                // short-circuits.
                GameData.UniteSkillData data = commonData.GetUniteSkillData((GameData.FiveElements)entity.Attribute.baseFiveElement);
                bool bWaitUsable = entity.LsSkill.CheckUnitSkillUsable(data.WaitSkillId);
                bool bMainUsable = entity.LsSkill.CheckUnitSkillUsable(data.MainSkillId);
                bool bSubUsable = entity.LsSkill.CheckUnitSkillUsable(data.SubSkillId);
                if (bWaitUsable && bMainUsable && bSubUsable && entity.LsSkill.RequestUseSkill(data.WaitSkillId, true))
                {
                    m_MainPlayer = entity;
                    if (entity.Camp == EntityWorld.EntitySelf.Camp)
                        Broadcast<LSEntity>(DgMsgID.KingUniteBeginHasPlayer, entity);

                    int waitSkillCD = m_MainPlayer.LsSkill.GetSkill(data.WaitSkillId).LeveBaseData.configData.m_nCD;
                    // The window is five times FRAME_RATE updates, for example 150 with a frame
                    // rate of 30.
                    lsUniteInvateCounter = new GameData.LSCounter(5 * libLockstep.Config.FRAME_RATE);
                }
            }
            else if (m_SubPlayer == null)
            {
                // A main player who is no longer alive cancels the whole invitation, and the
                // requester is not taken as sub player.
                if (!m_MainPlayer.Attribute.IsAlive)//掉线情况
                {
                    Reset();
                    return;
                }

                // The joining entity is checked against the main player's element data, not its
                // own, because it will cast half of that same unite skill.
                GameData.UniteSkillData data = commonData.GetUniteSkillData((GameData.FiveElements)m_MainPlayer.Attribute.baseFiveElement);
                bool bMainUsable = entity.LsSkill.CheckUnitSkillUsable(data.MainSkillId);
                bool bSubUsable = entity.LsSkill.CheckUnitSkillUsable(data.SubSkillId);

                if (bMainUsable && bSubUsable)
                {
                    m_SubPlayer = entity;
                    DoUniteSkill();
                }
            }
        }

        /// <summary>
        /// Clears the pair, the casters and the invitation counter; the two finish flags are left
        /// as they are and are cleared at the start of the next DoUniteSkill.
        /// </summary>
        public void Reset()
        {
            m_MainPlayer = null;
            m_SubPlayer = null;
            m_UseMainSkillPlayer = null;
            m_UseSubSkillPlayer = null;

            lsUniteInvateCounter = null;
        }

        bool mainPlayerFinish = false;
        /// <summary>
        /// Each caster reports its half as done; the reset happens on whichever of the two calls
        /// comes second, in either order.
        /// </summary>
        public void MainPlayerFinish()
        {
            mainPlayerFinish = true;
            if (mainPlayerFinish && subPlayerFinish)
                Reset();
        }

        bool subPlayerFinish = false;
        public void SubPlayerFinish()
        {
            subPlayerFinish = true;
            if (mainPlayerFinish && subPlayerFinish)
                Reset();
        }

        /// <summary>
        /// Casts the joint skill with the current pair and then releases the pair slots.
        /// </summary>
        private void DoUniteSkill()
        {
            if (null == m_MainPlayer || null == m_SubPlayer)
            {
                LSLog.LogError("LSUniteSkillManager->player is null!");
                return;
            }
            subPlayerFinish = false;
            mainPlayerFinish = false;
            GameData.UniteSkillData data = commonData.GetUniteSkillData((GameData.FiveElements)m_MainPlayer.Attribute.baseFiveElement);
            // The entity with the larger or equal model scale level casts the main skill, and the
            // other is turned to face the same way. Example: a main player at level 2 and a sub
            // player at level 3 takes the else branch, so the sub player casts the main skill and
            // the main player the sub skill.
            if (m_MainPlayer.Attribute.nModelScaleLevel >= m_SubPlayer.Attribute.nModelScaleLevel)
            {
                m_SubPlayer.Transform.FaceRight = m_MainPlayer.Transform.FaceRight;
                m_UseMainSkillPlayer = m_MainPlayer;
                m_UseSubSkillPlayer = m_SubPlayer;

                m_MainPlayer.LsSkill.RequestUseSkill(data.MainSkillId, true, true);
                m_SubPlayer.LsSkill.RequestUseSkill(data.SubSkillId, true, true);

                // Each caster also has the other role's skill put on cooldown.
                LSBaseSkill skill = m_MainPlayer.LsSkill.GetSkill(data.SubSkillId);

                if (skill != null)
                    skill.StartCoolDown();

                skill = m_SubPlayer.LsSkill.GetSkill(data.MainSkillId);

                if (skill != null)
                    skill.StartCoolDown();
            }
            else
            {
                m_MainPlayer.Transform.FaceRight = m_SubPlayer.Transform.FaceRight;
                m_UseSubSkillPlayer = m_MainPlayer;
                m_UseMainSkillPlayer = m_SubPlayer;

                m_MainPlayer.LsSkill.RequestUseSkill(data.SubSkillId, true, true);
                m_SubPlayer.LsSkill.RequestUseSkill(data.MainSkillId, true, true);

                LSBaseSkill skill = m_MainPlayer.LsSkill.GetSkill(data.MainSkillId);

                if (skill != null)
                    skill.StartCoolDown();

                skill = m_SubPlayer.LsSkill.GetSkill(data.SubSkillId);

                if (skill != null)
                    skill.StartCoolDown();
            }

            // Every current entity of each team in the main player's camp gets its own wait skill,
            // looked up by its own element, put on cooldown.
            List<LSPlayerTeam> teams = EntityWorld.PlayerTeamManager.GetPlayerTeamsByCamp((GameData.eCampKind)m_MainPlayer.Camp);
            
            for (int i = 0; i < teams.Count; ++i)
            {
                GameData.UniteSkillData playerData = commonData.GetUniteSkillData((GameData.FiveElements)teams[i].CurEntity.Attribute.baseFiveElement);
                LSBaseSkill skill = teams[i].CurEntity.LsSkill.GetSkill(playerData.WaitSkillId);              

                if (skill != null)
                {
                    skill.StartCoolDown();
                }
            }

            // Both pair members' wait skills then restart with the main skill's cooldown time,
            // read from the main player; this can replace a cooldown just started for them by the
            // loop above.
            LSBaseSkill mainSkill = m_MainPlayer.LsSkill.GetSkill(data.MainSkillId);
            LSBaseSkill waitSkill = m_MainPlayer.LsSkill.GetSkill(data.WaitSkillId);
            if (waitSkill != null)
                waitSkill.StartCoolDownByParam(mainSkill.GetCoolDownTime());

            waitSkill = m_SubPlayer.LsSkill.GetSkill(data.WaitSkillId);
            if (waitSkill != null)
                waitSkill.StartCoolDownByParam(mainSkill.GetCoolDownTime());

            if (m_UseMainSkillPlayer.Camp == EntityWorld.EntitySelf.Camp)
                Broadcast<LSEntity, LSEntity>(DgMsgID.KingUniteBegin, m_UseMainSkillPlayer, m_UseSubSkillPlayer);

            // Only the pending pair and the counter are cleared here; m_UseMainSkillPlayer and
            // m_UseSubSkillPlayer stay set until Reset.
            m_MainPlayer = null;
            m_SubPlayer = null;

            lsUniteInvateCounter = null;
        }

        /// <summary>
        /// 楚汉战场是一局比赛保持阵容不变，阵营成员必然为支持这个阵营的五行
        /// </summary>
        /// <returns></returns>
        public bool CheckCommonUniteSkill()
        {
            // True only when both the main and the sub player's support lists contain the main
            // player's current element; it reads both pair fields, so a pair must be set.
            bool bSuccess = true;
            bSuccess &= m_MainPlayer.Attribute.ListElementSupport.Contains(m_MainPlayer.Attribute.curFiveElements);
            bSuccess &= m_SubPlayer.Attribute.ListElementSupport.Contains(m_MainPlayer.Attribute.curFiveElements);
            return bSuccess;
        }

        /// <summary>
        /// The counter exists only during an open invitation; when it expires, the invitation is
        /// dropped.
        /// </summary>
        public void UpdateLockstep()
        {
            if(null != lsUniteInvateCounter && lsUniteInvateCounter.Update())
            {
                Reset();
                if (EntityWorld.EntitySelf.Camp == Camp)
                    Broadcast(DgMsgID.KingUniteBeginTimeOut);
            }
        }

        /// <summary>Copies the pair, the invite's counter and the finish flags from the other world's manager.</summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;
            var o = other as LSUniteSkillManager;
            m_MainPlayer = SnapshotHelper.Overwrite_LSEntity(m_MainPlayer, o.m_MainPlayer);
            m_SubPlayer = SnapshotHelper.Overwrite_LSEntity(m_SubPlayer, o.m_SubPlayer);
            // The existing counter object is reused when both sides have one, and a new one is
            // made only when this side has none.
            if (o.lsUniteInvateCounter == null)
            {
                lsUniteInvateCounter = null;
            }
            else
            {
                if (lsUniteInvateCounter == null) lsUniteInvateCounter = new GameData.LSCounter();
                lsUniteInvateCounter.Overwrite(o.lsUniteInvateCounter);
            }
            m_UseMainSkillPlayer = SnapshotHelper.Overwrite_LSEntity(m_UseMainSkillPlayer, o.m_UseMainSkillPlayer);
            m_UseSubSkillPlayer = SnapshotHelper.Overwrite_LSEntity(m_UseSubSkillPlayer, o.m_UseSubSkillPlayer);
            mainPlayerFinish = o.mainPlayerFinish;
            subPlayerFinish = o.subPlayerFinish;
            base.Overwrite(other);
        }

        /// <summary>
        /// Read from the data layer singleton on each access and never stored, so it is not part of
        /// the copied state.
        /// </summary>
        public GameData.CommonData commonData
        {
            get
            {
                return GameData.DataLayer.Instance.commonData;
            }
        }
    }
}
