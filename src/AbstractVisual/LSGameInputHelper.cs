/*
 * Holds per-game timing counters for moving and for skill clicks, plus virtual hooks that turn
 * joystick and keyboard input into Command values. Setting lastClickSkillInputId calls
 * ResetInputStatistics, so each new skill click id starts a fresh statistics round in any subclass
 * that overrides that method.
 */
using GameData;
using BattleLogic;

namespace AbstractVisual
{
    public class LSGameInputHelper : LSBase
    {
        private int _lastClickSkillInputId = 0;
        public int lastClickSkillInputId
        {
            get
            {
                return this._lastClickSkillInputId;
            }
            set
            {
                // The id is stored before the reset, so an override of ResetInputStatistics
                // already reads the new id.
                this._lastClickSkillInputId = value;
                this.ResetInputStatistics();
            }
        }

        public int ClickSkillInputTime = 0;

        public long recvSkillSortMessageTimeDelayTime = 0L;

        public long exeSkillDelay = 0L;

        public int inputSwitchHeroTemplate = 0;

        public long recvSwitchHeroMessageTimeDelayTime = 0L;

        /// <summary>
        /// 相同移动方向下按键按下总耗时
        /// </summary>
        public long moveInputTime = -1L;

        /// <summary>
        /// 开始移动延迟
        /// </summary>
        public long startMoveDelay = 0L;

        /// <summary>
        /// 实际从收到命令到执行的延时
        /// </summary>
        public long RealMoveDelay = 0L;

        /// <summary>
        /// Passes the game to LSBase, and no input state is set up here.
        /// </summary>
        public LSGameInputHelper(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// 根据Joystick输入更新移动命令
        /// </summary>
        /// <param name="LSCommand_Joystick"></param>
        /// <returns></returns>
        public virtual bool UpdateJoyStickCommand(ref Command LSCommand_Joystick, ref bool keyUp, ref bool keyDown, ref bool keyLeft, ref bool keyRight)
        {
            


            // Returns false here without touching the command or the four direction flags; the ref
            // parameters let an override update them in place.
            return false;
        }

        /// <summary>
        /// 根据键盘鼠标输入更新技能命令
        /// </summary>
        /// <param name="LSCommand_Joystick"></param>
        public virtual void UpdateKeyBoardCommand(ref Command LSCommand_Joystick, ref bool highPriority)
        {


        }

        /// <summary>
        /// 记录摇杆摇动到没有到执行移动这段控制器的延时
        /// </summary>
        public virtual void Record_MoveDelay()
        {
            
        }

        public virtual void Record_SkillDelay(LSEntity entity)
        {
           
        }

        public virtual void ResetInputStatistics()
        {
        }

    }
}
