using System.Collections.Generic;
using BattleLogic;
using GameData;

/// <summary>
/// The agent of a scene's behaviour tree (LSAISceneBehavior). It belongs to no entity: its
/// methods look at the battle's main world, the local player and the entities named by template
/// id, and act on them with buffs, effects and boss stage changes.
/// </summary>
public class SceneAgent : BaseAgent
{
    /// <summary>
    /// Set by SetBossState; the scene tree reads and clears it.
    /// </summary>
    public bool bBossStateChange = false;

    /// <summary>
    /// The scene passes only the game.
    /// </summary>
    public override void SetParent(object[] obj)
    {
        base.SetParent(obj);
        if (obj.Length == 1)
            curGame = obj[0] as LSGame;
    }

    private LSEntityWorld World
    {
        get { return curGame == null ? null : curGame.Main_EntityWorld; }
    }

    private LSEntity Player
    {
        get { return World == null ? null : World.EntitySelf; }
    }

    /// <summary>
    /// The first entity of the main world with that template id (a boss, a pit), or null.
    /// </summary>
    private LSEntity GetEntityByTemplate(int templateId)
    {
        return World == null ? null : World.GetEntity(templateId);
    }

    private static int HpPercentOf(LSEntity entity)
    {
        return entity == null ? 0 : (int)entity.Attribute.GetHpPercent();
    }

    private static behaviac.EBTStatus AddBuff(LSEntity entity, int buffId)
    {
        if (entity == null || entity.BuffSystem == null)
            return behaviac.EBTStatus.BT_FAILURE;
        SBuffAddContext context = SBuffAddContext.New();
        context.nBuffID = buffId;
        context.nStartFrame = entity.EntityWorld.GetFrameIndex();
        context.eTypeUse = eUseType.eUse_System;
        context.addPath = new List<eSrcPath>();
        context.addPath.Add(eSrcPath.eSrcPath_None);
        context.triggerNetID = entity.BuddyID;
        entity.BuffSystem.AddBuff(context);
        return behaviac.EBTStatus.BT_SUCCESS;
    }

    public behaviac.EBTStatus AddBuffToBoss(int bossId, int buffId)
    {
        return AddBuff(GetEntityByTemplate(bossId), buffId);
    }

    public behaviac.EBTStatus AddBuffToPlayer(int buffId)
    {
        return AddBuff(Player, buffId);
    }

    /// <summary>
    /// The boss's count of hits taken since its AI last answered them with a skill.
    /// </summary>
    public int GetBossBeHitTimes(int bossId)
    {
        LSEntity boss = GetEntityByTemplate(bossId);
        if (boss == null || boss.AISystem == null)
            return 0;
        return boss.AISystem.nBeAttackLayTimes;
    }

    public int GetBossHPPrecent(int BossId)
    {
        return HpPercentOf(GetEntityByTemplate(BossId));
    }

    /// <summary>
    /// True while the pit with that template id is in its active state.
    /// </summary>
    public bool GetPitActive(int pitId)
    {
        LSEntity pit = GetEntityByTemplate(pitId);
        return pit != null && pit.Behavior.GetCurrentChildStateID() == LSEntityStateType.PitActive;
    }

    /// <summary>
    /// Hits the local player has taken in this copy, as the copy's end conditions count them.
    /// </summary>
    public int GetPlayerBeHitTimes()
    {
        LSCopyOverCondition condition = curGame == null ? null : curGame.getCopyOverCondition();
        return condition == null ? 0 : condition.beHitNum;
    }

    /// <summary>
    /// Hits the local player's hero has taken from the entities of that template (a pit), as the
    /// world's fight record keeps them per attacker template.
    /// </summary>
    public int GetPlayerBeHitTimesByPit(int templateId)
    {
        HeroBattleRecord hero = PlayerHeroRecord();
        BeAttackRecord byTemplate;
        if (hero == null || !hero.dictBeAttackNormal.TryGetValue(templateId, out byTemplate))
            return 0;
        int times = 0;
        foreach (BeAttackSkillRecord skill in byTemplate.dictBeAttackSkill.Values)
            times += skill.beAttackTimes;
        return times;
    }

