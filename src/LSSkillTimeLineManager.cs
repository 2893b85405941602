/*
 * Default skill timeline manager whose hooks are empty virtual methods; Initialized reports true,
 * and play and stop requests do nothing.
 */
using BattleLogic;
using GameData;
using UnityEngine;

public class LSSkillTimeLineManager : LSSingleton<LSSkillTimeLineManager>
{
    public LSSkillTimeLineManager()
    {
    }

    /// <summary>
    /// The entityWorld argument is accepted but not stored.
    /// </summary>
    public LSSkillTimeLineManager(LSEntityWorld entityWorld)
    {
    }

    public virtual bool Initialized() { return true; }

    public virtual void Update() { }

    public virtual void LateUpdate() { }

    public virtual void PlayTimeLine(string AssetId)
    {
    }

    public virtual void StopTimeLine()
    {
    }
}
