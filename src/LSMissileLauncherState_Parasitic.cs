/*
 * Keeps a missile launcher hidden and pinned to a host entity for a configured number of frames,
 * then fires its child missiles and destroys the launcher. OnStateBegin reads the parasitic config
 * and the host from the launcher behavior, stops physical movement, hides the visual, and plays
 * the configured effects and sound on the host. OnUpdate counts frames, moves the launcher to the
 * host's position each frame, and destroys the launcher if the host dies. Overwrite copies all of
 * the state's fields from another instance for snapshot rollback.
 */
using UnityEngine;
using System;
using GameData;
using AbstractVisual;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Every field below is mirrored in Overwrite; a new field must be added there too, or a
    /// rollback will not restore it.
    /// </summary>
    [Snapshot]
    public class LSMissileLauncherState_Parasitic : LSEntityState
    {
        /// <summary>
        /// Frames elapsed since OnStateBegin; it is compared with parasiticDuring in OnUpdate and
        /// reset to 0 each time it reaches that value.
        /// </summary>
        private int accLiveTime = 0;
        /// <summary>
        /// Latches once the child missiles have fired, because accLiveTime restarts from 0 rather
        /// than stopping and would reach the threshold again.
        /// </summary>
        private bool  bLaunchEnd = false;

        // 条件满足后，在某个人物身边一定时间
        private LSMissileLauncherBehavior missileBehavior;
        /// <summary>
        /// Parasitic config taken from the launcher's MissileLaunch; it stays null when
        /// Parent.Behavior is null, and OnStateBegin then logs and returns early.
        /// </summary>
        private GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData.Parasitic parasiticData;
        /// <summary>
        /// Entity the launcher rides on; while it is null, no effects play at begin and OnUpdate
        /// skips following.
        /// </summary>
        private LSEntity host = null;
        private LSVector vecOldPos;
        /// <summary>
        /// Countdown length in frames, copied from m_nParasiticDuring at begin.
        /// </summary>
        private int parasiticDuring;

        #region 方法

        public LSMissileLauncherState_Parasitic() : base() { }
        public LSMissileLauncherState_Parasitic(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        // 生效
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // Physics is stopped and the visual hidden; from here on, the launcher's position
            // comes only from the host in OnUpdate.
            Parent.Transform.StopPhysicalTranslate();
            Parent.Transform.InAir = false;
            Parent.Visual.SetActive(false);
            missileBehavior = (LSMissileLauncherBehavior)Parent.Behavior;
            if (missileBehavior != null)
            {
                parasiticData = missileBehavior.MissileLaunch.m_oParasitic;
                host = missileBehavior.ParasiticHost;
            }
            // Without config, the state returns before the countdown is set up, so accLiveTime,
            // parasiticDuring and bLaunchEnd keep their previous values.
            if (parasiticData == null)
            {
                // 错误
                LSLog.LogError("LaunchParasitic state begin error, parasiticData is null");
                return;
            }
            if (host != null)
            {
                // Effects play once, on the host, at attach time; vecOldPos records the host's
                // position at that moment.
                PlayParasiticEffect();
                vecOldPos = host.Transform.Pos;
            }               
            parasiticDuring = parasiticData.m_nParasiticDuring;
            accLiveTime = 0;            
            bLaunchEnd = false;
        }

        // 结束
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        // 刷新
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Example: with m_nParasiticDuring 30, the counter reaches 30 on the 30th update,
            // which fires the children and destroys the launcher. A value of 0 or less fires on
            // the first update.
            accLiveTime ++;
            if (accLiveTime >= parasiticDuring)
            {
                accLiveTime = 0;
                if(!bLaunchEnd)
                {
                    missileBehavior.LaunchChildMissiles();
                    Parent.Destroy();
                    bLaunchEnd = true;
                }
            }
            // Following still runs in the same frame as a Destroy above. A dead host destroys the
            // launcher from this branch, which does not call LaunchChildMissiles.
            if(parasiticData != null && host != null)
            {
                Parent.Transform.SetPos(host.Transform.Pos , true);
                if (host.Attribute.IsAlive == false)
                {
                    Parent.Destroy();
                }
            }
        }

        // 播放召唤物特效
        private void PlayParasiticEffect()
        {
            // Builds one SEffectPlay per configured entry and plays it on the host's EffectVisual;
            // entries whose bAutoActive is false are filled in but not played.
            if(host != null)
            {
                if(parasiticData.m_oParasiticEffects != null)
                {
                    int length = parasiticData.m_oParasiticEffects.Count;
                    for (byte i = 0; i < length ; i++)
                    {
                        SEffectPlay effectPlay = new SEffectPlay();
                        effectPlay.strEffectID = parasiticData.m_oParasiticEffects[i].m_streffectID;
                        effectPlay.fDelayEffectTime = parasiticData.m_oParasiticEffects[i].m_fdelayTime;
                        effectPlay.bAutoActive = parasiticData.m_oParasiticEffects[i].m_bautoActive;
                        effectPlay.flowType = parasiticData.m_oParasiticEffects[i].m_emfollowType;
                        // m_arrrelatePos needs at least three elements, which become the x, y and
                        // z of the relative offset.
                        effectPlay.RelatePos = new LVector3(parasiticData.m_oParasiticEffects[i].m_arrrelatePos[0],
                            parasiticData.m_oParasiticEffects[i].m_arrrelatePos[1], parasiticData.m_oParasiticEffects[i].m_arrrelatePos[2]);
                        effectPlay.bFollow = parasiticData.m_oParasiticEffects[i].m_bisFollow;
                        effectPlay.strFollowObj = parasiticData.m_oParasiticEffects[i].m_strFollowObjName;
                        effectPlay.bAutoSwap = parasiticData.m_oParasiticEffects[i].m_bAutoSwap;
                        effectPlay.bSlowByAni = parasiticData.m_oParasiticEffects[i].m_bCanBeSlowByAni;
                        effectPlay.strAniName = string.Empty;
                        effectPlay.bNeedClearWhileAniEnd = parasiticData.m_oParasiticEffects[i].m_bNeedClearWhileAniEnd;
                        effectPlay.bNeedFaceRight = parasiticData.m_oParasiticEffects[i].m_bNeedFaceRight;
                        effectPlay.bNeedClearWhileStateEnd = parasiticData.m_oParasiticEffects[i].m_bNeedClearWhileStateEnd;
                        effectPlay.m_cameraSwirl = new CameraSwirl();
                        if (effectPlay.bAutoActive)
                        {
                            host.EffectVisual.PlayEffect(ref effectPlay);
                        }

                    }
                }
                // Only a null sound ID is skipped; any other value is passed to the host's
                // PlayActionAudio.
                if(parasiticData.m_strParasiticSound != null)
                {
                    host.Audio.PlayActionAudio(parasiticData.m_strParasiticSound);
                }
            }
        }


        /// <summary>
        /// HasOverwrite stops repeated work on this instance. The behavior is written into this
        /// state's own object through its Overwrite instead of taking o's reference, and a null
        /// source clears it. Base and custom overwrites run even when other is a different type.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSMissileLauncherState_Parasitic)
            {
                LSMissileLauncherState_Parasitic o = other as LSMissileLauncherState_Parasitic;

                if (o.missileBehavior == null)
                {
                    this.missileBehavior = null;
                }
                else
                {
                    if (this.missileBehavior == null)
                        this.missileBehavior = new LSMissileLauncherBehavior();
                    this.missileBehavior.Overwrite(o.missileBehavior);
                }
                // The config object is shared by reference rather than copied.
                this.parasiticData = o.parasiticData;
                // RollBacking host
                this.host = BattleLogic.SnapshotHelper.Overwrite_LSEntity(this.host, o.host);
                // RollBacking vecOldPos
                this.vecOldPos = GameData.GameDataExtension.Overwrite(this.vecOldPos, o.vecOldPos);
                this.parasiticDuring = o.parasiticDuring;
                this.accLiveTime = o.accLiveTime;
                this.bLaunchEnd = o.bLaunchEnd;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        #endregion
    }
}
