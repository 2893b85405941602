/*
 * Drives one battle entity for a behaviac behaviour tree. It keeps the tree's state flags, table
 * parameters and scratch values, reached directly or through _get/_set pairs. It also provides the
 * query and action methods the tree calls each tick. Movement starts in OnCommonMove, which queues
 * one waypoint; MoveUpdate pops it and DoMove asks the entity's Behavior for a path, and OnMoveEnd
 * or a SetDestination method later sets curMoveState back to BT_SUCCESS. Skill use goes through
 * UseSkill, CommonUseSkill and RequestUseSkill, with curSkillState carrying running, success or
 * failure across ticks. Targeting takes the nearest valid enemy, or else the nearest pit, and
 * positions map an LSVector's x and z to a Vec2's x and y.
 */
using System;
using System.Collections.Generic;
using GameData;

using Behavac = behaviac;
using Tableload;

namespace BattleLogic
{
    /// <summary>
    /// 实体的行为事件
    /// </summary>
    public class EntityAgent : BaseAgent
    {
        /// <summary>
        /// Set to the requested position, without offset, by MoveTo and MoveToRange, and reset to
        /// LSVector.Zero by OnMoveEnd; MoveToTarget measures how far the target has moved from it.
        /// </summary>
        public LSVector targetPos;
        /// <summary>
        /// Set by FindTarget (through PositionClosestEntitys or PositionClosestPits) and by
        /// SetAttackTarget. FaceTargetMethod, GetAngleSelfToTarget, GetAxisPos,
        /// GetOtherSideWalkAroundPos, GetSkillCanHitPos, GetTargetOhterSidePos, MoveToTarget and
        /// GetTargetBehaviorState dereference it without a null check, so they need a target to be
        /// set first.
        /// </summary>
        public LSEntity curTarget;
        /// <summary>
        /// Latch shared by PlayPerform and PlayPerformByTime: set when the Perform sub-state is
        /// entered and cleared when the perform ends or the entity is hit.
        /// </summary>
        public bool isInPerfermActing;

        #region behaviac 树内部属性定义
        //   定义AIState
        private bool AIState_Approach = false;
        /// <summary>
        /// Apart from their _get/_set accessors, nothing in this class reads or writes the AIState
        /// values.
        /// </summary>
        private bool AIState_Battle = false;
        private bool AIState_NoBattle = false;
        /// <summary>
        /// Starts as Patrol until the tree sets another action.
        /// </summary>
        private NoBattleAction AIState_NoBattleAction = NoBattleAction.Patrol;

        private bool AIState_Wait = false;
        //   定义割盾状态
        public BT_SteadyShieldState curSteadyShieldState = BT_SteadyShieldState.None;



        //   定义参数
        private int Tbl_ApproachAngleMax = 0;
        /// <summary>
        /// Private Tbl_ and Tem_ values are reached only through the _get/_set pairs further down;
        /// the public ones are read and written directly.
        /// </summary>
        private int Tbl_ApproachAngleMin = 0;



        //   定义参数
        public int Tbl_ApproachDist = 0;
        /// <summary>
        /// Every Tbl_ value starts at zero, and no method in this class assigns one.
        /// </summary>
        public int Tbl_ApproachDistMax = 0;
        public int Tbl_ApproachTimeOut = 0;
        public int Tbl_AttackIntervalTime = 0;
        public int Tbl_AttackNumMax = 0;
        public int Tbl_AttackNumMin = 0;
        public int Tbl_AttackStartDelay = 0;
        public int Tbl_AttackTimeOut = 0;
        public int Tbl_BeginAttackWeight = 0;
        public int Tbl_ChangeSideProb = 0;
        private int Tbl_FirstApproachAttackProp = 0;
        public int Tbl_NeedRunDistance = 0;
        public int Tbl_OppoAttackProb = 0;
        public int Tbl_ProvokeProp = 0;
        private int Tbl_RangeComboProb = 0;
        public int Tbl_RestStandTime = 0;
        public int Tbl_RestStandTimeRange = 0;
        public int Tbl_StandActingProp = 0;
        public int Tbl_StandSelectTargetProb = 0;
        public int Tbl_StandTime = 0;
        public int Tbl_StandTimeRange = 0;
        public int Tbl_TargetLastAttackerTime = 0;
        private int Tbl_WalkAroundAngleMax = 0;
        private int Tbl_WalkAroundAngleMin = 0;
        public int Tbl_WalkAroundMax = 0;
        public int Tbl_WalkAroundMin = 0;

        //   定义临时参数
        public int Tem_AppoachRangeX = 0;
        public int Tem_AppoachRangeZ = 0;
        private int Tem_ApproachTime = 0;
        private bool tem_bool = false;
        /// <summary>
        /// GetComboSkills clears this list and refills it in place. A list returned by an earlier
        /// call, or handed in through _set_Tem_ComboSkillList, changes on the next call.
        /// </summary>
        private List<int> Tem_ComboSkillList = new List<int>(0);
        private int Tem_curAttackNum = 0;
        public Vec2 Tem_curMoveOffset = new Vec2();
        public Vec2 Tem_curPos = new Vec2();
        private int Tem_curRaidus = 0;
        private int Tem_curRestTime = 0;
        public int Tem_curSkillId = 0;
        /// <summary>
        /// Mirrors curTarget.PID after FindTarget or SetAttackTarget; FindTarget writes -1 when it
        /// has no target to report.
        /// </summary>
        public int Tem_curTargetPID = 0;
        public Vec2 Tem_curTargetPos = new Vec2();
        private int Tem_Idle2Time = 0;
        public bool Tem_initial = false;
        private int Tem_MaxAttackNum = 0;
        public List<int> Tem_MustUseSkillQueue = new List<int>(0);
        private int Tem_PrimeAttackProb = 0;
        private int Tem_RemainTime = 0;
        private int Tem_StandFrameTime = 0;
        private int Tem_StandTime = 0;
        private Vec2 Tem_WalkAroundPos = new Vec2();
        public int Tem_xMax = 0;
        public int Tem_xMin = 0;
        public int Tem_yMax = 0;
        public int Tem_yMin = 0;
        public int Tem_zMax = 0;
        public int Tem_zMin = 0;

        private string Bha_OpportunityActions = "";
        private string Bha_PrimeActions = "";

        #endregion behaviac 树内部属性定义

        #region behaviac 树内部属性访问
        /// <summary>
        /// Each _set/_get pair below stores or returns its field and does nothing else, so the tree
        /// can reach the private fields.
        /// </summary>
        public void _set_AIState_Approach(bool value)
        {
            AIState_Approach = value;
        }

        public bool _get_AIState_Approach()
        {
            return AIState_Approach;
        }

        public void _set_AIState_Battle(bool value)
        {
            AIState_Battle = value;
        }

        public bool _get_AIState_Battle()
        {
            return AIState_Battle;
        }

        public void _set_AIState_NoBattle(bool value)
        {
            AIState_NoBattle = value;
        }

        public bool _get_AIState_NoBattle()
        {
            return AIState_NoBattle;
        }

        public void _set_AIState_NoBattleAction(NoBattleAction value)
        {
            AIState_NoBattleAction = value;
        }

        public NoBattleAction _get_AIState_NoBattleAction()
        {
            return AIState_NoBattleAction;
        }

        public void _set_AIState_Wait(bool value)
        {
            AIState_Wait = value;
        }

        public bool _get_AIState_Wait()
        {
            return AIState_Wait;
        }

        public void _set_Bha_OpportunityActions(string value)
        {
            Bha_OpportunityActions = value;
        }

        public string _get_Bha_OpportunityActions()
        {
            return Bha_OpportunityActions;
        }

        public void _set_Bha_PrimeActions(string value)
        {
            Bha_PrimeActions = value;
        }

        public string _get_Bha_PrimeActions()
        {
            return Bha_PrimeActions;
        }

        public void _set_Tbl_ApproachAngleMax(int value)
        {
            Tbl_ApproachAngleMax = value;
        }

        public int _get_Tbl_ApproachAngleMax()
        {
            return Tbl_ApproachAngleMax;
        }

        public void _set_Tbl_ApproachAngleMin(int value)
        {
            Tbl_ApproachAngleMin = value;
        }

        public int _get_Tbl_ApproachAngleMin()
        {
            return Tbl_ApproachAngleMin;
        }

        public void _set_Tbl_FirstApproachAttackProp(int value)
        {
            Tbl_FirstApproachAttackProp = value;
        }

        public int _get_Tbl_FirstApproachAttackProp()
        {
            return Tbl_FirstApproachAttackProp;
        }

        public void _set_Tbl_RangeComboProb(int value)
        {
            Tbl_RangeComboProb = value;
        }

        public int _get_Tbl_RangeComboProb()
        {
            return Tbl_RangeComboProb;
        }

        public void _set_Tbl_WalkAroundAngleMax(int value)
        {
            Tbl_WalkAroundAngleMax = value;
        }

        public int _get_Tbl_WalkAroundAngleMax()
        {
            return Tbl_WalkAroundAngleMax;
        }

        public void _set_Tbl_WalkAroundAngleMin(int value)
        {
            Tbl_WalkAroundAngleMin = value;
        }

        public int _get_Tbl_WalkAroundAngleMin()
        {
            return Tbl_WalkAroundAngleMin;
        }

        public void _set_Tem_ApproachTime(int value)
        {
            Tem_ApproachTime = value;
        }

        public int _get_Tem_ApproachTime()
        {
            return Tem_ApproachTime;
        }

