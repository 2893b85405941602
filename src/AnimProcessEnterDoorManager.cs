/*
 * Builds a door-entrance animation sequence and finishes it. AddNode splits a '|'-separated
 * protocol string into pieces. OnParseNode turns each piece into a node of the matching kind,
 * built for the current entity of the caller's player team. For each team, keyed by that entity's
 * BuddyID, the manager records the entity, the door parent and the last node parsed. Once the base
 * End finds every node finished, OnEntranceDone runs for each recorded node. It looks up the door
 * and, when the door leads to a destination stage, sends scene-change-enable messages through the
 * game. The three dictionaries carry what AddNode records over to that follow-up.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
  [DeepCopy.Snapshot]
  public class AnimProcessEnterDoorManager : AnimProcessManager
  {
    /// <summary>
    /// Maps a team entity's BuddyID to the node parsed last for it. End walks these values, and
    /// OnEntranceDone finds a node's key by searching here.
    /// </summary>
    public Dictionary<long, AnimProcessNode> animNodeList = new Dictionary<long, AnimProcessNode>();
    /// <summary>
    /// Same key as animNodeList. Holds the team's current entity as it was when AddNode ran;
    /// OnEntranceDone takes the world and seat index from it.
    /// </summary>
    public Dictionary<long, LSEntity> entityList = new Dictionary<long, LSEntity>();
    /// <summary>
    /// Same key again. Holds the door entity, whose scene id and BuddyID select the DoorInfo in
    /// OnEntranceDone.
    /// </summary>
    public Dictionary<long, LSEntity> parentList = new Dictionary<long, LSEntity>();

    public AnimProcessEnterDoorManager()
    {
    }

    public AnimProcessEnterDoorManager(LSGame game, string proto) : base(game, proto)
    {
    }

    /// <summary>
    /// The nodes are built for the team's current entity, not for the entity passed in; that entity
    /// only leads to its team. A team already present in any of the three dictionaries is skipped
    /// as a whole. A second call for the same team therefore adds no nodes, though base.AddNode
    /// still makes sure the lists exist.
    /// </summary>
    public override void AddNode(LSEntity entity, LSEntity parent, string protoStr)
    {
      LSEntity allTeamEntity = entity.EntityWorld.PlayerTeamManager.GetPlayerTeam(entity.PlayerGUID).CurEntity;
      long entityId = allTeamEntity.BuddyID;
      // Must run before mNodeList.Add below, because the base creates mNodeList and
      // mHasExcuteNodeList on first use.
      base.AddNode(entity, parent, protoStr);
      if (!animNodeList.ContainsKey(entityId) && !entityList.ContainsKey(entityId) && !parentList.ContainsKey(entityId))
      {
        // 伪协议结构(type;para1;para2;...|type;para1;para2;...) 
        string[] pieceStructArray = protoStr.Split('|');
        if (pieceStructArray.Length < 1)
          return;

        for (int em = 0; em < pieceStructArray.Length; em++)
        {
          string pieceStr = pieceStructArray[em];
          // A piece needs a type field and four parameters. For example, '3;a;b;c;d' gives type
          // number 3 and realPara 'a;b;c;d'. A piece with fewer than five fields stops the loop,
          // so no later piece is parsed either.
          string[] dataArray = pieceStr.Split(';');
          // 伪协议结构(id;para1;para2;...)
          if (dataArray.Length < 5)
          {
            break;
          }

          string typeStr = dataArray[0];
          // Fields after the fifth are dropped, so exactly four parameters reach the node.
          string realPara = string.Format("{0};{1};{2};{3}", dataArray[1], dataArray[2], dataArray[3], dataArray[4]);
          // int.Parse throws on a type field that is not a number. A number that OnParseNode's
          // switch does not list yields a null node.
          AnimProcessNode node = OnParseNode(allTeamEntity, parent, (AnimProcessNodeTypeEnum) int.Parse(typeStr), realPara);

          mNodeList.Add(node);
          // Each valid piece overwrites the team's entry, so the last valid piece is the one kept.
          entityList[entityId] = allTeamEntity;
          parentList[entityId] = parent;
          animNodeList[entityId] = node;
        }
      }
    }

    /// <summary>
    /// Creates the node for one piece. Every kind gets the game, entity, parent, manager and
    /// parameter text, except DelayTime, which takes no parent. This is a separate overload, not an
    /// override of the base hook.
    /// </summary>
    protected AnimProcessNode OnParseNode(LSEntity entity, LSEntity parent, AnimProcessNodeTypeEnum processType,
      string proto)
    {
      // nodeType is overwritten on each call, so after AddNode it holds the type of the last
      // parsed piece. OnEntranceDone tests it for Scenario.
      nodeType = processType;
      AnimProcessNode node = null;
      switch (processType)
      {
        case AnimProcessNodeTypeEnum.Vehicle:
          node = new AnimProcessEnterDoorNodeVehicle(game, entity, parent, this, proto);
          break;
        case AnimProcessNodeTypeEnum.Scene:
          node = new AnimProcessEnterDoorNodeScene(game, entity, parent, this, proto);
          break;
        case AnimProcessNodeTypeEnum.Scenario:
          node = new AminProcessNodeScenario(game, entity, parent, this, proto);
          break;
        case AnimProcessNodeTypeEnum.Point:
          node = new AnimProcessEnterDoorNodePoint(game, entity, parent, this, proto);
          break;
        case AnimProcessNodeTypeEnum.DelayTime:
          node = new AnimProcessNodeDelayTime(game, entity, this, proto);
          break;
        default:
          break;
      }

      return node;
    }

    /// <summary>
    /// The base returns true only when no node in mNodeList is short of the End state, and by then
    /// Destroy has already cleared mNodeList. The dictionaries here are not cleared, so the
    /// follow-up reads animNodeList.
    /// </summary>
    public override bool End(AnimProcessNode endNode)
    {
      bool isEnd = base.End(endNode);
      if (isEnd)
      {
        // Every team's passage has ended by now, not only the one of the node that ended last.
        foreach (AnimProcessNode node in animNodeList.Values)
          OnEntranceDone(node);
      }

      return isEnd;
    }

    /// <summary>
    /// Finds the key whose node is endNode by a linear search, then reads the entity and parent
    /// stored under that key. A node that is not found sends nothing.
    /// </summary>
    void OnEntranceDone(AnimProcessNode endNode)
    {
      LSEntity parent = null;
      LSEntity entity = null;
      foreach (var item in animNodeList)
      {
        if (item.Value == endNode)
        {
          parent = parentList[item.Key];
          entity = entityList[item.Key];
          break;
        }
      }

      if (parent == null || entity == null)
      {
        return;
      }

      // The door is looked up by the parent's scene id and by its BuddyID cast to int. A door
      // whose nDestStageId is 0 has no destination, so no message is sent.
      DoorInfo info = GameData.DataLayer.Instance.doorData.GetDoorInfo(parent.Attribute.sceneID,
        (int) parent.BuddyID);
      if (info.nDestStageId == 0)
        return;
      // The enable message goes to the entity's own world, with the entity's seat index and the
      // door's BuddyID. The branches below send messages of the same kind.
      game.ProcessGameMsg<int, long>(entity.EntityWorld, (int) MSG.MSG_CHANGE_SCENE_ENABLE, entity.SeatIndex, parent.BuddyID);
      // For a Scenario sequence with more than one allied team, each allied team's current entity
      // gets the message in the parent's world, by its seat index. In every other case only this
      // entity is addressed.
      if (nodeType == AnimProcessNodeTypeEnum.Scenario)
      {
        List<LSPlayerTeam> playerTeamList = parent.EntityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
        if (playerTeamList != null && playerTeamList.Count > 1)
        {
          for (int j = 0; j < playerTeamList.Count; j++)
          {
            game.ProcessGameMsg<int, long>(parent.EntityWorld, (int) MSG.MSG_CHANGE_SCENE_ENABLE,
              playerTeamList[j].CurEntity.SeatIndex, parent.BuddyID);
          }
        }
        else
        {
          // 恢复进入
          game.ProcessGameMsg<int, long>(entity.EntityWorld, (int) MSG.MSG_CHANGE_SCENE_ENABLE, entity.SeatIndex,
            parent.BuddyID);
        }
      }
      else
      {
        // 恢复进入
        game.ProcessGameMsg<int, long>(entity.EntityWorld, (int) MSG.MSG_CHANGE_SCENE_ENABLE, entity.SeatIndex,
          parent.BuddyID);
      }
    }
  }
}
