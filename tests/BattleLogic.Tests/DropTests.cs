using System.Collections.Generic;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>The monster's drop: its death drops copy item 40001, which flies to the hero and is counted as picked up.</summary>
    public class DropTests
    {
        /// <summary>
        /// The shipped fight (data/commands/forest.txt) until the monster falls: the kill creates the
        /// dropped item entity; the game goes on, and the hero picks the item up into its copy items.
        /// </summary>
        [Fact]
        public void MonsterDeathDropsItemThatHeroPicksUp()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSGame game = framework.game;
            LSEntity hero = Battle.Entity(game, 10001);
            LSEntity monster = Battle.Entity(game, 20001);
            framework.InputCommand(Battle.Joystick(180, 30));
            framework.InputCommand(Battle.Joystick(-1, 40));
            foreach (int frame in new[] { 60, 90, 160, 190, 220, 250 })
                framework.InputCommand(Battle.Press(InputKeyDefine.Attack, frame));
            framework.InputCommand(Battle.Press(InputKeyDefine.Q, 120));
            List<LSEntity> drops = game.Main_EntityWorld.EntityCollection.DropedItems;
            int frameNow = 1;
            while (monster.Attribute.GetHp() > 0 && frameNow < 330)
                Battle.RunTo(framework, ++frameNow);

            Assert.Equal(0, monster.Attribute.GetHp());
            LSEntity drop = Assert.Single(drops);
            Assert.Equal(40001, drop.TemplateID);
            Assert.True(drop.IsDropItem);
            Assert.Null(game.battleDataLayer.mCopyItemDynaData.GetCopyMagicEquipItemData(hero.PlayerGUID));

            Battle.RunTo(framework, frameNow + 30);
            Assert.Empty(drops);
            BattleCopyItem item = game.battleDataLayer.mCopyItemDynaData.GetCopyMagicEquipItemData(hero.PlayerGUID);
            Assert.NotNull(item);
            Assert.Equal(40001, item.m_nItemID);
            Assert.Equal(1, item.pCount);
        }

        /// <summary>
        /// A pickup of an item that is not on the ground (picked up already, or never dropped)
        /// finds no dropped item and gives the hero nothing.
        /// </summary>
        [Fact]
        public void PickupOfAnItemNotOnTheGroundGivesNothing()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);

            hero.UseItemComp.OnPickupItem(new BattleCopyItem { pid = 40001 });

            Assert.Null(framework.game.battleDataLayer.mCopyItemDynaData.GetCopyMagicEquipItemData(hero.PlayerGUID));
        }

        /// <summary>
        /// A relic (data/Tableload/ArtifactBuddy.xml: relic 5001 of hero 10001) used once switches on and gives the hero
        /// its skill on E; used again it switches off, and its skills are no longer usable until a third use switches it on.
        /// </summary>
        [Fact]
        public void RelicUsedAgainIsSwitchedOff()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            BattleCopyItem relic = new BattleCopyItem { m_nUseType = (int)CopyItemUseType.CALL_COMMON_BUDDY, m_nUseValue = 5001, pCount = 3 };

            Assert.True(hero.UseItemComp.AutoUseItemByPickUp(relic));
            Assert.True(relic.bIsRelicUsing);
            Assert.Equal(117002, hero.LsSkill.GetSkillIDByHotKey((int)InputKeyDefine.E));
            Assert.True(hero.LsSkill.CheckUsable(117002));

            Assert.True(hero.UseItemComp.AutoUseItemByPickUp(relic));
            Assert.False(relic.bIsRelicUsing);
            Assert.False(hero.LsSkill.CheckUsable(117002));
            Assert.False(hero.LsSkill.CheckUsable(121001));

            Assert.True(hero.UseItemComp.AutoUseItemByPickUp(relic));
            Assert.True(hero.LsSkill.CheckUsable(117002));
        }
    }
}
