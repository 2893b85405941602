// Stands in for the behaviac runtime's behaviac.Workspace: where trees are found and kept.
using System.Collections.Generic;
using System.IO;
using BattleLogic;

namespace behaviac
{
    /// <summary>
    /// Trees load from the XML files FilePath/&lt;tree name&gt;.xml, read through FileManager.Instance,
    /// and are kept by name until Cleanup.
    /// </summary>
    public class Workspace
    {
        /// <summary>
        /// The stand-in reads exported XML only.
        /// </summary>
        public enum EFileFormat
        {
            EFF_xml,
        }

        private static Workspace s_instance;
        private readonly Dictionary<string, BehaviorNode> m_trees = new Dictionary<string, BehaviorNode>();

        public static Workspace Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new Workspace();
                return s_instance;
            }
        }

        public string FilePath { get; set; }

        public EFileFormat FileFormat { get; set; }

        public bool IsExecAgents { get; set; }

        /// <summary>
        /// Counted by the battle code, one per lockstep frame (and by the tree loops, per tick).
        /// </summary>
        public int FrameSinceStartup { get; set; }

        /// <summary>
        /// Lockstep frames so far: Update, which the game calls once a lockstep frame, counts them;
        /// only an agent bound to no world steps by them (Agent.btexec).
        /// </summary>
        internal int LockstepFrame { get; private set; }

        /// <summary>
        /// Loads the tree ahead of the agents that will run it; false when its file is missing, can't be
        /// read (cut short, an unknown operator) or names a node, method or property the agent's meta lacks.
        /// </summary>
        public bool LoadBehaviorTree(string relativePath)
        {
            return GetBehaviorTree(relativePath) != null;
        }

        internal BehaviorNode GetBehaviorTree(string relativePath)
        {
            BehaviorNode tree;
            if (m_trees.TryGetValue(relativePath, out tree))
                return tree;
            string path = Path.Combine(FilePath ?? "", relativePath);
            byte[] bytes = FileManager.Instance.FileOpen(path, ".xml");
            if (bytes == null)
            {
                LSLog.LogError("behaviac: no tree file " + path + ".xml");
                return null;
            }
            try
            {
                tree = BehaviorNode.LoadTree(path, bytes);
            }
            catch (System.Exception e) when (e is System.FormatException || e is System.ArgumentException || e is System.Xml.XmlException)
            {
                // A tree naming what the agent's meta lacks, an unknown operator, or a file cut short fails to load, as a
                // missing file does.
                LSLog.LogError(e.Message);
                return null;
            }
            m_trees[relativePath] = tree;
            return tree;
        }

        /// <summary>
        /// Every agent in the battle is ticked by its owner (LSBehaviorTree, LSAISceneBehavior)
        /// with btexec, so executing agents here as well would tick each tree twice a frame; here
        /// a new lockstep frame is counted (a tree bound to a world steps by that world's frames).
        /// </summary>
        public void Update()
        {
            LockstepFrame++;
        }

        /// <summary>
        /// Forgets the loaded trees and unloads the trees of the agents still in the Context.
        /// </summary>
        public void Cleanup()
        {
            m_trees.Clear();
            Context.Cleanup();
        }
    }
}