        public void _set_tem_bool(bool value)
        {
            tem_bool = value;
        }

        public bool _get_tem_bool()
        {
            return tem_bool;
        }

        /// <summary>
        /// Replaces the list reference rather than copying items, so GetComboSkills then clears and
        /// fills the list the caller passed in.
        /// </summary>
        public void _set_Tem_ComboSkillList(List<int> value)
        {
            Tem_ComboSkillList = value;
        }

        public List<int> _get_Tem_ComboSkillList()
        {
            return Tem_ComboSkillList;
        }

        public void _set_Tem_curAttackNum(int value)
        {
            Tem_curAttackNum = value;
        }

        public int _get_Tem_curAttackNum()
        {
            return Tem_curAttackNum;
        }

        public void _set_Tem_curRaidus(int value)
        {
            Tem_curRaidus = value;
        }

        public int _get_Tem_curRaidus()
        {
            return Tem_curRaidus;
        }

        public void _set_Tem_curRestTime(int value)
        {
            Tem_curRestTime = value;
        }

        public int _get_Tem_curRestTime()
        {
            return Tem_curRestTime;
        }

        public void _set_Tem_Idle2Time(int value)
        {
            Tem_Idle2Time = value;
        }

        public int _get_Tem_Idle2Time()
        {
            return Tem_Idle2Time;
        }

        public void _set_Tem_MaxAttackNum(int value)
        {
            Tem_MaxAttackNum = value;
        }

        public int _get_Tem_MaxAttackNum()
        {
            return Tem_MaxAttackNum;
        }

        public void _set_Tem_PrimeAttackProb(int value)
        {
            Tem_PrimeAttackProb = value;
        }

        public int _get_Tem_PrimeAttackProb()
        {
            return Tem_PrimeAttackProb;
        }

        public void _set_Tem_RemainTime(int value)
        {
            Tem_RemainTime = value;
        }

        public int _get_Tem_RemainTime()
        {
            return Tem_RemainTime;
        }

        public void _set_Tem_StandFrameTime(int value)
        {
            Tem_StandFrameTime = value;
        }

        public int _get_Tem_StandFrameTime()
        {
            return Tem_StandFrameTime;
        }

        public void _set_Tem_StandTime(int value)
        {
            Tem_StandTime = value;
        }

        public int _get_Tem_StandTime()
        {
            return Tem_StandTime;
        }

        public void _set_Tem_WalkAroundPos(Vec2 value)
        {
            Tem_WalkAroundPos = value;
        }

        public Vec2 _get_Tem_WalkAroundPos()
        {
            return Tem_WalkAroundPos;
        }
        #endregion behaviac 树内部属性访问

        /// <summary>
        /// finish the event and reset all these switches
        /// </summary>
        public bool _isDestinationReached = false;
        /// <summary>
        /// Each SetDestination method sets one of these flags to record how the last move ended.
        /// OnCommonMove clears all four when it starts a new move, so they describe only the most
        /// recent move.
        /// </summary>
        public bool _isDestinationUnreachable = false;
        public bool _isDestinationBreak = false;
        public bool _isDestinationNoWay = false;

        /// <summary>
        /// DoMove sets this around its TryFindPath call; while it is set, SetDestinationBreak
        /// returns without doing anything, so a Break result reported during that call is ignored.
        /// </summary>
        private bool lockMsgEvent = false;

        /// <summary>
        /// BT_SUCCESS means no move is in progress. OnCommonMove starts a move only from this value
        /// or when the destination changes, and sets BT_RUNNING. The SetDestination methods, and
        /// leaving the MOVE/LockPath states, set it back to BT_SUCCESS.
        /// </summary>
        public behaviac.EBTStatus curMoveState = behaviac.EBTStatus.BT_SUCCESS;

        /// <summary>
        /// Filled by ActiveAttackDelay from the attack interval attribute after each successful
        /// skill request; nothing in this class counts it down.
        /// </summary>
        public int attackDelay = 0;
        /// <summary>
        /// Vec2.y becomes the LSVector z and the height is 0. CheckCanMoveToPos then checks bounds,
        /// blocking, terrain height and a path, in that order.
        /// </summary>
        public bool CanMoveTo(Vec2 targetPos)
        {
            if (curEntity == null) return false;
            LSVector endPos = new LSVector(targetPos.x, 0, targetPos.y);
            return CheckCanMoveToPos(endPos);
        }

        /// <summary>
        /// Adds an independent random amount from Range(0, r) to both x and z, so the point only
        /// moves toward +x/+z. Only that one sampled point is tested, so false says nothing about
        /// other points in the range.
        /// </summary>
        public bool CanMoveToRange(Vec2 targetPos, int r)
        {
            if (curEntity == null) return false;
            LSVector endPos = new LSVector(targetPos.x, 0, targetPos.y);
            endPos.x += curEntity.EntityWorld.GameRandom.Range(0, r);
            endPos.z += curEntity.EntityWorld.GameRandom.Range(0, r);

            return CheckCanMoveToPos(endPos);
        }

