/*
 * Base class for a sequence of animation nodes. AddNode, which subclasses override to parse nodes,
 * creates the two lists. Excute starts each node once, Update ticks every node on each call, and
 * End, called as a node finishes, destroys all nodes once none is short of the End state.
 * mHasExcuteNodeList records the nodes already started, so repeated Excute calls start only nodes
 * added since.
 */
using System;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
  [DeepCopy.Snapshot]
  public class AnimProcessManager : LSBase
  {
    private string mProto;
    public AnimProcessNodeTypeEnum nodeType;
    public string realProto;
    /// <summary>
    /// Created by AddNode and set back to null by Destroy. Excute assumes it exists, while Update,
    /// End and IsFinish accept null.
    /// </summary>
    public List<AnimProcessNode> mNodeList;
    public List<AnimProcessNode> mHasExcuteNodeList;

    public AnimProcessManager()
    {
    }
    
    
    public AnimProcessManager(LSGame game, string proto) : base(game)
    {
      mProto = proto;
    }

    /// <summary>
    /// Calls Excute on each node not yet in mHasExcuteNodeList and records it there. Contains is a
    /// linear search, so the cost grows with the square of the node count. A null mNodeList makes
    /// the foreach throw, so AddNode must run first.
    /// </summary>
    public virtual void Excute()
    {
      foreach (AnimProcessNode node in mNodeList)
      {
        if (!mHasExcuteNodeList.Contains(node))
        {
          node.Excute();
          mHasExcuteNodeList.Add(node);
        }
      }
    }

    /// <summary>
    /// Ticks every node on each call, whether or not Excute has started it yet.
    /// </summary>
    public virtual void Update()
    {
      if (mNodeList == null)
        return;
      for (List<AnimProcessNode>.Enumerator iter = mNodeList.GetEnumerator(); iter.MoveNext();)
      {
        iter.Current.Update();
      }
    }

    /// <summary>
    /// Also returns true for a null or empty list. On true, Destroy runs, after which mNodeList is
    /// null and IsFinish reports true.
    /// </summary>
    public virtual bool End(AnimProcessNode endNode)
    {
      bool isEnd = true;
      if (mNodeList != null)
      {
        foreach (AnimProcessNode node in mNodeList)
        {
          if (node.state != AnimProcessNodeState.End)
          {
            isEnd = false;
            break;
          }
        }
      }

      if (isEnd)
        Destroy();
      return isEnd;
    }

    public bool IsFinish()
    {
      bool isEnd = true;
      if (mNodeList != null)
      {
        foreach (AnimProcessNode node in mNodeList)
        {
          if (node.state != AnimProcessNodeState.End)
          {
            isEnd = false;
            break;
          }
        }
      }

      return isEnd;
    }

    /// <summary>
    /// Destroys each node, then nulls both lists, so the next AddNode starts with fresh lists.
    /// </summary>
    public virtual void Destroy()
    {
      if (mNodeList != null)
      {
        foreach (AnimProcessNode node in mNodeList)
        {
          node.Destroy();
        }
      }

      mNodeList = null;
      mHasExcuteNodeList = null;
    }

    public virtual void AddNode(LSEntity entity, LSEntity parent, string proto)
    {
      if (mNodeList == null)
      {
        mNodeList = new List<AnimProcessNode>();
        mHasExcuteNodeList = new List<AnimProcessNode>();
      }
    }

    /// <summary>
    /// Returns the node just before the given one in list order. Returns null for the first node or
    /// for a node that is not in the list; a null mNodeList throws.
    /// </summary>
    public AnimProcessNode GetPreNode(AnimProcessNode node)
    {
      int count = mNodeList.Count;
      for (int i = 0; i < count; i++)
      {
        if (mNodeList[i] == node)
        {
          if (i > 0)
            return mNodeList[i - 1];
        }
      }

      return null;
    }

    /// <summary>
    /// Default parse hook that returns null; subclasses may add their own parse methods alongside
    /// it.
    /// </summary>
    protected virtual AnimProcessNode OnParseNode(AnimProcessNodeTypeEnum processType, string proto)
    {
      return null;
    }
  }
}
