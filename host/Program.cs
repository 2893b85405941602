using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using AbstractVisual;
using BattleLogic;
using GameData;

namespace Host
{
    /// <summary>
    /// Runs one battle the way the game client does: reads a battle seed and a command script, points
    /// the data layer at the data folder (the parent of the seed's folder, e.g. data/ for
    /// data/seeds/forest.xml), creates LSGame and the local framework, and calls Update and
    /// LateUpdate once per frame time until the game is over or the frame limit is reached.
    /// Usage: Host &lt;seed file&gt; &lt;command script&gt; [frame limit] [--relay &lt;frames late&gt;] [--logs &lt;folder&gt;]
    /// --relay runs the battle as the relay client does (framework type 1, prediction on): the
    /// commands go to a local stand-in for the relay (net.LocalRelay) and come back that many
    /// frames late; a script line is sent as the relay is about to close its frame.
    /// --logs points LoggerConfig.FileBasePath at a folder on this machine and lets the game log
    /// there, as the server allows it; the relay client writes its log files into it.
    /// A script line is "&lt;frame&gt; &lt;key&gt;", the key an InputKeyDefine name: IV_JOYSTICK_UP, _DOWN,
    /// _LEFT and _RIGHT hold the joystick that way, None lets it go, AutoFight presses the client's
    /// auto-fight button, MonsterAI the practice panel's target AI button,
    /// "Unite [seat]" the unite skill button of the seat's player (the own seat when none is given),
    /// Revive and GiveUp the team revive panel's buttons (all ClientDelegates.Press),
    /// any other key is pressed;
    /// "&lt;frame&gt; &lt;key&gt; up" lets the key go (a charge skill's key is held until then).
    /// Blank lines and lines starting with # are skipped.
    /// </summary>
    public static class Program
    {
        /// <summary>A scripted command and the frame it runs on.</summary>
        private struct ScriptLine
        {
            public int frame;
            public string key;
            public Command cmd;
            /// <summary>Whether the line moves or lets go of the joystick.</summary>
            public bool isJoystick;
            /// <summary>Whether the line presses a client button (ClientDelegates.IsButton).</summary>
            public bool isButton;
            /// <summary>The seat whose unite skill button a Unite line presses.</summary>
            public int seat;
        }

        /// <summary>Frames the battle runs past the last scripted command when no limit is given.</summary>
        private const int TAIL_FRAMES = 10 * libLockstep.Config.FRAME_RATE;

        public static int Main(string[] args)
        {
            List<string> positional = new List<string>();
            int relayLatency = -1;
            string logFolder = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--relay" && i + 1 < args.Length)
                    relayLatency = int.Parse(args[++i]);
                else if (args[i] == "--logs" && i + 1 < args.Length)
                    logFolder = Path.GetFullPath(args[++i]);
                else
                    positional.Add(args[i]);
            }
            args = positional.ToArray();
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Host <seed file> <command script> [frame limit] [--relay <frames late>] [--logs <folder>]");
                return 2;
            }
            string seedPath = Path.GetFullPath(args[0]);
            List<ScriptLine> script = ReadScript(args[1]);
            int lastFrame = script.Count > 0 ? script[script.Count - 1].frame : 0;
            int frameLimit = args.Length > 2 ? int.Parse(args[2]) : lastFrame + TAIL_FRAMES;

            DataLayer.DataPath = Path.GetDirectoryName(Path.GetDirectoryName(seedPath));
            protocol.BattleSeedData serverSeed;
            LSBattleSeedData seed = LoadSeed(seedPath, out serverSeed);
            Console.WriteLine("seed {0}: copy {1}, first scene {2}, {3} player(s); data {4}",
                Path.GetFileName(seedPath), seed.copyID, seed.firstSceneID, seed.listPlayerSeeds.Count, DataLayer.DataPath);

            // What the client sets up before a battle; the engine runs one frame per lockstep frame.
            UnityEngine.Time.deltaTime = (float)libLockstep.Config.FRAME_TIME;
            LSClassFactory.Instance = new HostClassFactory();
            if (logFolder != null)
            {
                // Where the client keeps its logs, and the server's leave to write them.
                LoggerConfig.FileBasePath = logFolder;
                GameLogManager.canLogBySever = true;
            }
            LSGame game = new LSGame();
            game.BattleSeedData = seed;
            game.gameLogManager = new GameLogManager(game);
            game.GuideManager = new LSGuideManager(game);
            game.InitGameDelegate((CopyAndSceneType)seed.type);
            // The client's hooks: a PvP-family mode's container, or the PvE modes' handlers.
            ClientDelegates client = LSDelegateContainer_Pvp.Attach(game, serverSeed) == null ? ClientDelegates.Set(game) : null;
            game.Init();

