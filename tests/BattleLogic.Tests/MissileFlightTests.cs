using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// Missiles and launchers of each flight kind on the missile range (data/seeds/missiles.xml and
    /// launchers.xml: the hero's skills 121001-121010 against target dummy 52101).
    /// </summary>
    public class MissileFlightTests
    {
        private const int Dummy = 52101;

        /// <summary>
        /// Starts the range from the seed, turns the hero to the dummy as the shipped scripts do, presses
        /// the key and runs until the skill's missile or launcher of the template is there.
        /// </summary>
        private static LSEntity Fire(string seed, InputKeyDefine key, int template, out LSLocalFramework framework)
        {
            framework = Battle.Start(seedName: seed);
            Battle.RunTo(framework, 1);
            framework.InputCommand(Battle.Joystick(180, 10));
            framework.InputCommand(Battle.Joystick(-1, 14));
            framework.InputCommand(Battle.Press(key, 21));
            LSEntity entity = RunUntil(framework, template, false, 40);
            Assert.NotNull(entity);
            return entity;
        }

        /// <summary>Runs until the entity of the template is there (or gone, when gone is set), at most frames more.</summary>
        private static LSEntity RunUntil(LSLocalFramework framework, int template, bool gone, int frames)
        {
            int end = framework.game.GameModel.CurFrameIndex + frames;
            while ((Battle.Entity(framework.game, template) == null) != gone && framework.game.GameModel.CurFrameIndex < end)
                Battle.RunTo(framework, framework.game.GameModel.CurFrameIndex + 1);
            return Battle.Entity(framework.game, template);
        }

        /// <summary>
        /// Q's auto-aim missile 62101 starts behind and above the hero, flies its aim state toward the
        /// dummy's chest, hurts it on the hit and is gone.
        /// </summary>
        [Fact]
        public void AutoAimMissileHomesOnTheDummyAndHurtsIt()
        {
            LSLocalFramework framework;
            LSEntity missile = Fire("missiles", InputKeyDefine.Q, 62101, out framework);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            LSEntity dummy = Battle.Entity(framework.game, Dummy);
            Assert.IsType<LSMissileState_AutoAim>(missile.Behavior.StateMain.CurSubState);
            LSVector start = missile.Transform.Pos;
            Assert.True(start.x < hero.Transform.Pos.x && start.y > 20000, "the missile did not start behind and above the hero");

            Battle.RunTo(framework, framework.game.GameModel.CurFrameIndex + 3);
            Assert.True(missile.Transform.Pos.x > start.x && missile.Transform.Pos.y < start.y, "the missile did not fly toward the dummy");
            Assert.Equal(dummy.Attribute.GetMaxHP(), dummy.Attribute.GetHp());

            Assert.Null(RunUntil(framework, 62101, true, 30));
            Assert.True(dummy.Attribute.GetHp() < dummy.Attribute.GetMaxHP(), "the missile did not hurt the dummy");
        }

        /// <summary>
        /// F's delayed missile 62104 waits its launch time, then sits on the dummy's chest through its
        /// 20-frame warning without collision, and hits only when the warning ends.
        /// </summary>
        [Fact]
        public void DelayedMissileHitsOnlyAfterItsWarning()
        {
            LSLocalFramework framework;
            LSEntity missile = Fire("missiles", InputKeyDefine.F, 62104, out framework);
            LSEntity dummy = Battle.Entity(framework.game, Dummy);
            while (missile.Behavior.StateMain.CurSubState is LSMissileState_Idle)
                Battle.RunTo(framework, framework.game.GameModel.CurFrameIndex + 1);
            int warned = framework.game.GameModel.CurFrameIndex;
            Assert.IsType<LSMissileState_Flying>(missile.Behavior.StateMain.CurSubState);

            Battle.RunTo(framework, warned + 18);
            Assert.Same(missile, Battle.Entity(framework.game, 62104));
            Assert.Equal(dummy.Attribute.GetMaxHP(), dummy.Attribute.GetHp());
            Assert.Null(RunUntil(framework, 62104, true, 5));
            Assert.True(dummy.Attribute.GetHp() < dummy.Attribute.GetMaxHP(), "the missile did not hit after its warning");
        }

        /// <summary>
        /// A launcher that reaches the dummy ends long before its flight time, and the hurt is its owner's
        /// (the skill's damage, like the hero's own missiles): Q's flying launcher 62105 hurts by its hit
        /// (the hit message the damage justicer sends a missile reaches its flight state), whose result
        /// destroys it (skill 121005: weight 14000 of the hero's attack 300 against defence 50); E's aiming
        /// launcher 62116 stops its aim (the collision's auto-aim stop to a launcher in its aim state) and
        /// only the child it launches there hurts (skill 121014: weight 25000).
        /// </summary>
        [Theory]
        [InlineData("launchers", InputKeyDefine.Q, 62105, typeof(LSMissileLauncherState_Flying), 359)]
        [InlineData("launchers_keyed", InputKeyDefine.E, 62116, typeof(LSMissileLauncherState_AutoAim), 642)]
        public void LauncherEndsOnReachingTheDummyAndHurtsForTheHero(string seed, InputKeyDefine key, int template, System.Type flight, int damage)
        {
            LSLocalFramework framework;
            LSEntity launcher = Fire(seed, key, template, out framework);
            LSEntity dummy = Battle.Entity(framework.game, Dummy);
            Assert.IsType(flight, launcher.Behavior.StateMain.CurSubState);
            int launched = framework.game.GameModel.CurFrameIndex;

            Assert.Null(RunUntil(framework, template, true, 70));
            Assert.True(framework.game.GameModel.CurFrameIndex - launched < 30, "the launcher did not end on reaching the dummy");
            Battle.RunTo(framework, framework.game.GameModel.CurFrameIndex + 3);
            Assert.Equal(damage, dummy.Attribute.GetMaxHP() - dummy.Attribute.GetHp());
        }

        /// <summary>
        /// A thrown launcher's landing (the transform's ground collision) takes it where its drop
        /// result says: R's launcher 62108 lies down and launches its child, F's 62109 explodes.
        /// </summary>
        [Theory]
        [InlineData(InputKeyDefine.R, 62108, typeof(LSMissileLauncherState_Laying))]
        [InlineData(InputKeyDefine.F, 62109, typeof(LSMissileLauncherState_Exploding))]
        public void ThrownLauncherLandsIntoItsDropResult(InputKeyDefine key, int template, System.Type landed)
        {
            LSLocalFramework framework;
            LSEntity launcher = Fire("launchers", key, template, out framework);
            Assert.IsType<LSMissileLauncherState_Flying>(launcher.Behavior.StateMain.CurSubState);
            int end = framework.game.GameModel.CurFrameIndex + 60;
            while (launcher.Behavior.StateMain.CurSubState is LSMissileLauncherState_Flying && framework.game.GameModel.CurFrameIndex < end)
                Battle.RunTo(framework, framework.game.GameModel.CurFrameIndex + 1);

            Assert.IsType(landed, launcher.Behavior.StateMain.CurSubState);
            Assert.Equal(0, launcher.Transform.Pos.y);
            if (landed == typeof(LSMissileLauncherState_Laying))
                Assert.NotNull(RunUntil(framework, 62111, false, 20));
        }

        /// <summary>
        /// G's parasitic launcher 62110 rides the dummy it is launched onto (its lock target): moved, the
        /// dummy takes the launcher along.
        /// </summary>
        [Fact]
        public void ParasiticLauncherFollowsItsHost()
        {
            LSLocalFramework framework;
            LSEntity launcher = Fire("launchers", InputKeyDefine.G, 62110, out framework);
            LSEntity dummy = Battle.Entity(framework.game, Dummy);
            Assert.IsType<LSMissileLauncherState_Parasitic>(launcher.Behavior.StateMain.CurSubState);
            dummy.Transform.SetPos(new LSVector(5000, 0, 0), true);
            Battle.RunTo(framework, framework.game.GameModel.CurFrameIndex + 1);

            Assert.Equal(5000, launcher.Transform.Pos.x);
            Assert.Equal(0, launcher.Transform.Pos.y);
        }

        /// <summary>
        /// A second G's parasitic launcher 62110, taken again from the pool, rides the dummy and launches its
        /// child there as the first did, and is gone.
        /// </summary>
        [Fact]
        public void SecondParasiticLauncherLaunchesItsChild()
        {
            LSLocalFramework framework;
            Fire("launchers", InputKeyDefine.G, 62110, out framework);
            LSEntity dummy = Battle.Entity(framework.game, Dummy);
            Assert.Null(RunUntil(framework, 62110, true, 40));
            long hurt = dummy.Attribute.GetMaxHP() - dummy.Attribute.GetHp();
            Assert.True(hurt > 0, "the first launcher's child did not hurt the dummy");

            framework.InputCommand(Battle.Press(InputKeyDefine.G, framework.game.GameModel.CurFrameIndex + 40));
            Assert.NotNull(RunUntil(framework, 62110, false, 60));
            Assert.Null(RunUntil(framework, 62110, true, 40));
            Assert.Equal(2 * hurt, dummy.Attribute.GetMaxHP() - dummy.Attribute.GetHp());
        }

        /// <summary>
        /// A missile whose drop result is a follow-up missile (G's bomb 62112) explodes where it lands, in
        /// state 1110 (the flight's DroppingBomb), and no longer flies or hits; its GROUND entry's follow-up
        /// 62113 starts at the landing point and hurts the dummy.
        /// </summary>
        [Fact]
        public void BombLandsIntoDroppingBombAndItsFollowUpHits()
        {
            LSLocalFramework framework;
            LSEntity bomb = Fire("missiles", InputKeyDefine.G, 62112, out framework);
            LSEntity dummy = Battle.Entity(framework.game, Dummy);
            int end = framework.game.GameModel.CurFrameIndex + 40;
            while (bomb.Behavior.StateMain.CurSubState is LSMissileState_Flying && framework.game.GameModel.CurFrameIndex < end)
                Battle.RunTo(framework, framework.game.GameModel.CurFrameIndex + 1);

            Assert.IsType<LSMissileState_DroppingBomb>(bomb.Behavior.StateMain.CurSubState);
            LSEntity followUp = Battle.Entity(framework.game, 62113);
            Assert.NotNull(followUp);
            Assert.Equal(bomb.Transform.Pos.x, followUp.Transform.Pos.x);
            LSVector landed = bomb.Transform.Pos;
            Assert.Null(RunUntil(framework, 62113, true, 10));
            Assert.Equal(landed, bomb.Transform.Pos);
            Assert.Same(bomb, Battle.Entity(framework.game, 62112));
            // skill 121011: damage weight 22000 of the hero's attack 300 against defence 50
            Assert.Equal(565, dummy.Attribute.GetMaxHP() - dummy.Attribute.GetHp());
        }

        /// <summary>
        /// A player's KeyB press reaches a key-controlled launcher (its command's key, handed on by the command
        /// handler): W's Zhanglingjian launcher 62115 does nothing until pressed; each press puts it over the
        /// dummy and launches its child there, and the second press ends it.
        /// </summary>
        [Fact]
        public void KeyBStepsTheZhanglingjianLauncher()
        {
            LSLocalFramework framework;
            LSEntity launcher = Fire("launchers_keyed", InputKeyDefine.W, 62115, out framework);
            LSEntity dummy = Battle.Entity(framework.game, Dummy);
            int frame = framework.game.GameModel.CurFrameIndex;
            Battle.RunTo(framework, frame + 5);
            Assert.IsType<LSMissileLauncherState_Zhanglingjian>(launcher.Behavior.StateMain.CurSubState);
            Assert.Equal(dummy.Attribute.GetMaxHP(), dummy.Attribute.GetHp());

            framework.InputCommand(Battle.Press(InputKeyDefine.KeyB, frame + 6));
            Battle.RunTo(framework, frame + 8);
            Assert.Equal(dummy.Transform.Pos.x, launcher.Transform.Pos.x);
            long hurt = dummy.Attribute.GetMaxHP() - dummy.Attribute.GetHp();
            Assert.True(hurt > 0, "the press launched no child onto the dummy");
            Assert.Same(launcher, Battle.Entity(framework.game, 62115));

            framework.InputCommand(Battle.Press(InputKeyDefine.KeyB, frame + 12));
            Assert.Null(RunUntil(framework, 62115, true, 10));
            Assert.Equal(2 * hurt, dummy.Attribute.GetMaxHP() - dummy.Attribute.GetHp());
        }

        /// <summary>
        /// Each state a missile's or launcher's states go to is registered in its main state with its
        /// class: the aim, bound and stretch flights, the explosion the auto-aim flight names as 91,
        /// and the launcher states 1100-1102.
        /// </summary>
        [Fact]
        public void MainStatesHoldEveryStateTheirChildrenGoTo()
        {
            LSLocalFramework framework;
            LSEntity launcher = Fire("launchers", InputKeyDefine.Q, 62105, out framework);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            hero.MissileLauncher.LaunchMissile(62101);
            LSEntity missile = Battle.Entity(framework.game, 62101);

            LSState missileMain = missile.Behavior.StateMain;
            Assert.IsType<LSMissileState_AutoAim>(missileMain.FindSubState((int)LSEntityStateType.MissileAimFly));
            Assert.IsType<LSMissileState_Bounding>(missileMain.FindSubState((int)LSEntityStateType.MissileBouncingFly));
            Assert.IsType<LSMissileState_Stretch>(missileMain.FindSubState((int)LSEntityStateType.MissileDelayEffect));
            Assert.IsType<LSMissileState_Exploding>(missileMain.FindSubState(91));

            LSState launcherMain = launcher.Behavior.StateMain;
            Assert.IsType<LSMissileLauncherState_Parasitic>(launcherMain.FindSubState(1100));
            Assert.IsType<LSMissileLauncherState_Tianshu>(launcherMain.FindSubState(1101));
            Assert.IsType<LSMissileLauncherState_Zhanglingjian>(launcherMain.FindSubState(1102));
        }
    }
}
