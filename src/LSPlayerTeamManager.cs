using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Holds the world's player teams, keyed by player guid, and the local player's own team.
    /// SortOutTeamList splits them into ally teams (the local team's camp) and enemy teams, each in
    /// seat order; the "current" ally or enemy team is the first of its list that still has a living
    /// hero.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSPlayerTeamManager : LSBase_Entity
    {
        private Dictionary<long, LSPlayerTeam> m_dicPlayerTeam = new Dictionary<long, LSPlayerTeam>();
        private List<LSPlayerTeam> m_listAllyTeam = new List<LSPlayerTeam>();
        private List<LSPlayerTeam> m_listEnemyTeam = new List<LSPlayerTeam>();
        private LSPlayerTeam m_myPlayerTeam = null;
        /// <summary>
        /// Guid of the player the battle seed was made for.
        /// </summary>
        private long m_lPlayerGuid = 0;

        public LSPlayerTeamManager()
            : base()
        {
        }

        public LSPlayerTeamManager(LSEntityWorld entityWorld, long playerGuid)
            : base(entityWorld)
        {
            m_lPlayerGuid = playerGuid;
        }

        public Dictionary<long, LSPlayerTeam> AllPLayerTeamList
        {
            get { return m_dicPlayerTeam; }
        }

        public List<LSPlayerTeam> AllyPlayerTeams
        {
            get { return m_listAllyTeam; }
        }

        /// <summary>
        /// Front hero of the local player's team, or null.
        /// </summary>
        public LSEntity EntitySelf
        {
            get { return m_myPlayerTeam != null ? m_myPlayerTeam.CurEntity : null; }
        }

        public void Initialize()
        {
            m_dicPlayerTeam.Clear();
            m_listAllyTeam.Clear();
            m_listEnemyTeam.Clear();
            m_myPlayerTeam = null;
        }

        /// <summary>
        /// Destroys every team and forgets them.
        /// </summary>
        public void Finalized()
        {
            foreach (var team in m_dicPlayerTeam.Values)
            {
                team.Destroy();
            }
            Initialize();
        }

        /// <summary>
        /// A team whose player already has one replaces it.
        /// </summary>
        public void AddPlayerTeam(LSPlayerTeam team)
        {
            if (team == null)
                return;
            m_dicPlayerTeam[team.PlayerGuid] = team;
        }

        public void SetMyPlayerTeam(LSPlayerTeam team)
        {
            m_myPlayerTeam = team;
        }

        public LSPlayerTeam GetMyPlayerTeam()
        {
            return m_myPlayerTeam;
        }

        /// <summary>
        /// Rebuilds the ally and enemy lists once the teams have their heroes. The ally camp is the
        /// local team's, else the seed player's, else the first team's.
        /// </summary>
        public void SortOutTeamList()
        {
            m_listAllyTeam.Clear();
            m_listEnemyTeam.Clear();
            LSPlayerTeam campTeam = m_myPlayerTeam;
            if (campTeam == null)
                m_dicPlayerTeam.TryGetValue(m_lPlayerGuid, out campTeam);
            foreach (var team in m_dicPlayerTeam.Values)
            {
                if (campTeam == null)
                    campTeam = team;
                if (team.Camp == campTeam.Camp)
                    m_listAllyTeam.Add(team);
                else
                    m_listEnemyTeam.Add(team);
            }
            m_listAllyTeam.Sort(CompareSeat);
            m_listEnemyTeam.Sort(CompareSeat);
        }

        private static int CompareSeat(LSPlayerTeam a, LSPlayerTeam b)
        {
            int ret = a.SeatIndex.CompareTo(b.SeatIndex);
            return ret != 0 ? ret : a.PlayerGuid.CompareTo(b.PlayerGuid);
        }

        public List<LSPlayerTeam> GetAllyPlayerTeamList()
        {
            return m_listAllyTeam;
        }

        public List<LSPlayerTeam> GetEnemyPlayerTeamList()
        {
            return m_listEnemyTeam;
        }

        public LSPlayerTeam GetCurAllyPlayerTeam()
        {
            return GetCurTeam(m_listAllyTeam);
        }

        public LSPlayerTeam GetCurEnmeyPlayerTeam()
        {
            return GetCurTeam(m_listEnemyTeam);
        }

        /// <summary>
        /// First team with a living hero, else the first team, else null.
        /// </summary>
        private LSPlayerTeam GetCurTeam(List<LSPlayerTeam> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].IsAllMemberDead())
                    return list[i];
            }
            return list.Count > 0 ? list[0] : null;
        }

        public LSPlayerTeam GetPlayerTeam(long playerGuid)
        {
            LSPlayerTeam team;
            m_dicPlayerTeam.TryGetValue(playerGuid, out team);
            return team;
        }

        public LSPlayerTeam GetPlayerTeam(LSEntity entity)
        {
            if (entity == null)
                return null;
            return GetPlayerTeam(entity.PlayerGUID);
        }

        public LSPlayerTeam GetTeamBySeatIndex(int seatIndex)
        {
            foreach (var team in m_dicPlayerTeam.Values)
            {
                if (team.SeatIndex == seatIndex)
                    return team;
            }
            return null;
        }

        public LSPlayerTeam GetTeamBySeatInAllyTeams(int seatIndex)
        {
            for (int i = 0; i < m_listAllyTeam.Count; i++)
            {
                if (m_listAllyTeam[i].SeatIndex == seatIndex)
                    return m_listAllyTeam[i];
            }
            return null;
        }

        public List<LSPlayerTeam> GetPlayerTeamsByCamp(eCampKind camp)
        {
            List<LSPlayerTeam> list = new List<LSPlayerTeam>();
            foreach (var team in m_dicPlayerTeam.Values)
            {
                if (team.Camp == (int)camp)
                    list.Add(team);
            }
            return list;
        }

        /// <summary>
        /// Every hero of every team.
        /// </summary>
        public List<LSEntity> GetAllEntitys()
        {
            List<LSEntity> list = new List<LSEntity>();
            foreach (var team in m_dicPlayerTeam.Values)
            {
                list.AddRange(team.GetTeamMembers());
            }
            return list;
        }

        /// <summary>
        /// The hero with the buddy id in any team, or null.
        /// </summary>
        public LSEntity GetEntity(long buddyID)
        {
            foreach (var team in m_dicPlayerTeam.Values)
            {
                List<LSEntity> members = team.GetTeamMembers();
                for (int i = 0; i < members.Count; i++)
                {
                    if (members[i] != null && members[i].BuddyID == buddyID)
                        return members[i];
                }
            }
            return null;
        }

        public List<LSEntity> GetMyTeamMembers()
        {
            if (m_myPlayerTeam == null)
                return new List<LSEntity>();
            return m_myPlayerTeam.GetTeamMembers();
        }

        public bool IsInMyTeam(LSEntity entity)
        {
            return m_myPlayerTeam != null && m_myPlayerTeam.Contain(entity);
        }

        public int GetIndexByMyTeamMember(LSEntity entity)
        {
            if (m_myPlayerTeam == null)
                return -1;
            return m_myPlayerTeam.GetIndexByMember(entity);
        }

        public int GetPlayerTeamAliveCount(long playerGuid)
        {
            int count = 0;
            LSPlayerTeam team = GetPlayerTeam(playerGuid);
            if (team != null)
                team.GetAliveHeroNums(out count);
            return count;
        }

        private static bool IsCurEntityAlive(LSPlayerTeam team)
        {
            return team.CurEntity != null && team.CurEntity.Attribute.IsAlive;
        }

        /// <summary>
        /// Another ally team whose front hero is alive, or null.
        /// </summary>
        public LSPlayerTeam GetAliveTeamInAllyTeams()
        {
            for (int i = 0; i < m_listAllyTeam.Count; i++)
            {
                LSPlayerTeam team = m_listAllyTeam[i];
                if (team != m_myPlayerTeam && IsCurEntityAlive(team))
                    return team;
            }
            return null;
        }

        /// <summary>
        /// Any other team, ally first, whose front hero is alive, or null.
        /// </summary>
        public LSPlayerTeam GetAliveTeamInAllyTeamsAnyOne()
        {
            LSPlayerTeam team = GetAliveTeamInAllyTeams();
            if (team != null)
                return team;
            for (int i = 0; i < m_listEnemyTeam.Count; i++)
            {
                if (IsCurEntityAlive(m_listEnemyTeam[i]))
                    return m_listEnemyTeam[i];
            }
            return null;
        }

        /// <summary>
        /// An ally team, the local one included, whose front hero is alive, or null.
        /// </summary>
        public LSPlayerTeam GetAliveTeam()
        {
            for (int i = 0; i < m_listAllyTeam.Count; i++)
            {
                if (IsCurEntityAlive(m_listAllyTeam[i]))
                    return m_listAllyTeam[i];
            }
            return null;
        }

        /// <summary>
        /// Whether every hero of the entity's team is dead; true without a team.
        /// </summary>
        public bool IsAllTeamMemberDead(LSEntity entity)
        {
            LSPlayerTeam team = GetPlayerTeam(entity);
            return team == null || team.IsAllMemberDead();
        }

        public bool IsAllMyTeamMemberDead()
        {
            return m_myPlayerTeam == null || m_myPlayerTeam.IsAllMemberDead();
        }

        /// <summary>
        /// Whether every hero of every ally team is dead.
        /// </summary>
        public bool IsMyTeamAllPlayerDead()
        {
            for (int i = 0; i < m_listAllyTeam.Count; i++)
            {
                if (!m_listAllyTeam[i].IsAllMemberDead())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Whether every ally team is wiped out and has given up reviving.
        /// </summary>
        public bool IsMyTeamAllPlayerDeadAndGiveUp()
        {
            for (int i = 0; i < m_listAllyTeam.Count; i++)
            {
                if (!m_listAllyTeam[i].IsAllMemberDead() || !m_listAllyTeam[i].BGiveUpRevive)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Whether an ally team of another player has given up reviving.
        /// </summary>
        public bool IsMyTeamOtherPlayerGiveUp(long playerGuid)
        {
            for (int i = 0; i < m_listAllyTeam.Count; i++)
            {
                if (m_listAllyTeam[i].PlayerGuid != playerGuid && m_listAllyTeam[i].BGiveUpRevive)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Whether an ally team on another seat has already gone through the portal.
        /// </summary>
        public bool IsMyTeamOhterPlayerOnProtal(int seatIndex)
        {
            for (int i = 0; i < m_listAllyTeam.Count; i++)
            {
                if (m_listAllyTeam[i].SeatIndex != seatIndex && m_listAllyTeam[i].OnProtalFinish)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Brings the brother to the front of the entity's team.
        /// </summary>
        public bool OnSwitchEntity(LSEntity entity, LSEntity brother)
        {
            LSPlayerTeam team = GetPlayerTeam(entity);
            return team != null && team.OnSwitchEntity(brother);
        }

        /// <summary>
        /// Puts a transformed hero in the front slot of its player's team.
        /// </summary>
        public void TransHeroByPlayerGUID(long playerGuid, LSEntity transEntity)
        {
            LSPlayerTeam team = GetPlayerTeam(playerGuid);
            if (team != null)
                team.TransEntity(transEntity);
        }

        public int GetPlayerTeamCollectionCurCD(LSEntity entity)
        {
            LSPlayerTeam team = GetPlayerTeam(entity);
            return team != null ? team.CollectionCurCD : 0;
        }

        public void SetPlayerTeamCollectionCurCD(LSEntity entity, int cd)
        {
            LSPlayerTeam team = GetPlayerTeam(entity);
            if (team != null)
                team.CollectionCurCD = cd;
        }

        public bool GetPlayerTeamCollectionIsInCD(LSEntity entity)
        {
            LSPlayerTeam team = GetPlayerTeam(entity);
            return team != null && team.CollectionIsInCD;
        }

        public void SetPlayerTeamCollectionIsInCD(LSEntity entity, bool inCD)
        {
            LSPlayerTeam team = GetPlayerTeam(entity);
            if (team != null)
                team.CollectionIsInCD = inCD;
        }

        public void SetPlayerTeamCollectionMaxCD(LSEntity entity, int maxCD)
        {
            LSPlayerTeam team = GetPlayerTeam(entity);
            if (team != null)
                team.CollectionMaxCD = maxCD;
        }

        /// <summary>
        /// Updates the ally teams, then the enemy teams, each in seat order.
        /// </summary>
        public void UpdateLockstep()
        {
            for (int i = 0; i < m_listAllyTeam.Count; i++)
            {
                m_listAllyTeam[i].UpdateLockstep();
            }
            for (int i = 0; i < m_listEnemyTeam.Count; i++)
            {
                m_listEnemyTeam[i].UpdateLockstep();
            }
        }

        public override void VerifyOverwrite(string path, LSBase_Entity other)
        {
            LSPlayerTeamManager o = other as LSPlayerTeamManager;
            if (o == null)
                return;
            if (m_dicPlayerTeam.Count != o.m_dicPlayerTeam.Count)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_dicPlayerTeam.Count", path), m_dicPlayerTeam.Count.ToString(), o.m_dicPlayerTeam.Count.ToString());
                return;
            }
            foreach (var kv in o.m_dicPlayerTeam)
            {
                SnapshotHelper.VerifyOverwrite_LSPlayerTeam(string.Format("{0}-m_dicPlayerTeam[{1}]", path, kv.Key), GetPlayerTeam(kv.Key), kv.Value);
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSPlayerTeamManager)
            {
                LSPlayerTeamManager o = other as LSPlayerTeamManager;
                Dictionary<long, LSPlayerTeam> teams = new Dictionary<long, LSPlayerTeam>();
                foreach (var kv in o.m_dicPlayerTeam)
                {
                    teams.Add(kv.Key, SnapshotHelper.Overwrite_LSPlayerTeam(GetPlayerTeam(kv.Key), kv.Value));
                }
                m_dicPlayerTeam = teams;
                m_listAllyTeam = OverwriteTeamList(o.m_listAllyTeam);
                m_listEnemyTeam = OverwriteTeamList(o.m_listEnemyTeam);
                m_myPlayerTeam = o.m_myPlayerTeam == null ? null : GetPlayerTeam(o.m_myPlayerTeam.PlayerGuid);
                m_lPlayerGuid = o.m_lPlayerGuid;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        private List<LSPlayerTeam> OverwriteTeamList(List<LSPlayerTeam> other)
        {
            List<LSPlayerTeam> list = new List<LSPlayerTeam>();
            for (int i = 0; i < other.Count; i++)
            {
                LSPlayerTeam team = GetPlayerTeam(other[i].PlayerGuid);
                if (team != null)
                    list.Add(team);
            }
            return list;
        }
    }
}
