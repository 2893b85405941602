using System;
using System.Collections.Generic;
using BattleLogic;
using GameData;

namespace Host
{
    /// <summary>
    /// The game client's handlers of the game delegate's hooks (LSGameDelegate and its mode
    /// subclasses), as far as they act on the battle: the client sets them before the battle starts
    /// and the battle calls them. What a handler only shows (panels, clocks on screen) is left out;
    /// a panel that closes by itself closes after its time (Update, once a frame). It also stands
    /// for the client's buttons a command script presses (Press): auto fight, the practice panel's
    /// target AI, the unite skill, the team revive panel's revive and give-up.
    /// </summary>
    public class ClientDelegates
    {
        /// <summary>The script word that presses the practice panel's target AI button.</summary>
        public const string MONSTER_AI = "MonsterAI";
        /// <summary>The script word that presses the auto-fight button.</summary>
        public const string AUTO_FIGHT = "AutoFight";
        /// <summary>The script word that presses the unite skill button (of the seat after it, else the own hero's).</summary>
        public const string UNITE = "Unite";
        /// <summary>The script words that press the team revive panel's buttons: revive (paid) and give up.</summary>
        public const string TEAM_REVIVE = "Revive", TEAM_GIVE_UP = "GiveUp";

        /// <summary>Frames the newbie copy's name stays on screen.</summary>
        private const int COPY_NAME_FRAMES = 30;

        private readonly LSGame m_game;
        /// <summary>Things the client's panels do later: the frame and the action.</summary>
        private readonly List<KeyValuePair<int, Action>> m_later = new List<KeyValuePair<int, Action>>();

        private ClientDelegates(LSGame game)
        {
            m_game = game;
        }

        /// <summary>
        /// Sets the hooks the client sets for the game's mode (game.GameDelegate, made by
        /// InitGameDelegate): the fight clock and the settlement for every mode, and the mode's own.
        /// </summary>
        public static ClientDelegates Set(LSGame game)
        {
            ClientDelegates client = new ClientDelegates(game);
            LSGameDelegate gameDelegate = game.GameDelegate;
            // The fight clock on screen starts with the battle's own clock (LSDelegateStatic).
            gameDelegate.OnBeginFightClock += () => game.delegateStatic.BeginTimeClock();
            // At the end of a battle the client sends its settlement (C2GBattleInfoRequest) to the
            // battle server.
            gameDelegate.OnGameOver += result => game.delegateStatic.OnSendBattleInfo();

            LSDelegate_Practice practice = gameDelegate as LSDelegate_Practice;
            if (practice != null)
                practice.OnStopMonsterAi += client.StopMonsterAi;

            // The team copy's robots fight by their AI when the copy runs (the robot AI switch): a
            // logic command for the next frame sets the players' AI (LSCommandManager, Set_Player_AI).
            LSDelegate_Team team = gameDelegate as LSDelegate_Team;
            if (team != null)
                team.OnEnableRobotAI += enable => SetPlayerAI(game, enable);

            LSDelegate_NewBie newbie = gameDelegate as LSDelegate_NewBie;
            if (newbie != null)
                client.SetNewbie(newbie);
            return client;
        }

        /// <summary>Runs what the client's panels do on this frame.</summary>
        public void Update()
        {
            int frame = m_game.GameModel.CurFrameIndex;
            for (int i = 0; i < m_later.Count; i++)
            {
                if (m_later[i].Key > frame)
                    continue;
                Action action = m_later[i].Value;
                m_later.RemoveAt(i--);
                action();
            }
        }

        /// <summary>Whether a script word presses one of the client's buttons.</summary>
        public static bool IsButton(string word)
        {
            return word == AUTO_FIGHT || word == MONSTER_AI || word == UNITE || word == TEAM_REVIVE || word == TEAM_GIVE_UP;
        }

