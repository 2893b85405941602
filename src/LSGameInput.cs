/*
 * Turns joystick angles and UI button presses into lockstep Commands and passes them to
 * game.lsFramework.InputCommand. OnjoyStickChange only stores the latest angle. Update runs on
 * each rendered frame but checks at most once per Config.FRAME_TIME. It sends the shared static
 * LSCommand_Joystick only when a key-code angle is pending, the angle moved far enough, or the
 * stick was released. Skill buttons build a fresh Command that reuses the last sent angle, and
 * magic buttons choose one of three command types from the isEquip and fastUse flags.
 */
using GameData;
using libLockstep;
using System;
using UnityEngine;
namespace BattleLogic
{
    public class LSGameInput : LSBase
    {
        /// <summary>Input command kinds; the same numbering as CommandType.</summary>
        public enum IType : uint { Move = CommandType.Joystick }
        /// <summary>Input command kinds; the same numbering as CommandType.</summary>
        public enum COMMAND_TYPE : uint { CMDTYPE_DIR = CommandType.Joystick }
        /// <summary>
        /// Static, so every LSGameInput shares this one joystick command; Update writes its angle
        /// and type before each send, and OnUIKeySkill reads its angle as a fallback.
        /// </summary>
        public static Command LSCommand_Joystick = default(Command);
        /// <summary>
        /// Angle of the last joystick command actually sent; -1 until the first send, and -1 again
        /// after a released stick has been sent.
        /// </summary>
        private int lastAngle = -1;
        /// <summary>
        /// Latest angle stored by OnjoyStickChange, where -1 means no direction.
        /// </summary>
        private int cmd_moveAngle;
        /// <summary>
        /// When above 0, Update sends this angle on its next tick instead of cmd_moveAngle and then
        /// clears it to 0.
        /// </summary>
        private int keyCode_moveAngle;
        private bool highPriority = false;
        private int doubleClickMinIntervalTime = LSDefine.LS_FRAME_RATE / 5;
        private int m_lastClickTime;
        public bool angleChanged = true;
        private double elapseTimeLeft;
        private double lastChangeTime;
        private bool keyUp = false;
        private bool keyDown = false;
        private bool keyLeft = false;
        private bool keyRight = false;
        public LSGameInput(LSGame game) : base(game) { }
        public void UpdateKeycode()
        {
            if (highPriority)
            {
            }
        }
        public void Update()
        {
            if (!game.IsCanInputCommand) return;
            // Accumulates render time so joystick state is examined no more than once per lockstep
            // frame.
            elapseTimeLeft += UnityEngine.Time.deltaTime;
            if (elapseTimeLeft < Config.FRAME_TIME) return;
            // Drops whole frames of backlog so one slow render frame still yields at most one
            // send; with FRAME_TIME 0.066 and 0.15 accumulated, 0.084 and then 0.018 remain.
            while (elapseTimeLeft > Config.FRAME_TIME)
            {
                elapseTimeLeft -= Config.FRAME_TIME;
            }
            if (keyCode_moveAngle > 0)
            {
                LSCommand_Joystick.moveAngle = (short)keyCode_moveAngle;
                angleChanged = true;
                keyCode_moveAngle = 0;
            }
            else
            {
                // Small wobbles are ignored: with lastAngle 90, a new angle of 95 is not sent but
                // 100 is.
                if (!angleChanged) angleChanged = Math.Abs(cmd_moveAngle - lastAngle) >= 10;
                // A release must always go out, even from an angle within 10 of -1 such as 5,
                // where the difference check alone would miss it.
                if (cmd_moveAngle == -1 && lastAngle > 0)
                {
                    angleChanged = true;
                }
                LSCommand_Joystick.moveAngle = (short)cmd_moveAngle;
            }
            if (angleChanged || highPriority)
            {
                angleChanged = false;
                highPriority = false;
                LSCommand_Joystick.type = (int)CommandType.Joystick;
                game.lsFramework.InputCommand(LSCommand_Joystick, true, false, true);
                // Recording what was sent makes the next 10-degree comparison relative to the last
                // sent angle rather than the last sampled one.
                lastAngle = LSCommand_Joystick.moveAngle;
            }
        }
        /// <summary>
        /// 记录新的摇杆值并更新
        /// </summary>
        public void OnjoyStickChange(float degree, bool isMustInput = false)
        {
            // Only stores the angle; nothing is sent until Update's next frame tick. A formatted
            // angle of 0 is stored as -1, the same value Update treats as released.
            cmd_moveAngle = LSMathUtil.FormatAngle(degree);
            if (cmd_moveAngle == 0)
            {
                cmd_moveAngle = -1;
            }
        }
        public bool IsPressTrigger(int input)
        {
            var key = LSCommandHandler.GetInputKeyDefine((ushort)input);
            return game.Main_EntityWorld.EntitySelf.LsSkill.IsSkillPressTrigger(key);
        }
        public bool CheckUsable(int input)
        {
            var key = LSCommandHandler.GetInputKeyDefine((ushort)input);
            return game.Main_EntityWorld.EntitySelf.LsSkill.CheckUsable(key);
        }
        /// <summary>
        /// 技能一键施法
        /// </summary>
        /// <param name="input">Input.</param>
        /// <param name="isKeyPress">If set to <c>true</c> is key press.</param>
        public void OnUIKeySkill(int input, bool isKeyPress = true)
        {
            // For inputs 2 to 6, a release (isKeyPress false) is sent only for charge skills; when
            // the local entity or its skill component is missing, the check is skipped and the
            // release is sent.
            if (input >= 2 && input <= 6)
            {
                if (game.Main_EntityWorld.EntitySelf != null && game.Main_EntityWorld.EntitySelf.LsSkill != null && !isKeyPress)
                {
                    var key = LSCommandHandler.GetInputKeyDefine((ushort)input);
                    if (!game.Main_EntityWorld.EntitySelf.LsSkill.IsChargeSkill(key))
                    {
                        return;
                    }
                }
            }

            game.lsGameInputHelper.lastClickSkillInputId = input;

            Command cmd = new Command();
            cmd.type = (int)CommandType.Joystick;
            cmd.input = (ushort)input;
            cmd.isKeyPress = isKeyPress;
            // Uses the last sent angle; if that is -1 but the shared joystick command holds a
            // positive angle, that angle is used instead, so lastAngle -1 with a joystick angle of
            // 45 gives 45.
            cmd.moveAngle = (short)this.lastAngle;
            if (cmd.moveAngle == -1 && LSCommand_Joystick.moveAngle > 0)
            {
                cmd.moveAngle = LSCommand_Joystick.moveAngle;
            }
            game.lsFramework.InputCommand(cmd);
        }
        /// <summary>
        /// 法印上下切换 直接装备
        /// </summary>
        /// <param name="isEquip">If set to <c>true</c> is equip.直接装备</param>
        /// <param name="fastUse">If set to <c>true</c> 快速面板释放.</param>
        /// <param name="input">Input.</param>
        /// <param name="playerId">Player identifier.</param>
        public void OnUIMagicInput(bool isEquip, bool fastUse, int input, long playerId)
        {
            Command cmd = new Command();
            // Equip without fastUse sends only the player id; equip with fastUse also sends the
            // chosen index unchanged.
            if (isEquip && !fastUse)
            {
                cmd.type = (int)CommandType.MagicEquipChange;
                cmd.playerID = playerId;
                game.lsFramework.InputCommand(cmd);
            }
            else if (isEquip & fastUse)
            {
                cmd.type = (int)CommandType.MagicDirectEquip;
                cmd.playerID = playerId;
                cmd.selectMagicIndex = (short)input;
                game.lsFramework.InputCommand(cmd);
            }
            else
            {
                // Outside the equip cases, input is decremented unless it is -1, so 3 becomes 2;
                // fastUse then overrides the index with -2.
                if (input != -1) input--;
                if (fastUse)
                {
                    input = -2;
                }
                cmd.type = (int)CommandType.MagicInput;
                cmd.selectMagicIndex = (short)input;
                cmd.playerID = playerId;
                game.lsFramework.InputCommand(cmd);
            }
        }
        /// <summary>
        /// 点击法印栏下一个选中
        /// </summary>
        /// <param name="playerId">Player identifier.</param>
        public void OnUIPlayerClickSelectNextMagic(long playerId)
        {
            Command cmd = new Command();
            cmd.type = (int)CommandType.MagicClickSelectDirect;
            cmd.playerID = playerId;
            game.lsFramework.InputCommand(cmd);
        }
        public void ResetKeyBoardKeyUp()
        {
            // Clears all four keyboard direction flags together.
            keyUp = false;
            keyDown = false;
            keyLeft = false;
            keyRight = false;
        }
    }
}
