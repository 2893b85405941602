using System.Collections.Generic;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Keeps the entities an entity has summoned (its commander, or the units a commander calls
    /// in) and acts on all of them: skill trigger events, killing them, sending them away.
    /// Members leave the list when they die or are destroyed.
    /// </summary>
    [Snapshot]
    public class LSSummonComp : LSLogicComponent
    {
        public delegate void Delegate_OnSummonerAddEntity(LSVector pos);
        public delegate void Delegate_OnSummonerRemoveEntity();

        /// <summary>Raised with the new member's position when a member joins.</summary>
        [IgnoreSnapshot]
        public Delegate_OnSummonerAddEntity OnSummonerAddEntity;
        /// <summary>Raised when a member leaves the list.</summary>
        [IgnoreSnapshot]
        public Delegate_OnSummonerRemoveEntity OnSummonerRemoveEntity;

        private List<LSEntity> m_listMember = new List<LSEntity>();
        /// <summary>Copy the group actions walk, since members leave the list while they run.</summary>
        [IgnoreSnapshot]
        private List<LSEntity> m_listOperate = new List<LSEntity>();

        public override void ResetOnRecycleByPool()
        {
            m_listMember.Clear();
            OnSummonerAddEntity = null;
            OnSummonerRemoveEntity = null;
        }

        public override void Destroy()
        {
            m_listMember.Clear();
            OnSummonerAddEntity = null;
            OnSummonerRemoveEntity = null;
            base.Destroy();
        }

        public List<LSEntity> GetSummonedEntityList()
        {
            return m_listMember;
        }

        public void AddMember(LSEntity entity)
        {
            if (entity == null || m_listMember.Contains(entity))
                return;
            m_listMember.Add(entity);
            if (OnSummonerAddEntity != null && entity.Transform != null)
                OnSummonerAddEntity(entity.Transform.Pos);
        }

        public void RemoveMember(LSEntity entity)
        {
            if (!m_listMember.Remove(entity))
                return;
            if (OnSummonerRemoveEntity != null)
                OnSummonerRemoveEntity();
        }

        /// <summary>
        /// Calls in the commander of a skill: a commander entity of that template at this
        /// entity's position, in its camp and world, owned by this entity.
        /// </summary>
        public void Summon(int commanderId)
        {
            ObjInfo info = new ObjInfo();
            info.nTemplateID = commanderId;
            info.nNetID = Parent.EntityWorld.m_GuidMaker.GUID;
            info.nPlayerGuid = Parent.PlayerGUID;
            info.eMyCamp = (eCampKind)Parent.Camp;
            info.vecPos = Parent.Transform.Pos;
            info.vecScale = LSVector.One;
            info.bFaceRight = Parent.Transform.FaceRight;

            LSEntity commander = LSEntityFactory.CreateCommander(Parent.EntityWorld, info, PredictCreateOption.NoCreate);
            if (commander == null)
                return;
            commander.Owner = Parent;
            commander.bVisual = Parent.bVisual;
            Parent.EntityWorld.AddEntity(commander);
            AddMember(commander);
        }

        /// <summary>Every member dies by itself (no killer is credited).</summary>
        public void KillAllMembersSelf()
        {
            CopyMembers();
            for (int i = 0; i < m_listOperate.Count; i++)
            {
                LSEntity member = m_listOperate[i];
                if (member != null && member.Behavior != null && member.Attribute != null && member.Attribute.IsAlive)
                    member.Behavior.DoDead(DeadType.ESelfDestroy);
            }
            m_listOperate.Clear();
        }

        /// <summary>Every member leaves the field without dying.</summary>
        public void AllMembersLeave()
        {
            CopyMembers();
            for (int i = 0; i < m_listOperate.Count; i++)
            {
                LSEntity member = m_listOperate[i];
                if (member == null)
                    continue;
                RemoveMember(member);
                member.Destroy();
            }
            m_listOperate.Clear();
        }

        /// <summary>
        /// Passes a skill trigger to the members whose template is named at index in the skill
        /// level's ObjFindCondition.
        /// </summary>
        public void OnSkillTriggerEvent(SkillLevelBaseData levelData, int index, string funcName)
        {
            if (m_listMember.Count <= 0)
                return;
            if (levelData == null || levelData.ObjFindCondition == null || levelData.ObjFindCondition.Count < index + 1)
                return;

            int templateId = int.Parse(levelData.ObjFindCondition[index]);
            CopyMembers();
            for (int i = 0; i < m_listOperate.Count; i++)
            {
                LSEntity member = m_listOperate[i];
                if (member != null && member.TemplateID == templateId && member.Behavior != null)
                    member.Behavior.OnSkillTriggerEvent(levelData, index, funcName);
            }
            m_listOperate.Clear();
        }

        private void CopyMembers()
        {
            m_listOperate.Clear();
            m_listOperate.AddRange(m_listMember);
        }

        public override void Update()
        {
            base.Update();
            // Members that were destroyed without dying (recycled) leave the list.
            for (int i = m_listMember.Count - 1; i >= 0; i--)
            {
                if (m_listMember[i] == null || m_listMember[i].Destorying)
                    RemoveMember(m_listMember[i]);
            }
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSSummonComp src = other as LSSummonComp;
            if (src != null)
            {
                if (src.m_listMember == null) m_listMember.Clear();
                else m_listMember.Overwrite(src.m_listMember);
            }
            base.Overwrite(other);
        }

        public override void VerifyOverwrite(string path, LSComponent other)
        {
            LSSummonComp src = other as LSSummonComp;
            if (src != null)
                m_listMember.VerifyOverwrite(path + "-m_listMember", src.m_listMember);
            base.VerifyOverwrite(path, other);
        }
    }
}
