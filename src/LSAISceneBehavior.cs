/*
 * Runs one scene-level behaviac behavior tree alongside a battle. Init stores the parameter id,
 * then sets up the behaviac workspace and seeds its random generator from the battle seed. It then
 * builds a SceneAgent, parents it to the game and loads Scene/<treeName>. UpdateLockstep runs that
 * tree once per call, and Destroy unloads the tree and removes the agent from the behaviac
 * context.
 */
using UnityEngine;

namespace BattleLogic
{
    public class LSAISceneBehavior
    {
        public SceneAgent g_Agent;
        public LSGame game;
        private BTFileManager g_FileManager;
        /// <summary>
        /// Handed to the agent in BehaviorTreeeExecute, so it must already hold the wanted id when
        /// the agent is created; Init sets it before that call.
        /// </summary>
        public int nTBParamId;
        public LSAISceneBehavior(LSGame curGame) {
            game = curGame;
        }
        public void Init(string treeName,int paramId)
        {
            nTBParamId = paramId;
            // An empty or null tree name leaves behaviac unconfigured and g_Agent null, which
            // makes UpdateLockstep and Destroy do nothing.
            if (!string.IsNullOrEmpty(treeName))
            {
                InitBehaviac(game);
                BehaviorTreeeExecute(treeName);
            }
        }

        #region Behaviac AI

        public bool InitBehaviac(LSGame game)
        {
            g_FileManager = new BTFileManager();

            // These settings go to behaviac's static Config and the shared Workspace instance, so
            // each call to InitBehaviac overwrites them for the whole process.
            behaviac.Config.SocketPort = 60636;
            behaviac.Workspace.Instance.FilePath = "behaviac/exported";
            behaviac.Workspace.Instance.FileFormat = behaviac.Workspace.EFileFormat.EFF_xml;
            behaviac.Workspace.Instance.IsExecAgents = true;
            SetRandomSeed(game);
            return true;
        }

        private void SetRandomSeed(LSGame game)
        {
            // Seeding from the battle's random_seed makes behaviac's random draws follow the
            // battle seed rather than a fresh one.
            behaviac.RandomGenerator.GetInstance().SetSeed((uint)game.BattleSeedData.random_seed);
        }

        public BaseAgent CreateAgent(string treeName)
        {
            if (!string.IsNullOrEmpty(treeName))
            {
                // The class name is fixed, so any non-empty tree name yields a new SceneAgent and
                // only an empty or null name yields null.
                string className = "SceneAgent";

                BaseAgent baseAgent = null;
                switch (className)
                {
                    case "SceneAgent":
                        baseAgent = new SceneAgent();
                        break;
                    default:
                        break;
                }
                return baseAgent;
            }
            return null;
            
        }

        public void BehaviorTreeeExecute(string treeName)
        {
            // The null check makes the agent and its tree load only once per instance; a second
            // call with another tree name is ignored.
            if (g_Agent == null)
            {
                g_Agent = CreateAgent(treeName) as SceneAgent;
                if (g_Agent != null)
                {
                    object[] parents = { game};
                    g_Agent.SetParent(parents);
                    g_Agent.SetBTParamId(nTBParamId);
                    // The tree is looked up under the exported path set in InitBehaviac; for
                    // example, "Boss" becomes Scene/Boss.
                    string btNameSpace = string.Format("Scene/{0}", treeName);

                    // If loading fails, g_Agent stays set without a current tree, and
                    // UpdateLockstep still calls btexec on it.
                    if (g_Agent.btload(btNameSpace))
                    {
                        g_Agent.btsetcurrent(btNameSpace);
                        behaviac.Workspace.Instance.FrameSinceStartup = 0;
                    }
                }
            }
        }

        public void UpdateLockstep()
        {
            if (g_Agent != null)
            {
                // One tree tick per lockstep tick, as the entities' trees: a tree that stays
                // running (a wait, a wait on a game event) goes on in the next tick.
                g_Agent.btexec();
            }
        }

        public void Destroy()
        {
            if (g_Agent!=null)
            {
                // g_Agent is not set to null here, so a later BehaviorTreeeExecute on this
                // instance would not create a new agent.
                g_Agent.btunloadall();
                behaviac.Context.RemoveAgent(g_Agent);
            }
        }

        #endregion
    }
}
