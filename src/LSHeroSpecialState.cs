/*
 * Holds a hero's special-condition states as a main state with three children, Normal, Aeravration
 * and Hypnotism, and starts in Normal. Messages drive the switches: msg_Explode enters Aeravration
 * with a skill template, EntityMsg_GotoHypnotism enters Hypnotism, and EntityMsg_EndHypnotism
 * returns to Normal. Explosion tuning is loaded from the AI parameter data at init. Getters expose
 * it to the child states, such as the keep-frame count that LSHeroSpecialState_Aeration counts
 * down.
 */
using GameData;
using DeepCopy;
using StructSkillTemplateNew = GameData.XplSkillTemplateNew.StructSkillTemplateNew;

namespace BattleLogic
{
    [Snapshot]
    public class LSHeroSpecialState : LSEntityMainState
    {

        /// <summary>
        /// Explosion tuning from aiParamData. Every getter below reads it, so they all need
        /// InitData to have succeeded first.
        /// </summary>
        public CExplodeData ExplodeData;

        /// <summary>
        /// Set true by LSHeroSpecialState_Aeration when its keep time runs out and it moves to
        /// Normal; copied in snapshots.
        /// </summary>
        public bool _bWaitToNormal = false;

        public LSHeroSpecialState()
        {

        }

        public LSHeroSpecialState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        public LSHeroSpecialState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent, baseAction)
        {

        }

        protected override void OnStateInit()
        {
            // Without AI parameter data the state gets no children, no base initialization and no
            // message handlers, so it never reacts to explode or hypnotism messages.
            if (!InitData())
                return;
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.NormalState, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Aeravration, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Hypnotism, this));

            base.OnStateInit();

            SetSubState((int)LSEntityStateType.NormalState, null);

            RegisterMsg<StructSkillTemplateNew>(BuffMsg.msg_Explode, OnGotoExplode);

            // 催眠状态相关
            RegisterMsg((int)LSEntityMsgType.EntityMsg_GotoHypnotism, OnGotoHypnotism);
            RegisterMsg((int)LSEntityMsgType.EntityMsg_EndHypnotism, OnEndHypnotism);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

        }

        // 结束催眠
        public void OnEndHypnotism()
        {
            // Ends hypnotism only when Hypnotism is the current child, so a stray end message
            // cannot pull the hero out of Aeravration.
            if (GetCurrentChildStateID() == LSEntityStateType.Hypnotism) GotoSubState((int)LSEntityStateType.NormalState);
        }
        // 开始催眠
        public void OnGotoHypnotism()
        {
            // No check is made on the current child, so this also leaves Aeravration.
            GotoSubState((int)LSEntityStateType.Hypnotism);
        }

        public void OnGotoExplode(StructSkillTemplateNew skillinfo)
        {
            // The skill template is passed on as the child's first parameter, which
            // LSHeroSpecialState_Aeration reads as its skill info.
            GotoSubState((int)LSEntityStateType.Aeravration, skillinfo);
        }


        private bool InitData()
        {
            var data = DataLayer.Instance.aiParamData;

            if (data == null) return false;

            ExplodeData = data.GetExplodeParam();

            return true;
        }


        public int GetAerationKeepFrame()
        {
            // Frame count that LSHeroSpecialState_Aeration counts down before it returns to
            // Normal.
            return ExplodeData.keepTime.Value;
        }

        public int GetMoveSpeedRadio()
        {
            return ExplodeData.nWalkSpeedRation;
        }

        public int GetJumpSpeedRadio()
        {
            return ExplodeData.nJumpSpeedRation;
        }

        public int GetCommonAckRadio()
        {
            return ExplodeData.commonAckAddRation;
        }

        public int GetSkillAckRadio()
        {
            return ExplodeData.skillAckAddRation;
        }
        //获取当前角色时间变化率
        public int GetSlowDownRatio()
        {
            return ExplodeData.nSlowDownTimeRatio;
        }
        //获取当前角色攻击敌人的时间变化率
        public int GetSlowDwonTargetRatio()
        {
            return ExplodeData.nSlowDownTime_TargetRatio;
        }
        //是否处于膨胀状态
        public bool IsInExplode()
        {
            return GetCurrentChildStateID() == LSEntityStateType.Aeravration;
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSHeroSpecialState)
            {
                LSHeroSpecialState o = other as LSHeroSpecialState;
                // Deep-copies the explosion data: null mirrors null; otherwise the existing object
                // is reused or one is allocated before its fields are copied.
                if (o.ExplodeData == null) ExplodeData = null;
                else
                {
                    if (ExplodeData == null) ExplodeData = new CExplodeData();
                    ExplodeData.Overwrite(o.ExplodeData);
                }
                _bWaitToNormal = o._bWaitToNormal;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