            bool over = false;
            LSGame.GameOverResult result = LSGame.GameOverResult.none;
            game.GameDelegate.OnGameOver += r => { over = true; result = r; };

            net.LocalRelay<Command> relay = null;
            LSLocalFramework framework;
            if (relayLatency >= 0)
            {
                relay = new net.LocalRelay<Command>(relayLatency);
                framework = new LSRelayFramework(game, relay);
                Console.WriteLine("relay client: commands come back {0} frames late, prediction on", relayLatency);
            }
            else
            {
                framework = new LSLocalFramework(game);
            }
            game.lsFramework = framework;
            framework.Init(seed);

            // Each rollback overwrites the predict world with the main world.
            int rollbacks = 0;
            game.GameMessenger.AddListener<LSEntityWorld>(DgMsgID.PredictCreateEnd, world =>
            {
                rollbacks++;
                Console.WriteLine("[frame {0}] rollback: predict world back from frame {1} to the main world",
                    game.GameModel.CurFrameIndex, framework.RePredictIndex);
            });

            // Frames that stall (paused, loading) get a bounded number of extra updates.
            int maxUpdates = frameLimit + TAIL_FRAMES;
            int next = 0;
            BattleWatch watch = new BattleWatch();
            SceneWatch sceneWatch = new SceneWatch();
            HostScenarioUI scenarioUI = new HostScenarioUI();
            for (int updates = 0; !over && game.GameModel.CurFrameIndex < frameLimit && updates < maxUpdates; updates++)
            {
                // Hands over the commands due on the frame the next update runs (the relay closes).
                int sendFrame = relay != null ? relay.ClosedFrame : game.GameModel.CurFrameIndex;
                while (next < script.Count && script[next].frame <= sendFrame + 1)
                {
                    string input = script[next].key + (script[next].isButton && script[next].seat >= 0 ? " " + script[next].seat : "");
                    if (relay != null)
                        Console.WriteLine("[frame {0}] input {1} (sent to the relay; main world at frame {2}, predict world at {3})",
                            script[next].frame, input, game.GameModel.CurFrameIndex, game.GameModel.PredictFrameIndex);
                    else
                        Console.WriteLine("[frame {0}] input {1}", script[next].frame, input);
                    if (script[next].isButton)
                    {
                        ClientDelegates.Press(game, client, script[next].key, script[next].seat, sendFrame + 1);
                        next++;
                        continue;
                    }
                    framework.InputCommand(script[next].cmd);
                    // Keeps the client's joystick state in step, as the on-screen stick would.
                    if (script[next].isJoystick)
                        framework.GameInput.OnjoyStickChange(Math.Max(0, (int)script[next].cmd.moveAngle));
                    next++;
                }
                framework.Update();
                framework.LateUpdate();
                if (client != null)
                    client.Update();
                watch.Frame(game);
                sceneWatch.Update(game);
                scenarioUI.Update(game);
            }

