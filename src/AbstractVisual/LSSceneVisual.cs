/*
 * Base scene visual that holds the game through LSBase. Every member other than the constructor
 * and Destroy is an empty virtual method, so part activation, background music, audio, animator,
 * layer speed and scene visibility calls have no effect here. Destroy only passes through to the
 * base class, which leaves the real behaviour to a subclass.
 */
using BattleLogic;
using GameData;
using UnityEngine;

namespace AbstractVisual
{
    /// <summary>
    /// 独立处理场景对象动画
    /// </summary>
    public class LSSceneVisual : LSBase
    {
        public LSSceneVisual(LSGame game) : base(game)
        {
            
        }
        public virtual void Active(PartInfo curPartInfo, int sceneID) { }
        public virtual void SetPartInfo(PartInfo curPartInfo) { }
        public virtual void Play3DAudio() { }
        public override void Destroy()
        {
            base.Destroy();
        }
        public virtual void PlayBossBGM() { }
        public virtual void PlayAwardBGM() { }
        public virtual void PlayLoseBGM() { }
        public virtual void PlaySceneBGM() { }
        public virtual void StopSceneBGM() { }
        public virtual void PlayAudioByID(string strID, bool bCanBreak = true) { }
        public virtual void SetAnimatorEnable(bool value){}
        public virtual void SetSceneActive(bool value) { }
        public virtual void SetLayerSpeedByType(int nType, float fSpeed) { }
        public virtual void SetSceneObjActived(bool active) { }
        public virtual void PlaySceneAnimation(int id){}
        public virtual void SetActiveFrontground(bool isShow) { }
        
        
        
    }
}
