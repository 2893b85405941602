using System.Collections.Generic;

namespace GameData
{
    /// <summary>Loose battle settings (Table/MiscData.xml): revive, energy gains, scores and hit looks.</summary>
    public class MiscData
    {
        /// <summary>Fresnel glow then outline shown on a hit unit.</summary>
        public class FresnelEffect
        {
            public float fresnelLastTime;
            public float fresnelDisappearTime;
            public float colorPower;
            public LColor color;
            public float outlineWidth;
            public LColor outlineColor;
        }

        public class OutlineEffect
        {
            public float lastTime;
            public float width;
            public LColor color;
        }

        /// <summary>Slow on a broken steady shield: slowTime in ms, slowRatio the animation speed.</summary>
        public class SlowData
        {
            public int slowTime;
            public int slowRatio;
        }

        public class AddEnergyData
        {
            public int blueEnergy;
        }

        /// <summary>Body glow and outline of an exploding (爆气) unit.</summary>
        public class ExploreRenderData
        {
            public float bodyColorPower;
            public LColor bodyColor;
            public float outLine;
            public LColor outLineColor;
        }

        public int BattleStartingCollectEnergy;
        public bool EnablePreview;
        /// <summary>Seconds before leaving after game over.</summary>
        public int GameOverAutoBackTime;
        public int HitSteadyShieldStuck;
        /// <summary>Mana cost factor in thousandths in multiplayer modes.</summary>
        public int MultiplayerModeCostManaModify = 1000;
        public int ReviveTeamMateAllTimes;
        /// <summary>Seconds.</summary>
        public int ReviveTeamMateNeedTime;
        /// <summary>Seconds.</summary>
        public int ReviveTeamMateWaitTime;
        /// <summary>Seconds.</summary>
        public float _nSecretArea_ReviveCD;
        public int nBossDefaultKilledScore;
        public int nEliteDefaultKilledScore;
        public int nMonsterDefaultKilledScore;
        public int skill_Escape_Active;
        public int skill_Escape_BeHit;
        public int skill_ShrinkAddEnergy;
        public int switchHeroAddBlue;
        public int switchHeroAddEnergy;
        public ExploreRenderData mExploreRenderData = new ExploreRenderData();
        public FresnelEffect skillStageBeAttackEffect = new FresnelEffect();
        public OutlineEffect skillStageBeBreakOutline = new OutlineEffect();
        public FresnelEffect steadyShieldBeAttackEffect = new FresnelEffect();
        public SlowData steadyShieldBreakSlowData = new SlowData();
        public AddEnergyData steadyShieldBrokenAddEnergy = new AddEnergyData();
        /// <summary>Multiple attack steps; level n is item n - 1.</summary>
        public List<MultipleAttackData> multipleDataList = new List<MultipleAttackData>();
    }
}