        /// <summary>
        /// Presses the button a script word names (seat: the seat whose unite button is pressed, -1
        /// for the own; frame: the client's next frame, the one its commands go into); the practice
        /// panel's button needs the mode's client (null in other modes).
        /// </summary>
        public static void Press(LSGame game, ClientDelegates client, string word, int seat, int frame)
        {
            if (word == UNITE)
                PressUnite(game, seat, frame);
            else if (word == MONSTER_AI)
            {
                if (client != null)
                    client.PressMonsterAi(frame);
            }
            else if (word == TEAM_REVIVE || word == TEAM_GIVE_UP)
                PressTeamRevive(game, word == TEAM_GIVE_UP);
            else
                PressAutoFight(game);
        }

        /// <summary>
        /// The client's auto-fight button: it asks for auto fight on when it is off and off when it is
        /// on, through LSPlayerAutoFightComp.OnSendCmd (a lockstep command for the next frame), as the
        /// hero the client shows has it (Visual_EntityWorld: the predict world's, ahead, as the relay client).
        /// </summary>
        public static void PressAutoFight(LSGame game)
        {
            LSEntity hero = game.Visual_EntityWorld.EntitySelf;
            if (hero == null || hero.PlayerAutoFightComp == null)
                return;
            hero.PlayerAutoFightComp.OnSendCmd((ushort)(hero.PlayerAutoFightComp.AutoFight ? 0 : 1));
        }

        /// <summary>
        /// The unite skill button of the player in a seat (-1: the own hero; another seat: a team mate's client, whose press
        /// comes in with the frame): a logic command for the client's next frame asks the camp's unite skill manager
        /// (LSUniteSkillManager.ReqUniteSkill) for the player's current hero, the first asker inviting and
        /// the next one joining.
        /// </summary>
        public static void PressUnite(LSGame game, int seatIndex, int frame)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.ExecuteFrameIndex = frame;
            cmd.onCallback = (world, args) =>
            {
                LSEntity hero = seatIndex < 0 ? world.EntitySelf : world.PlayerTeamManager.GetTeamBySeatIndex(seatIndex).CurEntity;
                if (hero != null)
                    world.CampUniteSkillManager[(eCampKind)hero.Camp].ReqUniteSkill(hero);
            };
            game.ProcessGameMsg<LogicCommand>(null, LSConstValue.MSG_LSENTITYWORLD_ADD_LOGIC_CMD, cmd);
        }

        /// <summary>
        /// The team copy's revive panel (UITeamReviveCtrl), shown to a fallen own hero while its paid revive
        /// counts down (eGoldReviveDoing; at other times there is no button to press): its revive button sends the
        /// gold revive (LSTeamReviveComp.OnSendReviveCmd), its give-up button the give-up (OnSendGiveUpCmd), each a
        /// lockstep command for the next frame.
        /// </summary>
        public static void PressTeamRevive(LSGame game, bool giveUp)
        {
            LSEntity hero = game.Main_EntityWorld.EntitySelf;
            if (hero == null || hero.TeamReviveComp == null || hero.TeamReviveComp.compState != LSTeamReviveComp.State.eGoldReviveDoing)
                return;
            if (giveUp)
                hero.TeamReviveComp.OnSendGiveUpCmd();
            else
                hero.TeamReviveComp.OnSendReviveCmd();
        }

        /// <summary>
        /// The practice panel's button: the targets' AI goes on when it is stopped and off when it
        /// runs, as the world has them on the frame the command runs, by a logic command for the
        /// client's next frame (in each world that runs that frame; as the relay client, the frame
        /// the relay closes next, which the main world runs later).
        /// </summary>
        public void PressMonsterAi(int frame)
        {
            if (!(m_game.GameDelegate is LSDelegate_Practice))
                return;
            LogicCommand cmd = new LogicCommand();
            cmd.ExecuteFrameIndex = frame;
            cmd.onCallback = (world, args) => StopMonsterAi(world, world.EntityCollection.Monsters.TrueForAll(monster => !monster.AISystem.Pause));
            m_game.ProcessGameMsg<LogicCommand>(null, LSConstValue.MSG_LSENTITYWORLD_ADD_LOGIC_CMD, cmd);
        }

