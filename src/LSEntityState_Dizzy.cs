/*
 * Dizzy state: on entry it checks for a be-hit acting and, if one is found, plays the Dizzy_01
 * be-hit animation. It adds no per-frame logic of its own.
 */
using GameData;
using static GameData.XplActTemplate;
using libLockstep;

namespace BattleLogic
{
	/// <summary>
	/// 眩晕状态（动作播放完成,执行回起身）
	/// </summary>
    [DeepCopy.Snapshot]
	public class LSEntityState_Dizzy : LSEntityState
	{
		public LSEntityState_Dizzy(){}
		
		public LSEntityState_Dizzy(LSGame game, int stateid, LSState parent)
			: base(game,stateid,parent, null)
		{}

		protected override void OnStateInit()
		{
			base.OnStateInit();
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
            // curStep is cleared before anything plays.
            curStep = null;
            BeHitEntityActing beHitActing = null;
            // A string first parameter means the current hit acting is taken from Behavior; any
            // other value is cast directly, so a non-BeHitEntityActing throws
            // InvalidCastException. A null acting sends the entity to PoseIdle instead. With no
            // parameters the check is skipped and the animation plays anyway.
            if (parameter.Length >= 1)
            {
                if (parameter[0] is string)
                    beHitActing = Behavior.GetCurHitActing();
                else
                    beHitActing = (BeHitEntityActing)parameter[0];
                if (beHitActing == null)
                {
                    GotoBrotherState(EntityStateType.PoseIdle);
                    return;
                }
            }
            //重新设置进入状态表演动画
            PlayBehitActingAnim("Dizzy_01", false, false);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        //覆盖执行
        public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is LSEntityState_Dizzy)
			{
				var o = other as LSEntityState_Dizzy;
			}
			base.Overwrite(other);
			this.Overwrite_Custom(other);
		}
	}
}
