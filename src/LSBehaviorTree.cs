/*
 * Runs an entity's behaviac behavior tree for the lockstep battle. Init sets up the shared
 * behaviac workspace and seeds its random generator from the battle seed. It also plugs an
 * LSBehaviorTreeAction into the message pipe, listens for IGM_Borning and, for players and
 * monsters, reads the tree name and parameter id from the hero template. The birth message calls
 * execute, which builds the agent from the tree name, plugs it into the pipe and loads the tree;
 * Update then ticks it once per frame behind a chain of guards. Pool recycling and Destroy detach
 * the agent, and Overwrite copies snapshot state and rebuilds the agent when the source has one.
 */
using System;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    public class LSBehaviorTree : LSLogicComponent, ICloneable
    {
        /// <summary>
        /// Mirrors the parent's AI system pause; while true Update skips the tree tick, though
        /// behaviorTreeAction.UpdateLockstep has already run by then.
        /// </summary>
        public bool Pause
        {
            get { return Parent.AISystem.Pause; }
        }

        /// <summary>
        /// Set to true by every execute call, set by SetEnable, and copied from the source in
        /// Overwrite; Update ticks the agent only while it is true. Enable below is a read-only
        /// view of it.
        /// </summary>
        public bool enable
        {
            get;
            set;
        }

        public bool Enable
        {
            get { return enable; }
        }

        public string AgentName;

        /// <summary>
        /// Used twice: its last '_' segment chooses the agent class in CreateAgent, and the whole
        /// string is the tree passed to btload and btsetcurrent.
        /// </summary>
        public string treeName;

        /// <summary>
        /// Handed to the agent only when execute creates it, so ResetBTParamId after that point
        /// does not reach an agent that already exists.
        /// </summary>
        public int nBTParamId;

        /// <summary>
        /// Left out of snapshots; stays null until execute builds it, and while null Update,
        /// SetBeAttack and GetAgentTarget do nothing.
        /// </summary>
        [IgnoreSnapshot]
        public BaseAgent g_Agent;

        [IgnoreSnapshot]
        private BTFileManager g_FileManager;

        public LSBehaviorTreeAction behaviorTreeAction;

        /// <summary>
        /// base.Init must come first because InitBehaviac reads game.BattleSeedData and the
        /// template lookup reads Parent. The tree name is only filled for players and monsters with
        /// a nonzero TemplateID and a hero template; otherwise it stays unset and CreateAgent
        /// returns null.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            InitBehaviac();

            behaviorTreeAction = new LSBehaviorTreeAction();
            // The action is plugged into the message pipe before its own Init runs.
            PlugInMsgPipe(behaviorTreeAction);
            behaviorTreeAction.Init(Parent, game);
            RegisterMsg(LSGameMessages.IGM_Borning, OnBorning);

            if (Parent.TemplateID != 0)
            {
                if (Parent.Kind == (int)eLSEntityKind.Player || Parent.Kind == (int)eLSEntityKind.Monster)
                {
                    HeroTplData heroData = DataLayer.Instance.entityTempData.GetheroTempData(Parent.TemplateID);
                    if (heroData != null)
                    {
                        treeName = heroData.strBT;
                        nBTParamId = heroData.nBTParamId;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike Init this does not test TemplateID for zero; the action is reinitialised only
        /// when a hero template is found, and no agent is made here, since the next birth message
        /// does that through execute.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            if (Parent.Kind == (int)eLSEntityKind.Player || Parent.Kind == (int)eLSEntityKind.Monster)
            {
                HeroTplData heroData = DataLayer.Instance.entityTempData.GetheroTempData(Parent.TemplateID);
                if (heroData != null)
                {
                    treeName = heroData.strBT;
                    nBTParamId = heroData.nBTParamId;
                    behaviorTreeAction.InitOnGetFromPool();
                }
            }
        }

        /// <summary>
        /// Drops the tree settings and detaches the agent from the message pipe and the behaviac
        /// context, so a reused component starts without one and execute builds a fresh agent.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            treeName = null;
            nBTParamId = 0;
            if (g_Agent != null)
            {
                PullOutMsgPipe(g_Agent);
                behaviac.Context.RemoveAgent(g_Agent);
                g_Agent = null;
            }
            g_FileManager = null;
        }

        public void ResetBTParamId(int btParamId)
        {
            nBTParamId = btParamId;
        }

        /// <summary>
        /// Writes process-wide workspace settings and reseeds the shared random generator on every
        /// component Init, so random choices in trees repeat for the same battle seed. Always
        /// returns true.
        /// </summary>
        private bool InitBehaviac()
        {
            g_FileManager = new BTFileManager();
            behaviac.Workspace.Instance.FilePath = "behaviac/exported";
            behaviac.Workspace.Instance.FileFormat = behaviac.Workspace.EFileFormat.EFF_xml;
            behaviac.Workspace.Instance.IsExecAgents = true;
            behaviac.RandomGenerator.GetInstance().SetSeed((uint)game.BattleSeedData.random_seed);
            return true;
        }

        /// <summary>
        /// A tree name whose last '_' segment contains "Agent" picks the agent type, e.g.
        /// "boss_a_EntityAgent" gives EntityAgent (PlayerAgent, BaseAgent likewise); otherwise BossAgent
        /// is used. An unknown name such as "FooAgent" matches no case and returns null, so no agent
        /// is created.
        /// </summary>
        private BaseAgent CreateAgent()
        {
            if (!string.IsNullOrEmpty(treeName))
            {
                string agentName = "BossAgent";

                // Split always yields at least one element, so a name without '_' is checked
                // whole, e.g. "PlayerAgent" alone selects PlayerAgent.
                string[] names = treeName.Split('_');
                if (names[names.Length - 1].Contains("Agent"))
                {
                    // 直接使用配置中指定的AGENT
                    agentName = names[names.Length - 1];
                }

                BaseAgent agent = null;

                switch (agentName)
                {
                    case "BossAgent":
                        agent = new BossAgent();
                        break;
                    case "EntityAgent":
                        agent = new EntityAgent();
                        break;
                    case "PlayerAgent":
                        agent = new PlayerAgent();
                        break;
                    case "BaseAgent":
                        agent = new BaseAgent();
                        break;
                }

                return agent;
            }

            return null;
        }

        /// <summary>
        /// Builds the agent only on the first call; later calls just set enable again. If btload
        /// fails the error is logged but g_Agent stays set and plugged in, so later calls do not
        /// retry the load.
        /// </summary>
        public void execute()
        {
            enable = true;
            if (g_Agent == null)
            {
                g_Agent = CreateAgent();
                if (g_Agent != null)
                {

                    PlugInMsgPipe(g_Agent);

                    object[] param = {game, Parent};
                    g_Agent.SetParent(param);
                    g_Agent.SetBTParamId(nBTParamId);
                    if (g_Agent.btload(treeName))
                    {
                        g_Agent.btsetcurrent(treeName);
                        // FrameSinceStartup is a workspace-wide counter shared by every agent,
                        // reset here after each successful load.
                        behaviac.Workspace.Instance.FrameSinceStartup = 0;
                    }
                    else
                    {
                        LSLog.LogError("behaviac load error");
                    }
                }
            }
        }

        /// <summary>
        /// A unit is born with its tree running; the message goes on to the other components.
        /// </summary>
        private void OnBorning()
        {
            // Also runs for a born entity whose template gave no tree; execute then creates no
            // agent and only sets enable.
            execute();
            // The copy in the predicted world (CreatePredictEntity) is born with it.
            if (Parent.MirrorEntity != null && Parent.MirrorEntity.AIBehaviorTree != null)
            {
                Parent.MirrorEntity.AIBehaviorTree.execute();
            }
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// Only gates the per-frame tick; the agent and its loaded tree are kept, and a later
        /// execute sets the flag back to true.
        /// </summary>
        public void SetEnable(bool isEnable)
        {
            enable = isEnable;
        }

        /// <summary>
        /// Records the attacker on a BossAgent; other agent types keep none.
        /// </summary>
        public void SetBeAttack(LSEntity attacker)
        {
            if (g_Agent == null)
                return;
            BossAgent boss = g_Agent as BossAgent;
            if (boss != null)
                boss.lastAttacker = attacker;
        }

        /// <summary>
        /// Ticks the tree repeatedly until it stops returning BT_RUNNING, advancing the frame
        /// counter each pass; the runtime steps a running tree once a frame of its world, so a tree
        /// that stays running leaves the loop after that step (BT_INVALID on the next tick).
        /// </summary>
        private void UpdateLoop()
        {
            // Starting from 0 means the first tick in the loop sees frame 1, the second frame 2,
            // and so on.
            behaviac.Workspace.Instance.FrameSinceStartup = 0;

            behaviac.EBTStatus s = behaviac.EBTStatus.BT_RUNNING;
            while (s == behaviac.EBTStatus.BT_RUNNING)
            {
                behaviac.Workspace.Instance.FrameSinceStartup++;
                s = g_Agent.btexec();
            }
        }

        /// <summary>
        /// AI switched off or a dead entity stop everything. The later checks (halted, command
        /// handler disabled, AI pause, X-move lock, disabled flag) only skip the tree tick, after
        /// behaviorTreeAction.UpdateLockstep has already run. Each pass ticks the tree at most
        /// once.
        /// </summary>
        public override void Update()
        {
            if (g_Agent != null)
            {
                if (!game.GameModel.ENABLE_AI)
                    return;
                
                if (!Parent.Attribute.IsAlive)
                    return;

                behaviorTreeAction.UpdateLockstep();

                if (Parent.Behavior.Halt)
                    return;

                // An entity without a command handler is not blocked by this check.
                if (Parent.CommandHandler != null && !Parent.CommandHandler.EnableCommandHandler)
                    return;

                if (Parent.AISystem.Pause)
                    return;

                if (Parent.Transform.Lock_XMove)
                    return;

                if (Pause)
                    return;

                if (enable)
                {
                    g_Agent.btexec();
                }
            }
        }

        public void CleanUp() 
        {
        }

        /// <summary>
        /// Trees are unloaded and the agent detached from the pipe and the behaviac context before
        /// its OnDestroy runs.
        /// </summary>
        public override void Destroy()
        {
            if (g_Agent != null)
            {
                g_Agent.btunloadall();
                PullOutMsgPipe(g_Agent);
                behaviac.Context.RemoveAgent(g_Agent);
                g_Agent.OnDestroy();
                g_Agent = null;
            }
        }

        public LSEntity GetAgentTarget()
        {
            if (g_Agent == null)
                return null;

            return g_Agent.GetTarget();
        }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares g_Agent, g_FileManager and
        /// behaviorTreeAction with this instance.
        /// </summary>
        object ICloneable.Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Copies only serialisable state; g_Agent and g_FileManager are not copied, so a restored
        /// component keeps its own agent. A copy that has none while its source's tree runs
        /// rebuilds it through execute(), and ticks when the source does.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this))
                return;
            
            if (other is LSBehaviorTree)
            {
                var src = other as LSBehaviorTree;
                AgentName = src.AgentName;
                treeName = src.treeName;
                nBTParamId = src.nBTParamId;
                // The action is mirrored by value: null follows null, otherwise the existing
                // instance (or a new one) is overwritten so the two components do not share it.
                if (src.behaviorTreeAction == null)
                {
                    behaviorTreeAction = null;
                }
                else
                {
                    if (behaviorTreeAction == null)
                        behaviorTreeAction = new LSBehaviorTreeAction();
                    behaviorTreeAction.Overwrite(src.behaviorTreeAction);
                }
            }

            // These run even when other is not an LSBehaviorTree.
            base.Overwrite(other);
            Overwrite_Custom(other);

            LSBehaviorTree tree = other as LSBehaviorTree;
            if (tree != null)
            {
                if (g_Agent == null && tree.g_Agent != null)
                {
                    execute();
                }
                // execute above sets enable to true, so copying the source's flag afterwards makes
                // the result follow the source; a source with enable false leaves a rebuilt but
                // idle agent.
                enable = tree.enable;
            }
        }
    };
}