        /// <summary>The client's OnStopMonsterAi handler, as the battle calls it (the hero enters the court): the main world's targets.</summary>
        private void StopMonsterAi(bool stop)
        {
            StopMonsterAi(m_game.Main_EntityWorld, stop);
        }

        /// <summary>
        /// The practice court's targets stand still while stopped: their AI is paused and their
        /// behaviour tree is off, as a practice target is made (LSPracticleChangeTarget); a stopped
        /// target is not paused again (its AI's pauses nest, and one press takes back one).
        /// </summary>
        private static void StopMonsterAi(LSEntityWorld world, bool stop)
        {
            List<LSEntity> monsters = world.EntityCollection.Monsters;
            for (int i = 0; i < monsters.Count; i++)
            {
                if (monsters[i].AISystem.Pause != stop)
                    monsters[i].AISystem.Pause = stop;
                LSBehaviorTree tree = monsters[i].GetComponent<LSBehaviorTree>();
                if (tree != null)
                    tree.SetEnable(!stop);
            }
        }

        /// <summary>
        /// The client's player AI switch (a robot's AI in a team copy, the players' in the PvP modes): a
        /// logic command for the next frame sets the players' AI (LSCommandManager, Set_Player_AI).
        /// </summary>
        public static void SetPlayerAI(LSGame game, bool enable)
        {
            libLockstep.LogicCommand cmd = new libLockstep.LogicCommand();
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.commandType = LogicCommandType.Set_Player_AI;
            cmd.args = new object[] { enable };
            game.ProcessGameMsg<libLockstep.LogicCommand>(null, LSConstValue.MSG_LSENTITYWORLD_ADD_LOGIC_CMD, cmd);
        }

        /// <summary>
        /// The newbie copy's panels lead it from one show to the next: the scene states and copy
        /// states it goes to come from the client (FrameMsgType.FT_GOTO_SCENE_STATE and
        /// FT_GOTO_COPY_STATE with the state id). Once its NPCs are in, the copy name shows; when
        /// the name is gone the story is told; when no story plays the boat hits; when the boat
        /// scene is over the room loads; the loaded room is the next scene, where the heroes get
        /// ready and the copy runs; when the stage is over (after its pause) the battle is passed.
        /// </summary>
        private void SetNewbie(LSDelegate_NewBie newbie)
        {
            newbie.OnAllNpcLoadFinish += () => GotoScene(LSSceneStateType.SST_NEWBIE_COPYNAME);
            newbie.OnNewbie_ShowCopyName += () => Later(COPY_NAME_FRAMES,
                () => m_game.GameMessenger.Broadcast(DgMsgID.DM_FIGHT_COPYNAME_END));
            newbie.OnNewbie_CopyNameEnd += () => GotoScene(LSSceneStateType.SST_NEWBIE_STORYTELL);
            newbie.OnNewbie_BeginBoatHitScenario += () => GotoScene(LSSceneStateType.SST_NEWBIE_BOATHIT);
            newbie.OnNewbie_OnEnterRoomLoadingState += () => GotoCopy(LSCopyStateType.CST_PVM_ROOMLOADING);
            newbie.OnNewbie_GoToNextScene += () =>
            {
                GotoScene(LSSceneStateType.SST_NEWBIE_READY);
                GotoCopy(LSCopyStateType.CST_NEWBIE_NORMAL);
            };
            newbie.OnNewbie_StageOk += () => m_game.GameOver(LSGame.GameOverResult.win);
        }

        private void GotoScene(LSSceneStateType state)
        {
            m_game.ProcessGameMsg<int, object[]>(null, FrameMsgType.FT_GOTO_SCENE_STATE, (int)state, null);
        }

        private void GotoCopy(LSCopyStateType state)
        {
            m_game.ProcessGameMsg<int, object[]>(null, FrameMsgType.FT_GOTO_COPY_STATE, (int)state, null);
        }

        private void Later(int frames, Action action)
        {
            m_later.Add(new KeyValuePair<int, Action>(m_game.GameModel.CurFrameIndex + frames, action));
        }
    }
}