            if (game.IsOpenPredict())
                Console.WriteLine("rollbacks: {0}, predict world at frame {1}", rollbacks, game.GameModel.PredictFrameIndex);
            if (logFolder != null)
                Console.WriteLine("logs in {0}", logFolder);
            PrintResult(game, over, result);
            return 0;
        }

        /// <summary>
        /// The seed file holds the server's battle seed (protocol.BattleSeedData) as XML; the client
        /// turns it into the battle's seed.
        /// </summary>
        private static LSBattleSeedData LoadSeed(string path, out protocol.BattleSeedData serverSeed)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(protocol.BattleSeedData));
            using (FileStream stream = File.OpenRead(path))
            {
                serverSeed = (protocol.BattleSeedData)serializer.Deserialize(stream);
                return LSBattleHelper.ConstructBattleSeed(serverSeed);
            }
        }

        private static void PrintResult(LSGame game, bool over, LSGame.GameOverResult result)
        {
            Console.WriteLine("---- result at frame {0} ----", game.GameModel.CurFrameIndex);
            foreach (LSEntity entity in game.Main_EntityWorld.EntityManager.GetEntityList())
            {
                if (entity.Attribute == null)
                    continue;
                Console.WriteLine("entity {0} template {1} kind {2}: HP {3}/{4} at {5}", entity.BuddyID, entity.TemplateID,
                    (LSEntityKind)entity.Kind, entity.Attribute.GetHp(), entity.Attribute.GetMaxHP(),
                    entity.Transform != null ? entity.Transform.Pos.ToString() : "-");
            }
            Console.WriteLine("game over: {0}, result: {1}", over, result);
            BattleWatch.PrintServerRecord();
        }

        /// <summary>
        /// Reads the script into commands; the lines must be in frame order.
        /// </summary>
        private static List<ScriptLine> ReadScript(string path)
        {
            List<ScriptLine> lines = new List<ScriptLine>();
            short moveAngle = -1;
            foreach (string raw in File.ReadAllLines(path))
            {
                string text = raw.Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                    continue;
                string[] parts = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if ((parts.Length == 2 || (parts.Length == 3 && parts[1] == ClientDelegates.UNITE)) && ClientDelegates.IsButton(parts[1]))
                {
                    int seat = parts.Length == 3 ? int.Parse(parts[2]) : -1;
                    lines.Add(new ScriptLine { frame = int.Parse(parts[0]), key = parts[1], isButton = true, seat = seat });
                    continue;
                }
                InputKeyDefine key;
                bool release = parts.Length == 3 && parts[2] == "up";
                if ((parts.Length != 2 && !release) || !Enum.TryParse(parts[1], out key))
                    throw new FormatException("bad script line: " + raw);

                ScriptLine line = new ScriptLine();
                line.frame = int.Parse(parts[0]);
                line.key = parts[1];
                line.cmd = MakeCommand(key, parts[1], ref moveAngle);
                if (release)
                {
                    line.key += " up";
                    line.cmd.isKeyPress = false;
                }
                line.cmd.ExecuteFrameIndex = line.frame;
                line.isJoystick = line.cmd.type == (uint)CommandType.Joystick && line.cmd.input == 0 && !line.cmd.isKeyPress;
                if (lines.Count > 0 && line.frame < lines[lines.Count - 1].frame)
                    throw new FormatException("script lines must be in frame order: " + raw);
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// The command the client's joystick or key would send. A joystick angle a turns into the
        /// direction (-cos a, -sin a) (LSCommandHandler), so right is 180 and up (+z) is 270; 0 means
        /// released, so left is 359. A key press carries the held angle, as LSGameInput.OnUIKeySkill does.
        /// </summary>
        private static Command MakeCommand(InputKeyDefine key, string name, ref short moveAngle)
        {
            Command cmd = new Command();
            cmd.type = (uint)CommandType.Joystick;
            switch (key)
            {
                case InputKeyDefine.IV_JOYSTICK_RIGHT: moveAngle = 180; cmd.moveAngle = moveAngle; return cmd;
                case InputKeyDefine.IV_JOYSTICK_UP: moveAngle = 270; cmd.moveAngle = moveAngle; return cmd;
                case InputKeyDefine.IV_JOYSTICK_DOWN: moveAngle = 90; cmd.moveAngle = moveAngle; return cmd;
                case InputKeyDefine.IV_JOYSTICK_LEFT: moveAngle = 359; cmd.moveAngle = moveAngle; return cmd;
                case InputKeyDefine.None: moveAngle = -1; cmd.moveAngle = moveAngle; return cmd;
            }

            cmd.isKeyPress = true;
            cmd.moveAngle = moveAngle;
            foreach (EntityActorPlayerEvent ev in Enum.GetValues(typeof(EntityActorPlayerEvent)))
            {
                if (LSCommandHandler.GetInputKeyDefine((ushort)ev) == key)
                {
                    cmd.input = (ushort)ev;
                    return cmd;
                }
            }
            // Keys no input event sends go as keyboard keys (LSCommandHandler reads L, F2, F6 so).
            Console.Error.WriteLine("[Warning] no input event sends key {0}; sent as a keyboard key", name);
            cmd.type = (uint)EntityActorCommandType.KEYBOARD_EVENT;
            cmd.input = (ushort)key;
            return cmd;
        }
    }
}
