/*
 * Default audio manager whose playback and cleanup methods are empty virtual hooks and whose
 * Initialized reports true; its shared instance comes from LSSingleton's factory.
 */
using BattleLogic;
using GameData;
using UnityEngine;

public class AudioManager : LSSingleton<AudioManager>
{
    public virtual bool Initialized() { return true; }

    public virtual void Update() { }

    public virtual void LateUpdate() { }

    public virtual void PlayAudioByID(string strID, bool bCanBreak = false, float volume_ratio = 1f)
    {

    }

    public virtual void PlayScenarioAudioByID(string strID, bool bCanBreak = true)
    {

    }

    public virtual void ClearAllUseAudioSource()
    {

    }
}
