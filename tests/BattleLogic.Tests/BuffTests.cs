using System.Collections.Generic;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// Buffs of each family (data/Table/BuffTemplateData.xml 319001..319014) and the battle conditions
    /// that drive them.
    /// </summary>
    public class BuffTests
    {
        /// <summary>
        /// The buff seed's script (data/commands/buffs.txt): W puts attack +100, a heal over time and a
        /// shield on the hero; Q stuns the monster; E gives it a resist of the stun's type, so the
        /// next Q's stun is resisted; R silences it. Each ends after its time.
        /// </summary>
        [Fact]
        public void EachBuffFamilyTakesEffectAndEnds()
        {
            LSLocalFramework framework = Battle.Start(seedName: "buffs");
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            // Each key is handed over the frame before it is due, as the host does.
            Battle.RunTo(framework, 29);
            Battle.Stick(framework, 180, 30);
            Battle.RunTo(framework, 39);
            Battle.Stick(framework, -1, 40);
            Press(framework, InputKeyDefine.W, 60);
            Battle.RunTo(framework, 100);
            // One heal tick (frame 90); the monster's hit on frame 93 went to the shield.
            Assert.Equal(400, hero.Attribute.GetAttr(AttrID.role_normal_attack));
            Assert.Equal(4040, hero.Attribute.GetHp());

            Press(framework, InputKeyDefine.Q, 120);
            Battle.RunTo(framework, 150);
            Assert.True(monster.Behavior.Stun);
            Assert.Equal(LSEntityStateType.Dizzy, monster.Behavior.StateMain.GetCurrentChildStateID());
            Battle.RunTo(framework, 215);
            Assert.False(monster.Behavior.Stun);
            Assert.Equal(300, hero.Attribute.GetAttr(AttrID.role_normal_attack));
            Assert.Empty(hero.BuffsCompData.m_listBuffData);

            Press(framework, InputKeyDefine.E, 240);
            Press(framework, InputKeyDefine.Q, 280);
            Battle.RunTo(framework, 300);
            Assert.Empty(monster.BuffsCompData.GetBuffByBuffId(319004));
            Assert.Empty(monster.BuffsCompData.GetBuffByBuffId(319007));
            Assert.False(monster.Behavior.Stun);
            Press(framework, InputKeyDefine.R, 340);
            Battle.RunTo(framework, 360);
            Assert.True(monster.LsSkill.ComponentData.Silence);
            Battle.RunTo(framework, 445);
            Assert.False(monster.LsSkill.ComponentData.Silence);
        }

        private static void Press(LSLocalFramework framework, InputKeyDefine key, int frame)
        {
            Battle.RunTo(framework, frame - 1);
            framework.InputCommand(Battle.Press(key, frame));
        }

        /// <summary>
        /// An attribute buff counts once beside a buff without attributes that enters after it, and
        /// its end takes the attribute back while the other buff lasts.
        /// </summary>
        [Fact]
        public void AttributeBuffIsNotSharedWithOtherBuffs()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            long attack = monster.Attribute.GetAttr(AttrID.role_normal_attack);
            monster.BuffSystem.AddBuffSelf(319001);
            monster.BuffSystem.AddBuffSelf(319003);
            Battle.RunTo(framework, 10);
            Assert.Equal(attack + 100, monster.Attribute.GetAttr(AttrID.role_normal_attack));

            Battle.RunTo(framework, 96);
            Assert.Empty(monster.BuffsCompData.GetBuffByBuffId(319001));
            Assert.Single(monster.BuffsCompData.GetBuffByBuffId(319003));
            Assert.Equal(attack, monster.Attribute.GetAttr(AttrID.role_normal_attack));
        }

        /// <summary>
        /// The attributes of a damage reduction buff (319011, effect 44: normal attack +100) hold while it lasts
        /// (90 frames) and go with its end.
        /// </summary>
        [Fact]
        public void DamageIgnoreBuffAttributesHoldWhileItLasts()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            long attack = monster.Attribute.GetAttr(AttrID.role_normal_attack);
            monster.BuffSystem.AddBuffSelf(319011);
            Battle.RunTo(framework, 10);
            Assert.Equal(attack + 100, monster.Attribute.GetAttr(AttrID.role_normal_attack));

            Battle.RunTo(framework, 96);
            Assert.Empty(monster.BuffsCompData.GetBuffByBuffId(319011));
            Assert.Equal(attack, monster.Attribute.GetAttr(AttrID.role_normal_attack));
        }

        /// <summary>
        /// A buff that adds a buff on a skill use (319012, effect 32: 319001 on a skill of slot 1) gives its owner
        /// that buff when the owner uses Q (119001, slot 1), as the buff hears of the use.
        /// </summary>
        [Fact]
        public void UseSkillAddBuffGivesItsBuffOnAListedSlot()
        {
            LSLocalFramework framework = Battle.Start(seedName: "buffs");
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            long attack = hero.Attribute.GetAttr(AttrID.role_normal_attack);
            hero.BuffSystem.AddBuffSelf(319012);
            Battle.RunTo(framework, 3);
            hero.BuffsCompData.GetBuffByBuffId(319012)[0].effectBuff.UseSkill(119001);
            Battle.RunTo(framework, 5);
            Assert.Single(hero.BuffsCompData.GetBuffByBuffId(319001));
            Assert.Equal(attack + 100, hero.Attribute.GetAttr(AttrID.role_normal_attack));
        }

        /// <summary>A buff of an hour or more (319014) has no time limit: it stays and keeps its attribute.</summary>
        [Fact]
        public void BuffOfAnHourHasNoTimeLimit()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            long attack = monster.Attribute.GetAttr(AttrID.role_normal_attack);
            monster.BuffSystem.AddBuffSelf(319014);
            Battle.RunTo(framework, 200);
            Assert.Single(monster.BuffsCompData.GetBuffByBuffId(319014));
            Assert.Equal(attack + 100, monster.Attribute.GetAttr(AttrID.role_normal_attack));
        }

        /// <summary>An interval condition acts each 1000 ms while its buff lasts (100 frames: 3 ticks), then no more.</summary>
        [Fact]
        public void IntervalConditionTicksWhileItsBuffLasts()
        {
            Assert.Equal(new[] { 32, 62, 92 }, HeroBuffHpLosses(319002).ConvertAll(tick => tick.Item1));
        }

        /// <summary>
        /// Puts the hero's buff on the Forest monster as the hero's hit adds it, and gives each frame up to 150 on
        /// which the monster lost HP, with the HP lost; orgAllDamage is the damage of the hit that adds it.
        /// </summary>
        private static List<(int, long)> HeroBuffHpLosses(int buffID, int orgAllDamage = 0)
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity monster = PutHeroBuff(framework, buffID, orgAllDamage);
            List<(int, long)> ticks = new List<(int, long)>();
            long hp = monster.Attribute.GetHp();
            for (int frame = 2; frame <= 150; frame++)
            {
                Battle.RunTo(framework, frame);
                if (monster.Attribute.GetHp() < hp)
                    ticks.Add((frame, hp - monster.Attribute.GetHp()));
                hp = monster.Attribute.GetHp();
            }
            return ticks;
        }

        /// <summary>Puts the hero's buff on the Forest monster as the hero's hit adds it, on frame 1; the monster.</summary>
        private static LSEntity PutHeroBuff(LSLocalFramework framework, int buffID, int orgAllDamage = 0)
        {
            LSEntity monster = Battle.Entity(framework.game, 20001);
            SBuffAddContext context = SBuffAddContext.New();
            context.nBuffID = buffID;
            context.nStartFrame = 1;
            context.nOrgAllDamage = orgAllDamage;
            context.triggerNetID = Battle.Entity(framework.game, 10001).BuddyID;
            monster.BuffSystem.AddBuff(context);
            return monster;
        }

        /// <summary>
        /// A damage per second (319010, effect 16, power 100) hits from the buff's giver, found by its net id, through
        /// the damage formula on its power, on entry and on each tick while it lasts (100 frames), not 1 a tick.
        /// </summary>
        [Fact]
        public void DamagePerSecondTicksFollowItsValue()
        {
            // The formula on power 100 against the Forest monster gives 66, each tick alike.
            Assert.Equal(new[] { (2, 66L), (31, 66L), (61, 66L), (91, 66L) }, HeroBuffHpLosses(319010));
        }

        /// <summary>
        /// A share of a total damage (319013, effect 29, 50 percent of 600) is split over the ticks its buff's
        /// time holds (100 frames at an interval of 30: 3), each hit on entry and on each tick while it lasts.
        /// </summary>
        [Fact]
        public void DamageShareIsSplitOverTheBuffsTicks()
        {
            // Each share (100) goes through the damage formula as 319010's power does: 66 on the Forest monster.
            Assert.Equal(new[] { (2, 66L), (31, 66L), (61, 66L), (91, 66L) }, HeroBuffHpLosses(319013, 600));
        }

        /// <summary>
        /// A damage per second whose entry tick kills the monster (at 11 HP): its death takes the buffs off while
        /// the buff system enters them, and the battle goes on to the kill's win.
        /// </summary>
        [Fact]
        public void DamagePerSecondKillsOnItsEntryTick()
        {
            LSLocalFramework framework = Battle.Start();
            LSGame.GameOverResult result = LSGame.GameOverResult.none;
            framework.game.GameDelegate.OnGameOver += r => result = r;
            Battle.RunTo(framework, 1);
            LSEntity monster = PutHeroBuff(framework, 319010);
            monster.Attribute.SetCurHp(11);
            Battle.RunTo(framework, 2);
            Assert.True(monster.Attribute.IsDead, "the entry tick did not kill the monster");
            for (int i = 0; i < 300 && result == LSGame.GameOverResult.none; i++)
            {
                framework.Update();
                framework.LateUpdate();
            }
            Assert.Equal(LSGame.GameOverResult.win, result);
        }

        /// <summary>
        /// A buff's effect components tick at its template's interval (IntervalTime 30) while it lasts
        /// (100 frames): the per-second heal adds its 40 HP on entry and on each tick, the missile buff
        /// launches its missile on each tick.
        /// </summary>
        [Fact]
        public void EffectComponentsTickAtTheTemplateInterval()
        {
            LSLocalFramework framework = Battle.Start(seedName: "buffs");
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            List<int> launches = new List<int>();
            hero.MissileLauncher.OnLaunchMissile = missile => launches.Add(framework.game.GameModel.CurFrameIndex);
            hero.BuffSystem.AddBuffSelf(319008);
            hero.BuffSystem.AddBuffSelf(319009);
            List<int> heals = new List<int>();
            long hp = hero.Attribute.GetHp();
            for (int frame = 2; frame <= 150; frame++)
            {
                Battle.RunTo(framework, frame);
                if (hero.Attribute.GetHp() == hp + 40)
                    heals.Add(frame);
                hp = hero.Attribute.GetHp();
            }
            Assert.Equal(new[] { 2, 31, 61, 91 }, heals);
            Assert.Equal(new[] { 31, 61, 91 }, launches);
        }

        /// <summary>
        /// The conditions checked every frame have handlers: Always holds, CurrentHpChange holds at or
        /// below its HP percent, AbilityStateChange holds only while a skill ability starts or clears.
        /// A held condition applies its action (a defence change); removing the container undoes it.
        /// </summary>
        [Theory]
        [InlineData(LSBattleConditionDefine.Always, 0, true)]
        [InlineData(LSBattleConditionDefine.CurrentHpChange, 100, true)]
        [InlineData(LSBattleConditionDefine.CurrentHpChange, 50, false)]
        [InlineData(LSBattleConditionDefine.AbilityStateChange, 0, false)]
        public void EveryFrameConditionsAreChecked(LSBattleConditionDefine condition, int param, bool holds)
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            long defence = hero.Attribute.GetAttr(AttrID.role_normal_defence);
            RunTimeConditionActionCell cell = new RunTimeConditionActionCell();
            cell.battleConditionsRT = new List<RunTimeBattleCondition> { new RunTimeBattleCondition() };
            cell.battleConditionsRT[0].conditionParam = new BattleConditionParam { conditionEventType = condition, intParam1 = param };
            cell.battleActionBT = new RunTimeBattleAction();
            cell.battleActionBT.actionParam = new BattleActionParam { actionType = LSBattleActionDefine.ChangeAttribute, intParam1 = (int)AttrID.role_normal_defence, intParam2 = 7 };
            RunTimeConditionActionContainer container = new RunTimeConditionActionContainer();
            container.cells = new List<RunTimeConditionActionCell> { cell };
            LSBattleConditionComponentData conditions = hero.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType.LSConditionActionComponent);
            conditions.AddBattleConditionActionData(container);

            Battle.RunTo(framework, 3);
            Assert.Equal(holds ? defence + 7 : defence, hero.Attribute.GetAttr(AttrID.role_normal_defence));
            conditions.RemoveBattleConditionActionData(container);
            Assert.Equal(defence, hero.Attribute.GetAttr(AttrID.role_normal_defence));
        }

        /// <summary>
        /// The forbid-escape action (ForbidEscape) forbids its entity's escape skills while its condition holds and
        /// leaves the entity's buffs alone, even one of the type in its first parameter; removing its container
        /// releases the forbid.
        /// </summary>
        [Fact]
        public void ForbidEscapeActionForbidsEscapeUntilItsEnd()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            hero.BuffSystem.AddBuffSelf(319001);
            RunTimeConditionActionCell cell = new RunTimeConditionActionCell();
            cell.battleConditionsRT = new List<RunTimeBattleCondition> { new RunTimeBattleCondition() };
            cell.battleConditionsRT[0].conditionParam = new BattleConditionParam { conditionEventType = LSBattleConditionDefine.Always };
            cell.battleActionBT = new RunTimeBattleAction();
            cell.battleActionBT.actionParam = new BattleActionParam { actionType = LSBattleActionDefine.ForbidEscape, intParam1 = 1901 };
            RunTimeConditionActionContainer container = new RunTimeConditionActionContainer();
            container.cells = new List<RunTimeConditionActionCell> { cell };
            LSBattleConditionComponentData conditions = hero.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType.LSConditionActionComponent);
            conditions.AddBattleConditionActionData(container);

            Battle.RunTo(framework, 5);
            Assert.True(hero.Behavior.BehaviorData.ForbidEscape);
            Assert.Single(hero.BuffsCompData.GetBuffByBuffId(319001));
            conditions.RemoveBattleConditionActionData(container);
            Assert.False(hero.Behavior.BehaviorData.ForbidEscape);
        }

        /// <summary>A resist takes one buff of its type and then ends; an unknown buff id is skipped.</summary>
        [Fact]
        public void ResistTakesOneBuffOfItsTypeThenEnds()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            monster.BuffSystem.AddBuffSelf(319007);
            Battle.RunTo(framework, 3);
            monster.BuffSystem.AddBuffSelf(319004);
            monster.BuffSystem.AddBuffSelf(319099);
            Battle.RunTo(framework, 5);
            Assert.Empty(monster.BuffsCompData.m_listBuffData);
            Assert.False(monster.Behavior.Stun);

            monster.BuffSystem.AddBuffSelf(319004);
            Battle.RunTo(framework, 7);
            Assert.True(monster.Behavior.Stun);
        }
    }
}
