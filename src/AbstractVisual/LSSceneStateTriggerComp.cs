/*
 * Lockstep component built from a game, a scene id and an LSState, with empty Active, Deactive and
 * UpdateLockstep hooks. Of the constructor arguments, only the game is passed on to LSBase.
 */
using UnityEngine;
using GameData;

using BattleLogic;
namespace AbstractVisual
{
    /// <summary>
    /// logic层触发visual层播放动画
    /// </summary>
    public class LSSceneStateTriggerComp : LSBase
    {
        public LSSceneStateTriggerComp(LSGame game, int sceneId, LSState sceneState) : base(game)
        {
        }

        /// <summary>
        /// 激活
        /// </summary>
        public virtual void Active()
        {
        }
        /// <summary>
        /// 失活
        /// </summary>
        public virtual void Deactive()
        {
        }

        public virtual void UpdateLockstep()
        {
        }
    }
}
