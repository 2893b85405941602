/*
 * Plays a missile's explosion. On entry it freezes the entity, hides its visual, turns off its
 * collision and plays the template's explosion sound and effect. It then destroys the entity after
 * a fixed five seconds' worth of frames. The frame counter is the only state copied in Overwrite.
 */
using libLockstep;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileLauncherState_Exploding : LSEntityState
    {
        /// <summary>
        /// Lifetime in frames; for example 150 when Config.FRAME_RATE is 30.
        /// </summary>
        private readonly int LIVE_TIME = 5 * Config.FRAME_RATE;

        private int accLiveTime = 0;


        public LSMissileLauncherState_Exploding() { }
        public LSMissileLauncherState_Exploding(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            Parent.Transform.StopPhysicalTranslate();  // 实体不动

            // The entity stays alive but invisible and without collision until LIVE_TIME has
            // passed.
            Parent.Visual.SetActive(false);

            Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, false);

            MissileTplData tplData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);

            // A missing template is fatal, and the exception message carries the template ID.
            if (tplData == null) throw new System.Exception("Invalid missile templateid :" + Parent.TemplateID);

            // 爆炸音效
            game.CurScene.SceneVisual.PlayAudioByID(tplData.XplMissileData.m_strExplodingSoundID);

            // 爆炸特效
            AbstractVisual.LSEffectVisual.PlaySceneEffect(
                tplData.XplMissileData.m_strExplodingEffectID, Parent, Parent.Transform.Pos);

            // Reset on entry so every explosion lasts the full LIVE_TIME.
            accLiveTime = 0;
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();

            accLiveTime++;

            // The counter is reset along with the destroy call, so a snapshot taken afterwards
            // shows zero.
            if (accLiveTime >= LIVE_TIME)
            {
                accLiveTime = 0;
                Parent.Destroy();
            }
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSMissileLauncherState_Exploding)
            {
                var source = other as LSMissileLauncherState_Exploding;

                accLiveTime = source.accLiveTime;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