        /// <summary>
        /// The id must be in the entity's skill list and resolve to a skill. Only active skills are
        /// checked with CheckFinalUsable; any other skill type counts as usable. A null LsSkill
        /// gives false, but curEntity itself must not be null.
        /// </summary>
        public bool CanSkillUse(int skillId)
        {
            LSSkill skill = curEntity.LsSkill;
            if (skill == null) return false;

            //技能是否匹配
            List<int> skills = skill.GetSkillList();
            if (!skills.Contains(skillId)) return false;

            LSBaseSkill baseSkill = skill.GetSkill(skillId);
            if (baseSkill == null) return false;

            LSActiveSkill actSkill = baseSkill as LSActiveSkill;
            if (actSkill != null && !actSkill.CheckFinalUsable(false, false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 前提是已取到目标
        /// </summary>
        /// <param name="skillid"></param>
        /// <returns></returns>
        public bool CheckInSkillRange(int skillid)
        {
            SkillTemplateData templateData = DataLayer.Instance.skillTplata;
            XplSkillTemplateNew.StructSkillTemplateNew skillData = null;
            // Without template data the method falls through to false.
            if (templateData.GetSkillData(skillid, 1, ref skillData))
            {
                int iRangeMinX = skillData.m_nRangeMinX;
                int iRangeMaxX = skillData.m_nRangeMaxX;
                // Y limits are halved here, unlike IsTargetInSkillRange, which passes them to
                // CanShotTarget as configured.
                int iRangeMinY = skillData.m_nRangeMinY / 2;
                int iRangeMaxY = skillData.m_nRangeMaxY / 2;
                if (curTarget != null)
                {
                    iRangeMaxX += (int)curTarget.Attribute.GetAttr(AttrID.DEF_ATTRID_BODYSIZE_X) * curGame.GroundPickManager.PickX;
                    LSVector posSelf = curEntity.Transform.Pos;
                    LSVector posTarget = curTarget.Transform.Pos;
                    // Distances are per axis, so the accepted area is a rectangle band around the
                    // target, not a circle.
                    int curRangeX = (int)LSMathUtil.Abs(posSelf.x - posTarget.x);
                    int curRangeZ = (int)LSMathUtil.Abs(posSelf.z - posTarget.z);

                    // 留一个坐标误差（为了和客户端相似）
                    iRangeMinX = iRangeMinX - curGame.GroundPickManager.PickX;
                    if (iRangeMinX < 0) iRangeMinX = 0;
                    iRangeMaxX = iRangeMaxX + curGame.GroundPickManager.PickX;

                    iRangeMinY = iRangeMinY - curGame.GroundPickManager.PickY;
                    if (iRangeMinY < 0) iRangeMinY = 0;
                    iRangeMaxY = iRangeMaxY + curGame.GroundPickManager.PickY;

                    if (curRangeX >= iRangeMinX && curRangeX <= iRangeMaxX
                        && curRangeZ >= iRangeMinY && curRangeZ <= iRangeMaxY)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void ClearSkillCD(int skillId)
        {
            curEntity.LsSkill.ResetSkillCD(skillId);
        }

        /// <summary>
        /// Ignores Times and reports BT_INVALID on every call.
        /// </summary>
        public Behavac.EBTStatus DefaultIdle(int Times)
        {
            /// 默认是待机状态
            return Behavac.EBTStatus.BT_INVALID;
        }

        /// <summary>
        /// Pass-through to the behaviour tree action on the entity.
        /// </summary>
        public int DeQueueHighPrioritySkill()
        {
            return curEntity.AIBehaviorTree.behaviorTreeAction.DeQueueHighPrioritySkill();
        }

        /// <summary>
        /// Turns toward curTarget and reports success at once; it never waits.
        /// </summary>
        public Behavac.EBTStatus FaceTarget()
        {
            FaceTargetMethod(true);
            return Behavac.EBTStatus.BT_SUCCESS;
        }

        /// <summary>
        /// 找寻目标
        /// </summary>
        /// <returns></returns>
        public int FindTarget()
        {
            if (curEntity != null)
            {
                bool bHasTarget = PositionClosestEntitys();
                if (!bHasTarget) PositionClosestPits();
                if (curTarget == null)
                {
                    Tem_curTargetPID = -1;
                    return -1;
                }
                else
                {
                    Tem_curTargetPID = curTarget.PID;
                    return curTarget.PID;
                }
            }

            return -1;
        }

        /// <summary>
        /// Integer arithmetic truncates. Example with a rate of 30: 45 frames gives 45 * 1000 / 30
        /// = 1500 ms, while 1 frame gives 33.
        /// </summary>
        public int FrameToTime(int frame)
        {
            return frame * 1000 / LSDefine.LS_FRAME_RATE;
        }
        /// <summary>
        /// 自身与目标的角度
        /// </summary>
        /// <returns></returns>
        public int GetAngleSelfToTarget()
        {
            int angle = LSAccurateTrigon.CalAngle(curEntity.Transform.Pos - curTarget.Transform.Pos);
            return angle;
        }

        /// <summary>
        /// 获取位置偏移， 以当前怪面向方向水平一段距离范围内
        /// </summary>
        /// <returns></returns>
        public Vec2 GetApproachOffset(int xMin, int xMax, int yMin, int yMax)
        {
            Vec2 vec = new Vec2();
            LSEntity target = curTarget;
            if (target == null)
            {
                vec.x = 0;
                vec.y = 0;
                return vec;
            }

            LSVector self = curEntity.Transform.Pos;
            LSVector oppo = target.Transform.Pos;

            bool faceLeft = self.x - oppo.x > 0;//目标在怪物左边
            bool faceDown = self.z - oppo.z > 0;//目标在怪物上边

            //在配置范围内取一个值
            long x = curEntity.EntityWorld.GameRandom.Range(xMin, xMax);
            // The x and z draws are independent, so the offset fills a rectangle rather than a
            // ring.
            long z = curEntity.EntityWorld.GameRandom.Range(yMin, yMax);

            long tmpX = x;
            long tmpZ = z;

            if (!faceLeft) tmpX *= -1; // 当目标在怪物左面时x < 0 则怪应该在目标的右边 x > 0

            // Same mirroring for z: the offset keeps the sign of this entity's z relative to the
            // target.
            if (!faceDown) tmpZ *= -1;

            // Levels the target to this entity's height so the distance below is measured in the
            // ground plane only.
            oppo.y = self.y;

            //计算出接近的坐标
            LSVector offsetTarget = new LSVector(tmpX, 0, tmpZ) + oppo;
            int dis = (int)LSVector.Magnitude(offsetTarget - self);

            //是否过近，大于1米
            if (dis < 100)
            {
                //xMin, xMax之间再取一个绝对值在xMin, xMax之间的值
                if (LSMathUtil.Abs(x - xMin) < LSMathUtil.Abs(x - xMax))
                {
                    // Example: xMin 100, xMax 300, x 120: |120-100| = 20 is less than |120-300| =
                    // 180, so tmpX becomes (120+300)/2 = 210, the midpoint toward the farther
                    // bound. tmpZ keeps its first, mirrored value.
                    tmpX = (long)(x + xMax) / 2;
                }
                else
                {
                    tmpX = (long)(x + xMin) / 2;
                }

                if (!faceLeft) tmpX *= -1;//同上

                //计算出接近的坐标
                offsetTarget = new LSVector(tmpX, 0, tmpZ) + oppo;
                long height = 0;
                // Only this adjusted point is tested against the walkable bounds; the height
                // output is not used further.
                bool inGroundPick = curGame.GroundPickManager.PointInBoundH(offsetTarget.x, offsetTarget.z, ref height);
                // If that point is outside the walkable bounds, the offset falls back to (xMin,
                // yMin) mirrored. That result is target plus offset like the other branches.
                if (!inGroundPick) //还是太近没办法
                {
                    tmpX = xMin;
                    tmpZ = yMin;
                    if (!faceLeft) tmpX = -tmpX;
                    if (!faceDown) tmpZ *= -1;

                    offsetTarget = new LSVector(tmpX, 0, tmpZ) + oppo;
                }
            }

            // Truncates the fixed-point coordinates to int; Vec2.y carries z.
            vec.x = (int)offsetTarget.x;
            vec.y = (int)offsetTarget.z;

            return vec;
        }

        /// <summary>
        /// Makes up to three attempts to find a point on a circle of wanderDistanceRange around the
        /// target that TestCanGo accepts. Returns an offset relative to the target, not a world
        /// position. If all three attempts fail, the last offset is returned anyway.
        /// </summary>
        public Vec2 GetAxisPos(int wanderDistanceRange, int from, int to)
        {
            // 随机生成一圈坐标
            bool invalidPos = true;
            int time = 3;

            Vec2 v = new Vec2();
            while (invalidPos && time > 0)
            {
                int angle;
                // When from > to the arc wraps past 0. Example: from 300, to 60 draws from
                // 300..420, and % 360 maps 360..420 to 0..60.
                if (from <= to)
                {
                    angle = curEntity.EntityWorld.GameRandom.Range(from, to);
                }
                else
                {
                    angle = (curEntity.EntityWorld.GameRandom.Range(from, to + 360) % 360);
                }

                // A long keeps Cos(angle) * distance from overflowing int, since the trig values
                // are scaled by 10000, as the divisions show.
                long dis = (long)wanderDistanceRange;

                v.x = (int)(LSAccurateTrigon.Cos(angle) * dis / 10000);
                v.y = (int)(LSAccurateTrigon.Sin(angle) * dis / 10000);

                LSVector tarPos = new LSVector(curTarget.Transform.Pos.x + v.x, curTarget.Transform.Pos.y, curTarget.Transform.Pos.z + v.y);

                invalidPos = !curGame.GroundPickManager.TestCanGo(ref tarPos);

                time--;
            }
            return v;
        }

        /// <summary>
        /// 获取以目标id为中心，半径为wanderDistanceRange，angle角度的坐标
        /// </summary>
        /// <param name="radius"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public Vec2 GetAxisPosByAngle(int radius, int angle)
        {
            Vec2 pos = new Vec2();
            angle = (angle + 360) % 360;
            pos.x = -(LSAccurateTrigon.Cos(angle) * radius / 10000);
            pos.y = (LSAccurateTrigon.Sin(angle) * radius) / 10000;

            return pos;
        }

        /// <summary>
        /// 根据技能距离和百分比获取最佳攻击位置
        /// </summary>
        /// <param name="skillid"></param>
        /// <param name="minAttackDisRatio"></param>
        /// <param name="maxAttackDisRatio"></param>
        /// <returns></returns>
        public Vec2 GetBestAttackPosition(int skillid, int minAttackDisRatio, int maxAttackDisRatio)
        {
            LSVector bestRange;
            GetSkillAttackBestRange(skillid, minAttackDisRatio, maxAttackDisRatio, out bestRange);

            LSVector endPos = GetAttackPosition(bestRange);
            return new Vec2 { x = (int)endPos.x, y = (int)endPos.z };
        }

        /// <summary>
        /// Empties the shared scratch list before RandomComboSkill fills it, and returns that same
        /// instance.
        /// </summary>
        public List<int> GetComboSkills()
        {
            Tem_ComboSkillList.Clear();
            curEntity.GetComponent<LSBehaviorTree>().behaviorTreeAction.RandomComboSkill(ref Tem_ComboSkillList);
            return Tem_ComboSkillList;
        }

        /// <summary>
        /// 获取自身的位置
        /// </summary>
        /// <returns></returns>
        public Vec2 GetCurPos()
        {
            Vec2 pos = new Vec2();
            pos.x = 0;
            pos.y = 0;

            if (curEntity != null)
            {
                pos.x = (int)curEntity.Transform.Pos.x;
                pos.y = (int)curEntity.Transform.Pos.z;
            }
            return pos;
        }
        /// <summary>
        /// Returns (0,0) with no target, which can't be told apart from a target standing at the
        /// origin; IsCurTargtNull answers that instead.
        /// </summary>
        public Vec2 GetCurTargetPos()
        {
            Vec2 vec = new Vec2();
            vec.x = 0;
            vec.y = 0;
            if (curTarget != null)
            {
                vec.x = (int)curTarget.Transform.Pos.x;
                vec.y = (int)curTarget.Transform.Pos.z;
            }

            return vec;
        }

        /// <summary>
        /// 获取远离目标的距离
        /// </summary>
        /// <returns></returns>
        public Vec2 GetEscpaeOffset(int x, int y)
        {
            Vec2 vec = new Vec2();
            LSEntity target = curTarget;
            if (target == null)
            {
                vec.x = 0;
                vec.y = 0;
                return vec;
            }

            LSVector self = curEntity.Transform.Pos;
            LSVector oppo = target.Transform.Pos;

            bool faceLeft = self.x - oppo.x > 0;//目标在自身左边
            bool faceDown = self.z - oppo.z > 0;//目标在自身上边

            if (!faceLeft) x = -x;

            if (!faceDown) y *= -1;

            oppo.y = self.y;

            //计算出接近的坐标
            LSVector offsetTarget = new LSVector(x, 0, y);

            LSVector endPoint = curGame.GroundPickManager.FormatWalkBoundVec(offsetTarget);

            vec.x = (int)endPoint.x;
            vec.y = (int)endPoint.z;
            return vec;
        }

        /// <summary>
        /// Throws NullReferenceException on a null list, like any List.Count access.
        /// </summary>
        public int GetIntArrayLength(List<int> intArray)
        {
            return intArray.Count;
        }

        /// <summary>
        /// Returns an offset, not a world position; randLoc only moves the sample's x/y into x/z
        /// and back out.
        /// </summary>
        public Vec2 GetLoiterPos(int loiterDistanceRange)
        {

            Vec2 pos = new Vec2();
            // 随机生成一圈坐标
            LSVector2 random = curEntity.EntityWorld.GameRandom.insideUnitCircle;
            // The unit-circle sample (fixed point, radius LSVector.UNIT) is scaled by independent
            // random radii on each axis, within [0, range).
            random.x = random.x * curEntity.EntityWorld.GameRandom.Range(0, loiterDistanceRange) / LSVector.UNIT;
            random.y = random.y * curEntity.EntityWorld.GameRandom.Range(0, loiterDistanceRange) / LSVector.UNIT;

            LSVector randLoc = new LSVector(random.x, 0, random.y);

            Vec2 v = new Vec2();
            v.x = (int)(randLoc.x);
            v.y = (int)(randLoc.z);

            return v;
        }

        /// <summary>
        /// Reflects this entity's x across the target's x and keeps its own z. Example: self x 100,
        /// target x 400 gives selfDistX 300 and a point at x 700.
        /// </summary>
        public Vec2 GetOtherSideWalkAroundPos()
        {

            long selfDistX = curTarget.Transform.Pos.x - curEntity.Transform.Pos.x;
            int eneyX = (int)(curTarget.Transform.Pos.x + selfDistX);
            return new Vec2 { x = eneyX, y = (int)curEntity.Transform.Pos.z };
        }

        public BehaviorStateEnum GetSelfBehaviorState()
        {
            return GetEntityBehaviorState(curEntity);
        }
        /// <summary>
        /// 获取当前技能的 距离
        /// </summary>
        /// <param name="skillid"></param>
        /// <returns></returns>
        public int GetSkillDistance(int skillid)
        {
            LSVector bestRange;
            if (curEntity.AISystem.GetSkillAttackBestRange(skillid, out bestRange))
            {
                return (int)bestRange.magnitude;
            }

            return 0;
        }

        /// <summary>
        /// 获取可以击中目标的随机坐标
        /// </summary>
        /// <param name="skillid"></param>
        /// <returns></returns>
        public Vec2 GetSkillCanHitPos(int skillid)
        {
            SkillTemplateData templateData = DataLayer.Instance.skillTplata;
            XplSkillTemplateNew.StructSkillTemplateNew skillData = null;
            if (templateData.GetSkillData(skillid, 1, ref skillData))
            {
                int iRangeMinX = skillData.m_nRangeMinX;
                int iRangeMaxX = skillData.m_nRangeMaxX;
                int iRangeMinY = skillData.m_nRangeMinY / 2;

                int iRangeMaxY = skillData.m_nRangeMaxY / 2;
                LSVector posSelf = curEntity.Transform.Pos;
                LSVector posTarget = curTarget.Transform.Pos;
                bool bFacingLeft = posSelf.x - posTarget.x > 0;
                bool bFacingDown = posSelf.z - posTarget.z > 0;
                long iRandomRange = curEntity.EntityWorld.GameRandom.Range(iRangeMinX, iRangeMaxX);
                long iRandomYRange = curEntity.EntityWorld.GameRandom.Range(iRangeMinY, iRangeMaxY);
                iRandomRange = iRandomRange + curTarget.Attribute.GetAttr(AttrID.DEF_ATTRID_BODYSIZE_X) * curGame.GroundPickManager.PickX;

                long tmpiRandomRangeFowX = iRandomRange;
                long tmpiRandomRangeFowZ = iRandomYRange;

                if (!bFacingLeft) tmpiRandomRangeFowX = -tmpiRandomRangeFowX;

                if (!bFacingDown) tmpiRandomRangeFowZ *= -1;


                return LSVectorToVec2(new LSVector(tmpiRandomRangeFowX, 0, tmpiRandomRangeFowZ) + posTarget);

                //《 怪物：分布是范围在 怪物X最小距离和X最大距离之间，分布在怪物 的面向方向，X轴最大距离加上目标X轴宽度的范围内的某一点。
                //     （原因：X最大距离是技能一距离，而目标的长度从头顶到脚底从另外一端看就是宽度了，体型大的怪物它的宽度会比X最大距离大，这样就存在实际上移动过去一定是离目标过近的问题（比如格斗）
            }

            return new Vec2();
        }

        /// <summary>
        /// Writes curSteadyShieldState instead of returning a value, so callers read the field
        /// after calling this.
        /// </summary>
        public void GetSteadyShieldState()
        {
            curSteadyShieldState = (BT_SteadyShieldState)curEntity.SteadyShieldComp.CurSteadyShieldState();
        }
        public BehaviorStateEnum GetTargetBehaviorState()
        {
            return GetEntityBehaviorState(curTarget);
        }
        /// <summary>
        /// Distance is the 3D magnitude truncated to int; 0 when there is no target.
        /// </summary>
        public int GetTargetDistance()
        {
            if (curTarget == null) return 0;

            int distance = (int)(curTarget.Transform.Pos - curEntity.Transform.Pos).magnitude;

            return Math.Abs(distance);
        }

        /// <summary>
        /// 根据目标位置获取目标相对的另外一边的位置
        /// </summary>
        /// <returns></returns>
        public Vec2 GetTargetOhterSidePos(int radius)
        {
            float tanValue = (float)Math.Tan(120d);/// 半圆心角的正切值

            int rangeX = curEntity.EntityWorld.GameRandom.Range(0, radius);

            int rangeZ = curEntity.EntityWorld.GameRandom.Range(0, (int)(tanValue * rangeX));

            LSVector currentPos = curTarget.Transform.Pos;

            currentPos.x += rangeX;
            currentPos.z += rangeZ;

            return LSVectorToVec2(currentPos);
        }

        /// <summary>
        /// A random point around targetPos, minR to maxR units (LSVector.UNIT each) from it; the
        /// monster always switches sides: each pick is on the other side (z) of the target than the
        /// one before.
        /// </summary>
        public Vec2 GetTargetRandomPos(int minR, int maxR, Vec2 targetPos)
        {
            Vec2 vec = new Vec2();

            /// 由于point的MoveTo未实现
            /// 因此目前先期页面阶段确认随机点的可达性，且怪物始终换侧走。
            changeSkillFoward = changeSkillFoward > 0 ? -1 : 1;

            // A (0,0) sample has no direction to normalise, so it is replaced by straight +z.
            // Taking |y| keeps the raw offset on the +z half, and the side is then chosen by
            // changeSkillFoward.
            LSVector2 random = curEntity.EntityWorld.GameRandom.insideUnitCircle;
            LSVector offset = random.x == 0 && random.y == 0 ? new LSVector(0, 0, 1) : new LSVector(random.x, 0, Math.Abs(random.y));
            // Length is drawn from Range(minR, maxR + 1) scaled by LSVector.UNIT. Example: minR 2,
            // maxR 4 calls Range(2, 5) and multiplies the result by UNIT.
            offset.Normalize(curEntity.EntityWorld.GameRandom.Range(minR, maxR + 1) * LSVector.UNIT);

            vec.x = targetPos.x + (int)offset.x;
            // changeSkillFoward flips on every call: starting from 0 it becomes 1, then -1, then
            // 1, so successive picks alternate in z.
            vec.y = targetPos.y + changeSkillFoward * (int)offset.z;

            return vec;
        }

        /// <summary>
        /// 获取游荡坐标
        /// </summary>
        /// <param name="wanderDistanceRange"></param>
        /// <returns></returns>
        public Vec2 GetWanderPos(int wanderDistanceRange)
        {
            // 随机生成一圈坐标
            LSVector2 random = curEntity.EntityWorld.GameRandom.insideUnitCircle;

            int tWanderDistanceRange = wanderDistanceRange;
            random.x = random.x * curEntity.EntityWorld.GameRandom.Range(0, tWanderDistanceRange) / LSVector.UNIT;
            random.y = random.y * curEntity.EntityWorld.GameRandom.Range(0, tWanderDistanceRange) / LSVector.UNIT;

            return LSVector2ToVec2(random);
        }

        public bool IsCurTargtNull()
        {
            return curTarget == null;
        }

        public bool IsExistHighPrioritySkill()
        {
            return curEntity.AIBehaviorTree.behaviorTreeAction.IsExistHighPrioritySkill();
        }

        public bool IsHasSteadyShield()
        {
            // A steady shield needs template data, shield data, and a start skill id above 0.
            if (curEntityTplData == null || curEntityTplData.cSteadyShieldData == null) return false;
            if (!(curEntityTplData.nSteadyShieldStartSkill > 0)) return false;
            return true;
        }

        public bool IsInSleep()
        {
            if (curEntity.Behavior.StateMain.CurSubState.StateID == (int)LSEntityStateType.Sleep)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null target counts as neither. Otherwise god mode, an active count protection or its
        /// protected time each give true; missing components are skipped.
        /// </summary>
        public bool IsTargetGodOrProtected()
        {
            if (curTarget == null) return false;

            if(curTarget.GodComp != null && curTarget.GodComp.IsGod()) return true;

            if (curTarget.CountProtectComp != null)
            {
                if (curTarget.CountProtectComp.IsProtect() || curTarget.CountProtectComp.IsInProtectedTime()) return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the entity by PID with a linear scan; an unknown PID gives null, and CanShotTarget
        /// then returns false. The Y range is passed unhalved.
        /// </summary>
        public bool IsTargetInSkillRange(int entityPID, int skillID)
        {

            LSEntity target = FindEntityWithPID(entityPID);

            SkillTemplateData templateData = DataLayer.Instance.skillTplata;
            XplSkillTemplateNew.StructSkillTemplateNew skillData = null;
            if (templateData.GetSkillData(skillID, 1, ref skillData))
            {
                if (CanShotTarget(skillData.m_nRangeMinX, skillData.m_nRangeMaxX, skillData.m_nRangeMinY, skillData.m_nRangeMaxY, target))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves to target.
        /// </summary>
        public Behavac.EBTStatus MoveTo(Vec2 pos, Vec2 offset, PaceType paceType, bool faceTarget)
        {
            LSVector vector = new LSVector(pos.x, 0, pos.y);
            LSVector offsetV = new LSVector(offset.x, 0, offset.y);
            targetPos = vector;
            LSPace pace = LSPace.Default;
            if (paceType == PaceType.Run) pace = LSPace.Run;
            else if (paceType == PaceType.Walk) pace = LSPace.Walk;

            LSVector destPos = vector + offsetV;

            OnCommonMove(destPos, faceTarget, pace, false);
            return curMoveState;
        }

        /// <summary>
        /// 随机范围移动
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="range"></param>
        /// <param name="pace"></param>
        /// <param name="faceTarget"></param>
        /// <returns></returns>
        public Behavac.EBTStatus MoveToRange(Vec2 pos, Vec2 range, PaceType pace, bool faceTarget)
        {
            LSVector vector = new LSVector(pos.x, 0, pos.y);
            targetPos = vector;
            int rX = curEntity.EntityWorld.GameRandom.Range(0, range.x);
            int rZ = curEntity.EntityWorld.GameRandom.Range(0, range.y);
            LSVector randomXZ = new LSVector(rX, 0, rZ);
            LSPace curPace = LSPace.Default;
            if (pace == PaceType.Run) curPace = LSPace.Run;
            else if (pace == PaceType.Walk) curPace = LSPace.Walk;

            LSVector destPos = vector + randomXZ;
            OnCommonMove(destPos, faceTarget, curPace, false);
            return curMoveState;

        }

        /// <summary>
        /// Moves to target.
        /// </summary>
        public Behavac.EBTStatus MoveToTarget(Vec2 offset, PaceType paceType, bool faceTarget)
        {
            LSVector targerVector = curTarget.Transform.Pos;
            LSVector offsetV = new LSVector(offset.x, 0, offset.y);
            LSVector distancePos = targerVector - targetPos;

            LSPace pace = LSPace.Default;
            if (paceType == PaceType.Run) pace = LSPace.Run;
            else if (paceType == PaceType.Walk) pace = LSPace.Walk;

            LSVector destPos = targerVector + offsetV;

            if (LMathf.Abs((float)distancePos.x) + LMathf.Abs((float)distancePos.z) > 5000f)
            {
                // Setting BT_SUCCESS makes OnCommonMove treat this as a new move, clearing the
                // queued path and outcome flags.
                curMoveState = Behavac.EBTStatus.BT_SUCCESS;
                targetPos = targerVector;
            }

            OnCommonMove(destPos, faceTarget, pace, false);
            return curMoveState;
        }

        /// <summary>
        /// 播放自定义表现
        /// </summary>
        public Behavac.EBTStatus PlayPerform(string PerformName)
        {
            if (curEntity.Behavior.BeHitState)
            {
                isInPerfermActing = false;
                return Behavac.EBTStatus.BT_FAILURE;
            }

            if (!isInPerfermActing)
            {
                isInPerfermActing = true;
                curEntity.Behavior.GotoSubState(LSEntityStateType.Perform, PerformName);
                return Behavac.EBTStatus.BT_RUNNING;
            }

            if (curEntity.Behavior.StateMain.GetSubStateID() == (int)LSEntityStateType.Perform
                && curEntity.BehaviorData.CurActing != null
                && curEntity.BehaviorData.CurActing.ActingName == PerformName)
            {
                return Behavac.EBTStatus.BT_RUNNING;
            }

            isInPerfermActing = false;
            return Behavac.EBTStatus.BT_SUCCESS;
        }

        /// <summary>
        /// 播放自定义表现
        /// </summary>
        public Behavac.EBTStatus PlayPerformByTime(string perfoemName, int timeMS)
        {
            if (curEntity.Behavior.BeHitState)
            {
                isInPerfermActing = false;
                return Behavac.EBTStatus.BT_FAILURE;
            }

            if (!isInPerfermActing)
            {
                isInPerfermActing = true;
                timeMS = (timeMS * LSDefine.LS_FRAME_RATE) / 1000;
                curEntity.Behavior.GotoSubState(LSEntityStateType.Perform, perfoemName, timeMS);
                return Behavac.EBTStatus.BT_RUNNING;
            }

            if (curEntity.Behavior.StateMain.GetSubStateID() == (int)LSEntityStateType.Perform
                && curEntity.BehaviorData.CurActing != null
                && curEntity.BehaviorData.CurActing.ActingName == perfoemName)
            {
                return Behavac.EBTStatus.BT_RUNNING;
            }

            isInPerfermActing = false;
            return Behavac.EBTStatus.BT_SUCCESS;
        }

        /// <summary>
        /// While asleep it sends EvDizzyAction to its own state machine on every tick and reports
        /// running. During SleepWakeUp it keeps running, and in any other state it reports success.
        /// </summary>
        public Behavac.EBTStatus PlayWakeUpAct()
        {
            if (curEntity.Behavior.StateMain.CurSubState.StateID == (int)LSEntityStateType.Sleep)
            {
                curEntity.Behavior.StateMain.ProcessMsg((int)DefStateEvt.EvDizzyAction, MsgDispatchDir.MSG_DISPATCH_TO_SELF, null);
                return Behavac.EBTStatus.BT_RUNNING;
            }

            if (curEntity.Behavior.StateMain.CurSubState.StateID == (int)LSEntityStateType.SleepWakeUp)
            {
                return Behavac.EBTStatus.BT_RUNNING;
            }

            return Behavac.EBTStatus.BT_SUCCESS;
        }

        /// <summary>
        /// Parses "id;prob|id;prob" with quotes removed, storing prob*100 truncated as a weight and
        /// skipping entries without exactly two parts. Example: "101;0.3|102;0.7" gives weights 30
        /// and 70, total 100. A draw r picks the first entry whose running total is at least r, so
        /// r 30 picks 101 and r 31 picks 102. With no valid entries the id stays 0.
        /// </summary>
        public int PrepareRandomSkill(string randomString)
        {
            List<BehaviorActionData> skillCfg = new List<BehaviorActionData>();

            List<int> skillIDIndex = new List<int>();

            //根据随机库配置准备技能数据
            string[] elems = randomString.Replace("\"", "").Split('|');
            int totalProbability = 0;
            foreach (var elem in elems)
            {
                BehaviorActionData a = new BehaviorActionData();
                string[] e = elem.Split(';');
                if (e != null && e.Length == 2)
                {
                    a.skillid = int.Parse(e[0]);
                    // float.Parse and int.Parse without a culture use the current culture and
                    // throw on malformed numbers.
                    a.Probability = (int)(float.Parse(e[1]) * 100);
                    skillCfg.Add(a);
                    totalProbability += a.Probability;
                    skillIDIndex.Add(int.Parse(e[0]));
                }
            }

            //随机选取结果
            int r = curEntity.EntityWorld.GameRandom.Range(0, totalProbability);
            int tRange = 0;
            int tSkillId = 0;
            for (int i = 0; i < skillCfg.Count; i++)
            {
                if (i == 0) tRange = skillCfg[i].Probability;
                else tRange += skillCfg[i].Probability;

                if (r > tRange)
                {
                    continue;
                }

                tSkillId = skillCfg[i].skillid;

                break;
            }

            //如果选择的技能不在cd，则再随机一次发放技能，否则重新Tick一次行为树
            bool usable = CanSkillUse(tSkillId);
            // If the drawn skill can't be used, it is removed from the candidates (first
            // occurrence only). A uniform pick is then made among the other usable ids, with -1
            // when none is usable.
            if (!usable)
            {
                skillIDIndex.Remove(tSkillId);
                List<int> useableSklID = new List<int>();
                foreach (int skillid in skillIDIndex)
                {
                    if (CanSkillUse(skillid))
                    {
                        useableSklID.Add(skillid);
                    }
                }


                int r1 = curEntity.EntityWorld.GameRandom.Range(0, useableSklID.Count);
                if (r1 < useableSklID.Count)
                {
                    return useableSklID[r1];
                }
                else
                {
                    return -1;
                }
            }

            return tSkillId;
        }

        public uint RefreshSkillVector(int skillID, Vec2 pos)
        {
            return 0;
        }


        /// <summary>
        /// Linear scan by PID. With no match, curTarget and Tem_curTargetPID keep their earlier
        /// values.
        /// </summary>
        public void SetAttackTarget(int entityPID)
        {
            LSEntityCollection entityCollection = curEntity.EntityWorld.EntityCollection;
            List<LSEntity> entityList = entityCollection.EntityList;
            LSEntity target = null;
            foreach (LSEntity e in entityList)
            {
                if (e.PID == entityPID)
                {
                    target = e;
                    curTarget = target;
                    Tem_curTargetPID = curTarget.PID;
                    break;
                }
            }
        }

        /// <summary>
        /// Works across ticks. When the last skill finished (success or failure) it requests
        /// skillId and sets BT_RUNNING; otherwise the argument is ignored and the running skill is
        /// only polled. Success is reported once UsingSkillID returns to SKL_INVALID. Being hit
        /// reports failure at once.
        /// </summary>
        public Behavac.EBTStatus UseSkill(int skillId)
        {
            if (curEntity.Behavior.BeHitState)
            {
                curSkillState = Behavac.EBTStatus.BT_FAILURE;
                return curSkillState;
            }

            // 先用普通攻击
            if (curSkillState == Behavac.EBTStatus.BT_SUCCESS || curSkillState == Behavac.EBTStatus.BT_FAILURE)
            {
                // Clearing lastAttacker keeps a hit from before this skill from breaking it in
                // UseSkillUpdate.
                if (lastAttacker != null) lastAttacker = null;

                curSkillState = Behavac.EBTStatus.BT_RUNNING;
                CommonUseSkill(skillId);
                if (curSkillState == Behavac.EBTStatus.BT_FAILURE) // CommonUseSkill 用技能失败
                {
                    return curSkillState;
                }
            }

            // 强化技能释放中
            UseSkillUpdate(false);
            // 技能释放结束
            if (curEntity.LsSkill.ComponentData.UsingSkillID == GlobleDefine.SKL_INVALID)
            {
                curSkillState = Behavac.EBTStatus.BT_SUCCESS;
            }

            return curSkillState;
        }

        public Behavac.EBTStatus UseSteadyShieldEndSkill()
        {
            // Needs curEntityTplData set; the template's end skill goes through the normal
            // UseSkill flow.
            return UseSkill(curEntityTplData.nSteadyShieldEndSkill);
        }

        public Behavac.EBTStatus UseSteadyShieldStartSkill()
        {
            return UseSkill(curEntityTplData.nSteadyShieldStartSkill);
        }

        #region a_option标签找参数
        /// <summary>
        /// BTParamId 0 answers 0 without consulting the base class. Otherwise a key that is a
        /// column of the entity parameter table is read from row BTParamId, and any other key goes
        /// to BaseAgent.
        /// </summary>
        public override int _GetIntValue(string ParamKey)
        {
            if (BTParamId == 0)
            {
                return 0;
            }

            if (tablemgr.Instance.g_oTblTBParam_Entity.keyList.Contains(ParamKey))
            {
                var paramValue = tablemgr.Instance.g_oTblTBParam_Entity.Get(BTParamId);

                return paramValue.getIntValue(ParamKey);
            }

            return base._GetIntValue(ParamKey);
        }

        /// <summary>
        /// Same lookup order as _GetIntValue, with "" instead of 0 when BTParamId is 0.
        /// </summary>
        public override string _GetStringValue(string ParamKey)
        {
            if (BTParamId == 0)
            {
                return "";
            }

            if (tablemgr.Instance.g_oTblTBParam_Entity.keyList.Contains(ParamKey))
            {
                var paramValue = tablemgr.Instance.g_oTblTBParam_Entity.Get(BTParamId);

                return paramValue.getStringValue(ParamKey);
            }

            return base._GetStringValue(ParamKey);
        }
        #endregion a_option标签找参数
        /// <summary>
        /// When this entity's x is less than the target's, FaceRight is set false; when it is equal
        /// or greater, FaceRight is set true. IsFacing uses the same convention.
        /// </summary>
        public void FaceTargetMethod(bool bFace)
        {
            if (bFace == false)
                return;

            //right
            if (curEntity.Transform.Pos.x < curTarget.Transform.Pos.x)
            {
                curEntity.Transform.FaceRight = false;
            }
            else
            {
                curEntity.Transform.FaceRight = true;
            }
        }

        #region 移动处理
        /// <summary>
        /// One queued move: destination, whether to keep turning toward the target, the facing
        /// fixed when queued, and run versus walk.
        /// </summary>
        public class wayPoint
        {
            public LSVector ptDestPos;
            public bool bFaceTarget;
            public bool bFaceRight;
            public bool bRunFlag;
        };

        /// <summary>
        /// OnCommonMove clears this before adding a waypoint, so a move it starts queues one
        /// waypoint.
        /// </summary>
        private List<wayPoint> m_path = new List<wayPoint>();
        /// <summary>
        /// The waypoint being walked. It is null after ClearMove, and OnCommonMove compares its
        /// destination with a new request to detect a changed target.
        /// </summary>
        private wayPoint _wayPoint = null;

        /// <summary>
        /// Heroes, and monsters whose path isn't locked, always run and never face the target while
        /// moving. Others run unless the pace is Walk; with Default pace they run only beyond 5000
        /// units. Example: 6000 away runs and 4000 walks.
        /// </summary>
        public void AddWayPointPath(ref LSAI_Move MoveEvent)
        {
            wayPoint wp = new wayPoint();

            wp.ptDestPos = MoveEvent.position;

            wp.bFaceTarget = MoveEvent.bFaceHero;
            wp.bFaceRight = IsFacing(wp.ptDestPos);

            if (curEntity.Kind == (int)LSEntityType.Hero || (curEntity.Kind == (int)LSEntityType.Monster && !curEntity.Behavior.isLockPath))
            {
                wp.bRunFlag = true;
                wp.bFaceTarget = false;
            }
            else
            {
                wp.bRunFlag = !(MoveEvent.pace == LSPace.Walk);
                if (MoveEvent.pace == LSPace.Default)
                {
                    long dis = LSVector.Magnitude(MoveEvent.position - curEntity.Transform.Pos);
                    int runDis = 5000;
                    if (dis > runDis)
                        wp.bRunFlag = true;
                    else
                        wp.bRunFlag = false;

                }
            }

            m_path.Add(wp);
        }
        /// <summary>
        /// True when the point is at or left of this entity, matching FaceTargetMethod's FaceRight
        /// convention.
        /// </summary>
        public bool IsFacing(LSVector target)
        {

            if (curEntity.Transform.Pos.x < target.x)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Needs _wayPoint set; CheckIsCanReach rejects null, which ends the move as unreachable.
        /// Facing comes from the target or the facing stored on the waypoint. A refused path
        /// request also ends the move as unreachable and returns false.
        /// </summary>
        public bool DoMove()
        {
            if (!CheckIsCanReach())
            {
                SetDestinationUnreachable();
                return false;
            }

            if (_wayPoint.bFaceTarget)
            {
                FaceTargetMethod(_wayPoint.bFaceTarget);
            }
            else
            {
                curEntity.Transform.FaceRight = _wayPoint.bFaceRight;
            }

            var pathWay = (_wayPoint.bRunFlag ? PathWay.PW_Run : PathWay.PW_Walk);
            lockMsgEvent = true;
            bool trySuccess = curEntity.Behavior.TryFindPath(_wayPoint.ptDestPos, pathWay, !_wayPoint.bFaceTarget, PathType.PT_DEFAULT);
            if (!trySuccess)
            {
                SetDestinationUnreachable();
                return false;
            }

            lockMsgEvent = false;

            return true;
        }

        /// <summary>
        /// True means ready for the next waypoint. OnCommonMove sets it when a move starts and
        /// OnMoveEnd sets it after a successful arrival; ClearMove resets it.
        /// </summary>
        private bool m_bIdle = false;
        /// <summary>
        /// Idle with an empty queue means the last waypoint was reached. Idle with a waypoint pops
        /// it and starts it, and only a successful DoMove leaves the idle state to wait for
        /// OnMoveEnd. When not idle, it just keeps the facing up to date.
        /// </summary>
        public void MoveUpdate()
        {
            if (m_bIdle)
            {
                if (m_path.Count == 0)
                {
                    SetDestinationReached();
                    return;
                }

                _wayPoint = m_path[0];
                m_path.RemoveAt(0);
                // A failed DoMove has already ended the move through SetDestinationUnreachable,
                // which sets curMoveState to BT_SUCCESS; m_bIdle is then set true again.
                if (DoMove())
                    m_bIdle = false;
                else
                    m_bIdle = true;
            }
            else
            {
                FaceTargetMethod(_wayPoint.bFaceTarget);
                return;
            }
        }

        //PT_LARGEMON 大型怪碰撞路径
        public bool CheckIsCanReach()
        {
            if (_wayPoint == null)
                return false;
            LSGroundPickManager gpm = curGame.GroundPickManager;
            if (curEntity.Transform.EnableGroundBlock)
            {
                long h = 0;
                if (!gpm.PointInBoundH(_wayPoint.ptDestPos.x, _wayPoint.ptDestPos.z, ref h)) return false;
                if (gpm.PointBeBlocked(ref _wayPoint.ptDestPos)) return false;
            }
            else
            {
                if (gpm.PointBeBlockedNoBound(ref _wayPoint.ptDestPos.x, ref _wayPoint.ptDestPos.z)) return false;
            }


            long height = gpm.CalculatePointHeight(ref _wayPoint.ptDestPos);
            // 如果终点的高度都不如当期高度，那么没有办法走过去
            if (height > 1 && _wayPoint.ptDestPos.y < height)
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Each SetDestination method sets its outcome flag, marks the move finished with
        /// BT_SUCCESS so the next OnCommonMove starts fresh, and clears the path. Break alone is
        /// ignored while lockMsgEvent is set.
        /// </summary>
        private void SetDestinationBreak()
        {
            if (lockMsgEvent)
                return;
            _isDestinationBreak = true;
            curMoveState = Behavac.EBTStatus.BT_SUCCESS;
            ClearMove();
        }

        private void SetDestinationUnreachable()
        {
            _isDestinationUnreachable = true;
            curMoveState = Behavac.EBTStatus.BT_SUCCESS;
            ClearMove();
        }

        private void SetDestinationNoWay()
        {
            _isDestinationNoWay = true;
            curMoveState = Behavac.EBTStatus.BT_SUCCESS;
            ClearMove();
        }

        private void SetDestinationReached()
        {
            _isDestinationReached = true;
            curMoveState = Behavac.EBTStatus.BT_SUCCESS;
            ClearMove();
        }

        /// <summary>
        /// Leaves m_bIdle false, so a MoveUpdate before a new move starts does not report arrival.
        /// </summary>
        public void ClearMove()
        {
            m_path.Clear();
            _wayPoint = null;
            m_bIdle = false;
        }

        /// <summary>
        /// Success goes back to idle, so the next MoveUpdate takes another waypoint or reports
        /// arrival. Break and NoWay end the move, and any other result changes nothing but
        /// targetPos. targetPos is cleared in every case, which changes MoveToTarget's distance
        /// check.
        /// </summary>
        public void OnMoveEnd(FindPathResult result)
        {
            if (result == FindPathResult.Success)
            {
                m_bIdle = true;
            }
            else
            {
                if (result == FindPathResult.Break)
                    SetDestinationBreak();
                else if (result == FindPathResult.NoWay)
                    SetDestinationNoWay();
            }

            targetPos = LSVector.Zero;
        }

        /// <summary>
        /// Starts a move when none is running or the destination changed, then advances it one step
        /// through MoveUpdate. resetImmediately forces it back to finished. Finally, if the entity
        /// is in neither the MOVE nor the LockPath state, the move counts as over without any
        /// outcome flag being set.
        /// </summary>
        public void OnCommonMove(LSVector vector, bool faceHero, LSPace moveType, bool resetImmediately)
        {
            // Only MoveInfo of this event is filled and used; it is handed to AddWayPointPath by
            // ref.
            LSAIActionEvent ev = LSAIActionEvent.Clear;
            ev.EventType = (int)LSEntityStateType.MOVE;
            ev.MoveInfo.Dir = 0;
            //pt
            ev.MoveInfo.position = vector;
            //face
            ev.MoveInfo.bFaceHero = faceHero;
            //run or walk
            ev.MoveInfo.pace = moveType;

            bool bIsChanged = false;
            // 走向的目标地点变换了，要重新移动
            if (_wayPoint != null && _wayPoint.ptDestPos != vector)
            {
                bIsChanged = true;
            }

            //start a new move
            if (curMoveState == Behavac.EBTStatus.BT_SUCCESS | bIsChanged)
            {
                m_path.Clear();
                _wayPoint = null;
                _isDestinationReached = false;
                _isDestinationUnreachable = false;
                _isDestinationBreak = false;
                _isDestinationNoWay = false;
                AddWayPointPath(ref ev.MoveInfo);
                m_bIdle = true;
                curMoveState = Behavac.EBTStatus.BT_RUNNING;
            }
            //update only one point path
            MoveUpdate();
            //强制控制停止
            if (resetImmediately)
            {
                curMoveState = Behavac.EBTStatus.BT_SUCCESS;
                m_path.Clear();
                _wayPoint = null;
                _isDestinationReached = false;
                _isDestinationUnreachable = false;
                _isDestinationBreak = false;
                _isDestinationNoWay = false;
                m_bIdle = true;
            }
            //如果移动状态被终止
            bool isInMove = curEntity.Behavior.GetCurrentChildStateID() == LSEntityStateType.MOVE
                || curEntity.Behavior.GetCurrentChildStateID() == LSEntityStateType.LockPath;

            if (!isInMove)
            {
                m_path.Clear();
                _wayPoint = null;
                curMoveState = Behavac.EBTStatus.BT_SUCCESS;
            }
        }


        /// <summary>
        /// 格斗术移动接近目标函数
        /// </summary>
        /// <param name="fBestRange"></param>
        /// <param name="bIsNeedFormatWalkBoundVec"></param>
        public LSVector GetAttackPosition(LSVector fBestRange, bool bIsNeedFormatWalkBoundVec = true)
        {
            if (curTarget == null) return LSVector.Zero;

            LSVector posSelf = curEntity.Transform.Pos;
            LSVector posTarget = curTarget.Transform.Pos;

            bool bFacingLeft = posSelf.x - posTarget.x > 0;
            bool bFacingDown = posSelf.z - posTarget.z > 0;

            long randomRangeEx = fBestRange.x + curTarget.Attribute.GetAttr(AttrID.DEF_ATTRID_BODYSIZE_X) * curGame.GroundPickManager.PickX;
            long randomRangeEy = fBestRange.y;

            if (!bFacingLeft)
            {
                randomRangeEx = -randomRangeEx;
            }
            if (!bFacingDown)
            {
                randomRangeEy *= -1;
            }
            posTarget.y = posSelf.y;

            if (bIsNeedFormatWalkBoundVec)
            {
                return curGame.GroundPickManager.FormatWalkBoundVec(new LSVector(randomRangeEx, 0, randomRangeEy));
            }
            return new LSVector(randomRangeEx, 0, randomRangeEy);
        }
        /// <summary>
        /// 获取技能施法距离
        /// </summary>
        /// <param name="kSkillID">技能ID</param>
        /// <param name="BestDis">最佳攻击距离</param>
        /// <returns>如果技能有配置返回true</returns>
        public bool GetSkillAttackBestRange(int kSkillID, int _minBestAttackDisRatio, int _maxBestAttackDisRatio, out LSVector BestDis)
        {
            BestDis = LSVector.Zero;
            SkillTemplateData templateData = DataLayer.Instance.skillTplata;
            XplSkillTemplateNew.StructSkillTemplateNew skillData = null;
            if (templateData.GetSkillData(kSkillID, 1, ref skillData))
            {
                if (skillData.m_nRangeBestX == 0 || _minBestAttackDisRatio == 0 || _maxBestAttackDisRatio == 0)
                {
                    BestDis.x = skillData.m_nRangeMinX + (skillData.m_nRangeMaxX - skillData.m_nRangeMinX) / 2;
                    BestDis.y = skillData.m_nRangeMinY + (skillData.m_nRangeMaxY - skillData.m_nRangeMinY) / 2;
                }
                else
                {
                    BestDis.x = curEntity.EntityWorld.GameRandom.Range(skillData.m_nRangeMaxX * _minBestAttackDisRatio / 100, skillData.m_nRangeMaxX * _maxBestAttackDisRatio / 100);
                    if (BestDis.x < skillData.m_nRangeMinX) BestDis.x = skillData.m_nRangeMinX;
                    if (BestDis.x > skillData.m_nRangeMaxX) BestDis.x = skillData.m_nRangeMaxX;

                    BestDis.y = curEntity.EntityWorld.GameRandom.Range(skillData.m_nRangeMaxY * _minBestAttackDisRatio / 100, skillData.m_nRangeMaxY * _maxBestAttackDisRatio / 100);
                    if (BestDis.y < skillData.m_nRangeMinY) BestDis.y = skillData.m_nRangeMinY;
                    if (BestDis.y > skillData.m_nRangeMaxY) BestDis.y = skillData.m_nRangeMaxY;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// 使用技能攻击
        /// </summary>
        /// <param name="skillId"></param>
        public void CommonUseSkill(int skillId)
        {
            if (curEntity == null) return;
            bool ret = curEntity.LsSkill.RequestUseSkill(skillId);
            if (ret)
            {
                IncreaseSkillHitCounts();
                ActiveAttackDelay();
            }
            else
            {
                curSkillState = Behavac.EBTStatus.BT_FAILURE;
            }
        }

        #region 技能多段释放限制
        /// <summary>
        /// Changed only by IncreaseSkillHitCounts and SetMaxSkillHitCounts; no method here resets
        /// it to zero.
        /// </summary>
        private int m_nSkillHitCount = 0;
        public int m_nMaxSkillHitCount = 1;  // 强化技能需要连续攻击次数有限制

        public void IncreaseSkillHitCounts()
        {
            m_nSkillHitCount++;
        }

        public void SetMaxSkillHitCounts()
        {
            m_nSkillHitCount = m_nMaxSkillHitCount;
        }

        public int GetSkillHitCounts()
        {
            return m_nSkillHitCount;
        }

        public void ActiveAttackDelay()
        {
            attackDelay = (int)curEntity.Attribute.GetAttr(AttrID.DEF_ATTRID_ATTACK_INTERVAL);
        }
        #endregion

        /// <summary>
        /// Side sign for GetTargetRandomPos, alternating between 1 and -1 there.
        /// </summary>
        public int changeSkillFoward = 0;

        private int MAX_ATTACK_TIME = 5 * libLockstep.Config.FRAME_RATE;
        private int accTime = 0;

        /// <summary>
        /// This class only clears it (at skill start and in OnSkillEnd) and tests it in
        /// UseSkillUpdate.
        /// </summary>
        public LSEntity lastAttacker = null;
        public bool hasLastAttacker = false;
        public LSVector skillDir = LSVector.Zero;
        public Behavac.EBTStatus curSkillState = Behavac.EBTStatus.BT_SUCCESS;

        /// <summary>
        /// 强化技能是否能打断的Update
        /// </summary>
        public void UseSkillUpdate(bool canBreak = false)
        {
            if (canBreak && lastAttacker != null)
            {
                curEntity.Behavior.StopSkillEff();
                curEntity.Behavior.StateMain.GotoSubState((int)LSEntityStateType.Standby);
                OnSkillEnd();
            }
        }

        public void OnSkillEnd()
        {
            accTime = 0;
            curSkillState = Behavac.EBTStatus.BT_SUCCESS;
            lastAttacker = null;
        }

        #region ********* get entity with pid ***********

        /// <summary>
        /// Returns the first entity with a matching PID, or null.
        /// </summary>
        public LSEntity FindEntityWithPID(int entityPID)
        {
            LSEntityCollection entityCollection = curEntity.EntityWorld.EntityCollection;
            List<LSEntity> entityList = entityCollection.EntityList;
            LSEntity target = null;
            foreach (LSEntity e in entityList)
            {
                if (e.PID == entityPID)
                {
                    target = e;
                    break;
                }
            }

            return target;
        }

        /// <summary>
        /// Same tolerance rules as CheckInSkillRange, but the Y limits are taken as given. Example:
        /// MinY 20, MaxY 60, PickY 30 accepts z distances 0 (clamped from -10) to 90.
        /// </summary>
        public bool CanShotTarget(int fRangeMinX, int fRangeMaxX, int fRangeMinY, int fRangeMaxY, LSEntity target)
        {
            LSEntity targetEnemy = target;
            if (targetEnemy == null)
                return false;

            if (targetEnemy != null)
            {
                fRangeMaxX = fRangeMaxX + (int)targetEnemy.Attribute.GetAttr(AttrID.DEF_ATTRID_BODYSIZE_X) * curGame.GroundPickManager.PickX;

                LSVector posSelf = curEntity.Transform.Pos;
                LSVector posTarget = targetEnemy.Transform.Pos;
                int curRangeX = (int)LSMathUtil.Abs(posSelf.x - posTarget.x);
                int curRangeZ = (int)LSMathUtil.Abs(posSelf.z - posTarget.z);

                // 留一个坐标误差（为了和客户端相似）
                fRangeMinX = fRangeMinX - curGame.GroundPickManager.PickX;
                if (fRangeMinX < 0) fRangeMinX = 0;
                fRangeMaxX = fRangeMaxX + curGame.GroundPickManager.PickX;

                fRangeMinY = fRangeMinY - curGame.GroundPickManager.PickY;
                if (fRangeMinY < 0) fRangeMinY = 0;
                fRangeMaxY = fRangeMaxY + curGame.GroundPickManager.PickY;

                if (curRangeX >= fRangeMinX && curRangeX <= fRangeMaxX
                    && curRangeZ >= fRangeMinY && curRangeZ <= fRangeMaxY)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        public override LSEntity GetTarget()
        {
            return curTarget;
        }

        /// <summary>
        /// Pairs every entity with its truncated distance, sorts nearest first, and takes the first
        /// that IsPresentEnemy accepts. Nothing is changed when none qualifies.
        /// </summary>
        private bool PositionClosestEntitys()
        {
            LSEntityCollection entityCollection = curEntity.EntityWorld.EntityCollection;
            List<LSEntity> entityList = entityCollection.EntityList;
            List<KeyValuePair<int, LSEntity>> dataList = new List<KeyValuePair<int, LSEntity>>(); //临时排序param
            foreach (LSEntity e in entityList)
            {

                int distance = (int)(e.Transform.Pos - curEntity.Transform.Pos).magnitude;
                KeyValuePair<int, LSEntity> data = new KeyValuePair<int, LSEntity>(distance, e);
                dataList.Add(data);
            }
            dataList.Sort(SortTargetList);
            foreach (KeyValuePair<int, LSEntity> data in dataList)
            {
                if (IsPresentEnemy(data.Value))
                {
                    curTarget = data.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same search as PositionClosestEntitys over the collection's pits.
        /// </summary>
        private bool PositionClosestPits()
        {
            LSEntityCollection entityCollection = curEntity.EntityWorld.EntityCollection;
            List<KeyValuePair<int, LSEntity>> dataList = new List<KeyValuePair<int, LSEntity>>(); //临时排序param
            foreach (LSEntity e in entityCollection.Pits)
            {
                int distance = (int)(e.Transform.Pos - curEntity.Transform.Pos).magnitude;
                KeyValuePair<int, LSEntity> data = new KeyValuePair<int, LSEntity>(distance, e);
                dataList.Add(data);
            }
            dataList.Sort(SortTargetList);
            foreach (KeyValuePair<int, LSEntity> data in dataList)
            {
                if (IsPresentEnemy(data.Value))
                {
                    curTarget = data.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Nearest first, then lower BuddyID, then lower TemplateID. List.Sort is not stable, so
        /// entries tied on all three can come in any order.
        /// </summary>
        private int SortTargetList(KeyValuePair<int, LSEntity> target0, KeyValuePair<int, LSEntity> target1)
        {
            if (target0.Key < target1.Key) { return -1; }
            else if (target0.Key > target1.Key) { return 1; }
            else if (target0.Value.BuddyID < target1.Value.BuddyID) { return -1; }
            else if (target0.Value.BuddyID > target1.Value.BuddyID) { return 1; }
            else if (target0.Value.TemplateID < target1.Value.TemplateID) { return -1; }
            else if (target0.Value.TemplateID > target1.Value.TemplateID) { return 1; }

            return 0;
        }

        /// <summary>
        /// God-mode targets are rejected unless both sides are characters or the target is a
        /// sleeping monster. The target must also be an enemy of this entity. A search range of 0
        /// means unlimited; otherwise the distance must be within it, so range 800 and distance 900
        /// gives false.
        /// </summary>
        public bool IsPresentEnemy(LSEntity target)
        {
            //god and hero
            if (target == null || target.GodComp.IsGod())
            {
                if (target != null && curEntity.IsCharacter && target.IsCharacter) //hero find hero test
                {

                }
                else if (!(target.IsMonster && target.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.Sleep))
                {
                    return false;
                }

            }

            if (!curEntity.EntityWorld.EntitySeekHelper.IsEnemy(target, curEntity)) return false;

            long distance = LSVector.Distance(target.Transform.Pos, curEntity.Transform.Pos);
            int findRange = (int)curEntity.Attribute.GetAttr(AttrID.DEF_ATTRID_SEARCH_RANGE);
            if (findRange == 0)
            {
                return true;
            }
            return distance <= findRange;
        }

        /// <summary>
        /// Order sets priority. A non-Standby entrance sub-state reports BornActing before anything
        /// else, even death. The hit, lay, bounce and stand-up states are checked before Dead, so a
        /// dead entity lying down reports Lay. BeHitState outside those states reports
        /// BeAttackThrow.
        /// </summary>
        private BehaviorStateEnum GetEntityBehaviorState(LSEntity entity)
        {
            if (entity.Behavior.StateEntrance.CurSubState != null
                && entity.Behavior.StateEntrance.CurSubState.StateID != (int)LSEntityStateType.Standby)
            {
                return BehaviorStateEnum.BornActing;
            }

            if (entity.Behavior.StateMain.CurSubState.StateID == (int)LSEntityStateType.BeAttackNormal)
            {
                return BehaviorStateEnum.BeAttackNormal;
            }

            if (entity.Behavior.StateMain.CurSubState.StateID == (int)LSEntityStateType.Lay)
            {
                return BehaviorStateEnum.Lay;
            }

            if (entity.Behavior.StateMain.CurSubState.StateID == (int)LSEntityStateType.BeAttackBounce)
            {
                return BehaviorStateEnum.BeAttackBounce;
            }

            if (entity.Behavior.StateMain.CurSubState.StateID == (int)LSEntityStateType.StandUp)
            {
                return BehaviorStateEnum.StandUp;
            }

            if (entity.Attribute.IsDead)
            {
                return BehaviorStateEnum.Dead;
            }

            if (entity.Behavior.StateMain.CurSubState.StateID == (int)LSEntityStateType.Sleep)
            {
                return BehaviorStateEnum.Sleep;
            }

            if (entity.Behavior.StateMain.CurSubState.StateID == (int)LSEntityStateType.Dizzy)
            {
                return BehaviorStateEnum.Dizzy;
            }

            if (entity.Behavior.BeHitState)
            {
                return BehaviorStateEnum.BeAttackThrow;
            }

            return BehaviorStateEnum.AttackFree;
        }

        /// <summary>
        /// Drops y and truncates; z becomes Vec2.y.
        /// </summary>
        private Vec2 LSVectorToVec2(LSVector vector)
        {
            Vec2 vec = new Vec2();

            vec.x = (int)vector.x;
            vec.y = (int)vector.z;

            return vec;
        }

        private Vec2 LSVector2ToVec2(LSVector2 vector)
        {
            Vec2 vec = new Vec2();

            vec.x = (int)vector.x;
            vec.y = (int)vector.y;

            return vec;
        }

        /// <summary>
        /// Same bounds, block and height checks as CheckIsCanReach on a temporary waypoint, plus a
        /// path search by the path manager.
        /// </summary>
        private bool CheckCanMoveToPos(LSVector targetPos)
        {
            wayPoint wp = new wayPoint();

            wp.ptDestPos = targetPos;

            LSGroundPickManager gpm = curGame.GroundPickManager;
            if (curEntity.Transform.EnableGroundBlock)
            {
                long h = 0;
                if (!gpm.PointInBoundH(wp.ptDestPos.x, wp.ptDestPos.z, ref h)) return false;
                if (gpm.PointBeBlocked(ref wp.ptDestPos)) return false;
            }
            else
            {
                if (gpm.PointBeBlockedNoBound(ref wp.ptDestPos.x, ref wp.ptDestPos.z)) return false;
            }


            long height = gpm.CalculatePointHeight(ref wp.ptDestPos);
            // 如果终点的高度都不如当期高度，那么没有办法走过去
            if (height > 1 && wp.ptDestPos.y < height)
            {
                return false;
            }

            if(!curEntity.EntityWorld.EntityPathManager.FindPath(curEntity, wp.ptDestPos)) return false;

            return true;
        }
    }
}
