using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using AbstractVisual;
using BattleLogic;
using GameData;
using Xunit;

// The library keeps its state in statics (data layer, tables, overwrite caches), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BattleLogic.Tests
{
    /// <summary>
    /// Points the data layer at the checkout's data/ and starts a battle from the shipped seed the
    /// way host/Program.cs does.
    /// </summary>
    public static class Battle
    {
        public static readonly string DataDir = FindDataDir();

        private static string FindDataDir()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "BattleLogic.sln")))
                    return Path.Combine(dir.FullName, "data");
            }
            throw new DirectoryNotFoundException("no BattleLogic.sln above " + AppContext.BaseDirectory);
        }

        public static void UseShippedData()
        {
            DataLayer.DataPath = DataDir;
        }

        /// <summary>A shipped seed, data/seeds/&lt;name&gt;.xml (forest.xml by default), as the host reads it.</summary>
        public static protocol.BattleSeedData ServerSeed(string name = "forest")
        {
            using (FileStream stream = File.OpenRead(Path.Combine(DataDir, "seeds", name + ".xml")))
                return (protocol.BattleSeedData)new XmlSerializer(typeof(protocol.BattleSeedData)).Deserialize(stream);
        }

        /// <summary>
        /// Starts a shipped battle (data/seeds/&lt;seedName&gt;.xml, or the given server seed) with the host's
        /// class factory; frameworkFor makes another framework than the local one (the relay client's),
        /// client sets the client's hooks on the game delegate.
        /// </summary>
        public static LSLocalFramework Start(bool predict = false, string dataDir = null, string seedName = "forest",
            Func<LSGame, LSLocalFramework> frameworkFor = null, protocol.BattleSeedData serverSeed = null,
            Action<LSGame> client = null)
        {
            DataLayer.DataPath = dataDir ?? DataDir;
            LSBattleSeedData seed = LSBattleHelper.ConstructBattleSeed(serverSeed ?? ServerSeed(seedName));
            UnityEngine.Time.deltaTime = (float)libLockstep.Config.FRAME_TIME;
            LSClassFactory.Instance = new Host.HostClassFactory();
            LSGame game = new LSGame();
            game.BattleSeedData = seed;
            game.gameLogManager = new GameLogManager(game);
            game.GuideManager = new LSGuideManager(game);
            game.InitGameDelegate((CopyAndSceneType)seed.type);
            // The client's hooks on the game delegate, set before the battle starts (host ClientDelegates).
            if (client != null)
                client(game);
            game.Init();
            if (predict)
                game.StartPredict();
            LSLocalFramework framework = frameworkFor != null ? frameworkFor(game) : new LSLocalFramework(game);
            game.lsFramework = framework;
            framework.Init(seed);
            return framework;
        }

        /// <summary>
        /// Runs a shipped seed with its script of the same name (or, as a README row names a run, "seed script")
        /// through the host, with the host's options; what it printed.
        /// </summary>
        public static string RunHost(string name, params string[] options)
        {
            string[] names = name.Split(' ');
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Host.Program.Main(new[] { Path.Combine(DataDir, "seeds", names[0] + ".xml"), Path.Combine(DataDir, "commands", names[names.Length - 1] + ".txt") }.Concat(options).ToArray());
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>Updates the framework until the main world reaches frame (bounded, as the host is).</summary>
        public static void RunTo(LSLocalFramework framework, int frame)
        {
            for (int i = 0; framework.game.GameModel.CurFrameIndex < frame && i < frame + 1000; i++)
            {
                framework.Update();
                framework.LateUpdate();
            }
            Assert.Equal(frame, framework.game.GameModel.CurFrameIndex);
        }

        /// <summary>A joystick command as the host sends it (angle 180 is right).</summary>
        public static Command Joystick(short angle, int frame)
        {
            Command cmd = new Command();
            cmd.type = (uint)CommandType.Joystick;
            cmd.moveAngle = angle;
            cmd.ExecuteFrameIndex = frame;
            return cmd;
        }

        /// <summary>A key press as the host sends it: the input event that the command handler reads as that key.</summary>
        public static Command Press(InputKeyDefine key, int frame)
        {
            Command cmd = Joystick(-1, frame);
            cmd.isKeyPress = true;
            foreach (EntityActorPlayerEvent ev in Enum.GetValues(typeof(EntityActorPlayerEvent)))
            {
                if (LSCommandHandler.GetInputKeyDefine((ushort)ev) == key)
                {
                    cmd.input = (ushort)ev;
                    return cmd;
                }
            }
            throw new ArgumentException("no input event sends " + key);
        }

        /// <summary>Hands a joystick command over as the host does, keeping the client's stick in step.</summary>
        public static void Stick(LSLocalFramework framework, short angle, int frame)
        {
            framework.InputCommand(Joystick(angle, frame));
            framework.GameInput.OnjoyStickChange(Math.Max(0, (int)angle));
        }

        public static LSEntity Entity(LSGame game, int templateID)
        {
            return game.Main_EntityWorld.EntityManager.GetEntity(templateID);
        }
    }
}