    /// <summary>
    /// The fight record of the local player's hero, or null.
    /// </summary>
    private HeroBattleRecord PlayerHeroRecord()
    {
        LSEntity player = Player;
        if (player == null)
            return null;
        HeroBattleRecord hero;
        World.MatchFightRecord.GetPlayerInfo(player.PlayerGUID).dictHero.TryGetValue(player.TemplateID, out hero);
        return hero;
    }

    public int GetPlayerHPPrecent()
    {
        return HpPercentOf(Player);
    }

    /// <summary>
    /// Skills the local player's hero has used, all together, as the world's fight record counts
    /// them per skill.
    /// </summary>
    public int GetPlayerUseSkillTimes()
    {
        HeroBattleRecord hero = PlayerHeroRecord();
        if (hero == null)
            return 0;
        int times = 0;
        foreach (SkillBattleRecord skill in hero.dictSkill.Values)
            times += skill.useTimes;
        return times;
    }

    /// <summary>
    /// BaseAgent's draws come from the agent's entity, which a scene does not have; the scene
    /// draws from the main world's random, as every lockstep client does. maxNum is inclusive.
    /// </summary>
    public new int Random(int minNum, int maxNum)
    {
        return World.GameRandom.Range(minNum, maxNum + 1, -1);
    }

    /// <summary>
    /// True when a roll of 0 to 99 is at most the parameter's value.
    /// </summary>
    public new bool GetRandom(string paramKey)
    {
        return World.GameRandom.Range(0, 100, -1) <= GetIntValue(paramKey);
    }

    /// <summary>
    /// The value, or its negative for rolls above 5 of 0 to 9.
    /// </summary>
    public new int RandomPlusMinus(int param)
    {
        return World.GameRandom.Range(0, 10, -1) > 5 ? -param : param;
    }

    /// <summary>
    /// The scene tree's parameters are the behaviour-tree parameter row of its stage (the
    /// TBParamId of the stage in the copy's map, Tableload/TBParam_Entity.xml), as an entity's
    /// are its template's; a key the table does not define, or no row, reads 0.
    /// </summary>
    public override int _GetIntValue(string ParamKey)
    {
        Tableload.StrucCTblTBParam_Entity row = ParamRow(ParamKey);
        return row == null ? 0 : row.getIntValue(ParamKey);
    }

    public override string _GetStringValue(string ParamKey)
    {
        Tableload.StrucCTblTBParam_Entity row = ParamRow(ParamKey);
        return row == null ? "" : row.getStringValue(ParamKey);
    }

    private Tableload.StrucCTblTBParam_Entity ParamRow(string key)
    {
        Tableload.CTblTBParam_Entity table = Tableload.tablemgr.Instance.g_oTblTBParam_Entity;
        if (BTParamId == 0 || !table.keyList.Contains(key))
            return null;
        return table.Get(BTParamId);
    }

    public int GetSceneFrameTimes()
    {
        return World == null ? 0 : World.GetFrameIndex();
    }

    /// <summary>
    /// Plays the scene effect with that id at the local player's position.
    /// </summary>
    public void PlaySceneEffect(int EffectId)
    {
        LSEntity player = Player;
        if (player == null)
            return;
        AbstractVisual.LSEffectVisual.PlaySceneEffect(EffectId.ToString(), player, player.Transform.Pos);
    }

    /// <summary>
    /// Tells the boss with that template id that its behaviour stage changed (its tree reads
    /// bStateChange), and raises bBossStateChange for the scene tree.
    /// </summary>
    public void SetBossState(int templateId)
    {
        LSEntity boss = GetEntityByTemplate(templateId);
        if (boss == null || boss.AIBehaviorTree == null)
            return;
        BossAgent agent = boss.AIBehaviorTree.g_Agent as BossAgent;
        if (agent == null)
            return;
        agent._set_bStateChange(true);
        bBossStateChange = true;
    }
}
