/*
 * Holds a team's shared energy, rage, collected-energy and energy-stage counters, and copies or
 * compares them against another instance. Maximums and starting energy are read from the game
 * config whenever any constructor runs. Energy therefore starts full, while rage, collected energy
 * and stage start at zero. Overwrite copies the value fields and the game reference, and
 * VerifyOverwrite reports each mismatch in that same set.
 */
namespace BattleLogic
{
    public class LSTeamAttr : GFramework.ISnapshotData
    {
        /// <summary>
        /// Marked IgnoreSnapshot and set only by the two-argument constructor. Neither Overwrite
        /// nor VerifyOverwrite touches it, so an overwritten instance keeps its own team.
        /// </summary>
        [IgnoreSnapshot]private LSPlayerTeam playerTeam;
        /// <summary>
        /// Compared by identity in VerifyOverwrite, so attrs bound to two different LSGame objects
        /// always report a mismatch; Overwrite copies the reference.
        /// </summary>
        private LSGame game;
        
        /// <summary>
        /// These initializers run for both constructors, so DataLayer.Instance and its
        /// gameConfigData must be loaded before any instance is made.
        /// </summary>
        public int teamMaxEnergy = GameData.DataLayer.Instance.gameConfigData.m_nMaxEnergy;
        private int teamCurEnergy = GameData.DataLayer.Instance.gameConfigData.m_nMaxEnergy;

        public int TeamCurEnergy
        {
            get => teamCurEnergy;
            set
            {
                teamCurEnergy = value;
            }
        }

        public int teamCurRage = 0;
        
        public int teamMaxCollectEnergy = GameData.DataLayer.Instance.gameConfigData.m_nCollectEnergyMax;
        private int teamCurCollectEnergy = 0;
        public int TeamCurCollectEnergy
        {
            get => teamCurCollectEnergy;
            set
            {
                teamCurCollectEnergy = value;
            }
        }

        private int teamCurEnergyStage = 0;
        public int TeamCurEnergyStage
        {
            get => teamCurEnergyStage;
            set
            {
                teamCurEnergyStage = value;
            }
        }

        public LSTeamAttr()
        {
            
        }
        
        public LSTeamAttr(LSPlayerTeam team, LSGame game)
        {
            this.playerTeam = team;
            this.game = game;
        }
        
        /// <summary>
        /// Each mismatch pushes path, a dash and the field name with both values; e.g. path "T0"
        /// with teamCurRage 40 here and 55 there pushes "T0-teamCurRage", "40", "55".
        /// </summary>
        public virtual void VerifyOverwrite(string path, LSTeamAttr other)
        {
            if(!object.ReferenceEquals(game, other.game))
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-game", path), game?.ToString(), other.game?.ToString());
            }
            if(teamMaxEnergy != other.teamMaxEnergy)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-teamMaxEnergy", path), teamMaxEnergy.ToString(), other.teamMaxEnergy.ToString());
            }
            if(teamCurEnergy != other.teamCurEnergy)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-teamCurEnergy", path), teamCurEnergy.ToString(), other.teamCurEnergy.ToString());
            }
            if(teamCurRage != other.teamCurRage)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-teamCurRage", path), teamCurRage.ToString(), other.teamCurRage.ToString());
            }
            if(teamMaxCollectEnergy != other.teamMaxCollectEnergy)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-teamMaxCollectEnergy", path), teamMaxCollectEnergy.ToString(), other.teamMaxCollectEnergy.ToString());
            }
            if(teamCurCollectEnergy != other.teamCurCollectEnergy)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-teamCurCollectEnergy", path), teamCurCollectEnergy.ToString(), other.teamCurCollectEnergy.ToString());
            }
            if(teamCurEnergyStage != other.teamCurEnergyStage)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-teamCurEnergyStage", path), teamCurEnergyStage.ToString(), other.teamCurEnergyStage.ToString());
            }
        }
        
        /// <summary>
        /// Copies nothing when HasOverwrite(this) is true. Otherwise it copies the set
        /// VerifyOverwrite checks, then calls Overwrite_Custom.
        /// </summary>
        public virtual void Overwrite(LSTeamAttr other)
        {
            if(OverwriteManager.HasOverwrite(this))
                return ;
            
            game = other.game;
            teamMaxEnergy = other.teamMaxEnergy;
            teamCurEnergy = other.teamCurEnergy;
            teamCurRage = other.teamCurRage;
            teamMaxCollectEnergy = other.teamMaxCollectEnergy;
            teamCurCollectEnergy = other.teamCurCollectEnergy;
            teamCurEnergyStage = other.teamCurEnergyStage;
            Overwrite_Custom(other);
        }
    }
}
