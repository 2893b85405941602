/*
 * Decides, each time an LSLogger is built, whether lockstep debug logging is on, and turns the
 * state of an entity world into text for the game's log manager. The constructor sets the static
 * ENABLE_DEBUGLOG from the first source that applies: the global debug config, then an XML file
 * under the logger base path, then a server-supplied argument string. It also subscribes to the
 * fight-result event. LogDebug and LogDebugTimeFormat send single lines to a main or predict
 * module by comparing the given world with the game's two worlds. LogFrameWithEntityWorld writes
 * out the players, monsters, missiles, pits and selected colliders of one frame, filtered by the
 * logger's settings, and empties per-entity hit and damage-source lists as it prints them. The
 * static stop flag is set by ShutDown or by a final fight result, and it silences the hit, line
 * and frame logging methods until a new LSLogger is constructed.
 */
using UnityEngine;
using System.Collections.Generic;
using cs_relay;
using GameData;
using System.IO;
using System.Xml;
using System.Text;

namespace BattleLogic
{
    /// <summary>
    /// Logging component attached to one LSGame through LSBase. It reads entities, worlds and
    /// gameLogManager through the inherited game reference, so that reference must be set before
    /// any method here runs.
    /// </summary>
    public class LSLogger : LSBase
	{
        /// <summary>
        /// Static, so one flag is shared by every LSLogger instance. The constructor resets it to
        /// false, which means building a new logger also turns logging back on for any older
        /// instance that still exists.
        /// </summary>
        static bool stop = false;
        /// <summary>
        /// The constructor always rewrites this flag, starting from false. Its value therefore
        /// comes from whichever LSLogger was built most recently.
        /// </summary>
        public static bool ENABLE_DEBUGLOG;
        public static bool ENABLE_TEMP_DEBUGLOG;
        public static bool ENABLE_ROLLBACK_LOG;
        public static bool ENABLE_STATISTICS;
        /// <summary>
        /// Computed again on every read from LoggerConfig.FileBasePath with
        /// "/libLockstep/config.xml" appended. A change to the base path takes effect the next time
        /// a logger is constructed.
        /// </summary>
        public static string ConfigPath
        {
            get
            {
                return string.Format("{0}/libLockstep/config.xml", LoggerConfig.FileBasePath);
            }
        }
        bool firstLog = false;
        //是否发送战斗调试日志至服务器
        bool is_send_locksteplog = false;
        /// <summary>
        /// Scratch buffer owned by this instance and reused by every frame dump. It is emptied at
        /// the start of each dump rather than reallocated, so two dumps running on one logger at
        /// the same time would mix their text.
        /// </summary>
        StringBuilder sb;
        /// <summary>
        /// Works out ENABLE_DEBUGLOG from three sources, in order of precedence. The global debug
        /// switch wins outright. Otherwise an existing config file decides, and a broken file
        /// leaves logging off. Only when the file is absent does the server argument string decide.
        /// Whichever branch runs, the method then prepares the string buffer and hooks the
        /// fight-result event.
        /// </summary>
        public LSLogger(LSGame game) : base(game)
        {
            // Both statics are reset before the checks. This way no branch inherits a value left
            // over from an earlier logger, and a previously stopped logger is re-enabled.
            ENABLE_DEBUGLOG = false;
            stop = false;
            // When the global debug config is on, neither the file nor the server string is read
            // at all.
            if (GameData.Config.ENABLE_DEBUG)
            {
                ENABLE_DEBUGLOG = true;
            }
            else if (File.Exists(ConfigPath))
            {//文件存在，以此为准
                // Any failure in reading or parsing the file is caught below. In that case
                // ENABLE_DEBUGLOG keeps the false it was given above, and the server settings are
                // not consulted as a fallback.
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, the parser does not fetch external DTDs or entities that
                    // the file may reference.
                    doc.XmlResolver = null;
                    doc.LoadXml(File.ReadAllText(ConfigPath));
                    // Takes the element after the document's first child as the root. This matches
                    // a file that begins with an XML declaration. If nothing precedes the root
                    // element, NextSibling is null, the next line throws, and the catch below logs
                    // the exception.
                    XmlNode rootNode = doc.FirstChild.NextSibling;
                    // A root with no Debug child leaves the flag false without any error.
                    XmlNode node = rootNode.SelectSingleNode("Debug");
                    if (node != null)
                    {
                        // bool.Parse accepts "true" or "false" in any letter case. If the enable
                        // attribute is missing, Attributes["enable"] is null and the access
                        // throws. Any other text makes Parse throw. Both exceptions end in the
                        // catch below.
                        ENABLE_DEBUGLOG = bool.Parse(node.Attributes["enable"].Value);
                    }
                }
                catch (System.Exception e)
                {
                    // Failure is only logged here. The constructor carries on and the logger is
                    // created with debug logging off.
                    LSLog.LogError(e);
                }
            }
            else
            {//以服务器设置为准吧
                // Of the values parsed from the server string, only LOG_LOCKSTEP_DEBUG affects
                // this class. The start, end, interval and level values are parsed but not read
                // here.
                ushort LOG_LOCKSTEP_DEBUG = 0;
                int LOG_LOCKSTEP_DEBUG_START = 0;
                int LOG_LOCKSTEP_DEBUG_END = 0;
                int LOG_LOCKSTEP_DEBUG_INTERVAL = 2;
                int DEBUG_LEVEL = 0;
                //10002^0^0^1^0
                game.gameLogManager.ParseLogArgs(GameData.GameHotMiscManager.Instance().GetHotMiscStringValue(GameData.GameHotMiscType.UI_HOTTIP_FUNCTION_BATTLE_PARAMS), out LOG_LOCKSTEP_DEBUG, out LOG_LOCKSTEP_DEBUG_START, out LOG_LOCKSTEP_DEBUG_END, out LOG_LOCKSTEP_DEBUG_INTERVAL, out DEBUG_LEVEL);

                // Any positive value turns debug logging on, and zero turns it off. For example, a
                // parsed LOG_LOCKSTEP_DEBUG of 1 gives true.
                ENABLE_DEBUGLOG = (LOG_LOCKSTEP_DEBUG > 0) ? true : false;
            }
            firstLog = false;
            sb = new StringBuilder();

            // Subscribes to fight results so that OnGameOver can raise stop once the whole fight
            // has finished.
            game.GameDelegate.OnHandleFightResult += OnGameOver;
        }

        /// <summary>
        /// Silences every logger instance through the shared static flag. It then shuts down the
        /// game's log manager if one exists. A later LSLogger constructor clears the flag again.
        /// </summary>
        public void ShutDown()
        {
            stop = true;
            if (game.gameLogManager != null)
            {
                game.gameLogManager.ShutDown();
            }
        }

        /// <summary>
        /// Only a result with allOver set stops logging. Results for partial outcomes leave logging
        /// running.
        /// </summary>
        void OnGameOver(LSEntityWorld entityWorld, sFightResult result)
        {
            if (result.allOver)
            {
                stop = true;
            }
        }


        /// <summary>
        /// Gives one hit to both sides that took part. The attack owner's Attribute receives it
        /// through SetAttackData and the target's through SetTargetData. LogFrameWithEntityWorld
        /// later prints each entity's AttackList and TargetList and clears them. Either side may be
        /// missing, or may have no Attribute, and that side is simply skipped. Nothing is recorded
        /// after stop is set.
        /// </summary>
        public void LogHitContext(LSHitContext context)
        {
            if (context == null)
                return;
            if (stop)
                return;
            if (context.attackOwner != null && context.attackOwner.Attribute != null)
            {
                context.attackOwner.Attribute.SetAttackData(context);
            }
            if (context.target != null && context.target.Attribute != null)
            {
                context.target.Attribute.SetTargetData(context);
            }
        }

        /// <summary>
        /// With no world given the line counts as the main world's.
        /// </summary>
        public void LogDebug(string log, GameLogModule logModule = GameLogModule.lockstep)
        {
            LogDebug(log, null, logModule);
        }

        /// <summary>
        /// Sends one line to the log manager. A line for the lockstep module is split by world: the
        /// main world, or no world at all, goes to lockstep_main, and the predict world goes to
        /// lockstep_predict. A non-null world that is neither of the two is dropped. Any other
        /// module receives the line unchanged.
        /// </summary>
        public void LogDebug(string log, LSEntityWorld entityWorld, GameLogModule logModule = GameLogModule.lockstep)
        {
            if (stop)
                return;
            if (logModule == GameLogModule.lockstep)
            {
                // The two checks are independent of each other. If Predict_EntityWorld is null and
                // no world is given, both conditions are true and the same line is written to both
                // modules.
                if (entityWorld == null || entityWorld == game.Main_EntityWorld)
                {
                    game.gameLogManager.LogDebug(GameLogModule.lockstep_main, log);
                }
                if (entityWorld == game.Predict_EntityWorld)
                {
                    game.gameLogManager.LogDebug(GameLogModule.lockstep_predict, log);
                }
            }
            else
            {
                // Modules other than lockstep skip the world comparison entirely, so entityWorld
                // has no effect here.
                game.gameLogManager.LogDebug(logModule, log);
            }
        }

        /// <summary>
        /// Routes lines in the same way as LogDebug. The difference is that each line first passes
        /// through the log manager's FormatLogString with LogType.Log, and is written in that
        /// formatted form.
        /// </summary>
        public void LogDebugTimeFormat(string log, LSEntityWorld entityWorld, GameLogModule logModule = GameLogModule.lockstep)
        {
            if (stop)
                return;
            if (logModule == GameLogModule.lockstep)
            {
                if (entityWorld == null || entityWorld == game.Main_EntityWorld)
                {
                    // The formatting is done inside each branch. In the double-match case
                    // described for LogDebug, FormatLogString is therefore called twice for the
                    // same line.
                    game.gameLogManager.LogDebug(GameLogModule.lockstep_main, game.gameLogManager.FormatLogString(LogType.Log, log));
                }
                if (entityWorld == game.Predict_EntityWorld)
                {
                    game.gameLogManager.LogDebug(GameLogModule.lockstep_predict, game.gameLogManager.FormatLogString(LogType.Log, log));
                }
            }
            else
            {
                game.gameLogManager.LogDebug(logModule, game.gameLogManager.FormatLogString(LogType.Log, log));
            }
        }


        /// <summary>
        /// Builds a new summary each time it is read, always from the main world and never the
        /// predict world. It covers only players, without filters and without a stop check. It
        /// reads the attributes but does not clear any hit lists, so reading it has no side effects
        /// on the logged state.
        /// </summary>
        public string FrameKeyData
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();

                // A null entry in the player list is skipped. Unlike the frame dump, it produces
                // no header or separator line.
                List<LSEntity> playerList = game.Main_EntityWorld.EntityCollection.Player;
                for (int i = 0; i < playerList.Count; i++)
                {
                    LSEntity player = playerList[i];
                    if (player != null)
                    {
                        if (player.Transform != null)
                        {
                            stringBuilder.AppendFormat("[Position] X {0} Y {1} Z {2} \r\n", player.Transform.Pos.x, player.Transform.Pos.y, player.Transform.Pos.z);
                            stringBuilder.AppendFormat("[FaceRight] {0} \r\n", player.Transform.FaceRight);
                        }
                        if (player.Attribute != null)
                        {
                            stringBuilder.AppendFormat("[Gongji] {0} \r\n", player.Attribute.GetAttr(AttrID.attrPhysicAttack));
                            stringBuilder.AppendFormat("[Fangyu] {0} \r\n", player.Attribute.GetAttr(AttrID.attrPhysicDefense));
                            stringBuilder.AppendFormat("[Life] {0} \r\n", player.Attribute.GetAttr(AttrID.attrCurLife));
                            if (player.Attribute.teamAttr != null)
                            {
                                stringBuilder.AppendFormat("[Energy] {0} \r\n", player.Attribute.teamAttr.TeamCurEnergy);
                                stringBuilder.AppendFormat("[Rage] {0} \r\n", player.Attribute.teamAttr.teamCurRage);
                            }
                            stringBuilder.AppendFormat("[RunSpeed] X {0} Y {1} Z {2} \r\n", player.Attribute.RunSpeed.x, player.Attribute.RunSpeed.y, player.Attribute.RunSpeed.z);
                        }
                        if(player.TeamReviveComp!=null)
                        {
                            stringBuilder.AppendFormat("[ReviveState] {0} \r\n", player.TeamReviveComp.compState);
                            stringBuilder.AppendFormat("[ReviveTime] {0} \r\n", player.TeamReviveComp.GetReviveTimeFrame());
                            // The revive counters come from the main world's team manager, which
                            // matches the main-world player list used above.
                            LSPlayerTeam playerTeam = game.Main_EntityWorld.PlayerTeamManager.GetPlayerTeam(player.PlayerGUID);
                            if(playerTeam!=null)
                            {
                                stringBuilder.AppendFormat("[Cur_ReviveTimes] {0} \r\n", playerTeam.Cur_revive_times);
                                stringBuilder.AppendFormat("[Can_ReviveTimes] {0} \r\n", playerTeam.Can_revive_times);
                                stringBuilder.AppendFormat("[GiveUpRevive] {0} \r\n", playerTeam.BGiveUpRevive);
                            }
                        }
                           
                        // Each non-null player's block ends with a blank line, so consecutive
                        // players are separated in the output.
                        stringBuilder.Append("\r\n");
                    }

                }
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Formats one hit from the attacker's side. The attack owner, target and damage of the
        /// context must all be non-null; an attacker that is gone (null, as a rollback copies a hit
        /// whose missile is back in the pool) prints as null.
        /// </summary>
        public string AttackDataLog(string dataTitle, LSHitContext data)
        {
            StringBuilder attackStringBuilder = new StringBuilder();
            // The title is passed as a format string, so a title containing braces would be read
            // as format items. The titles passed in this class contain none.
            attackStringBuilder.AppendFormat(dataTitle);
            attackStringBuilder.AppendFormat(" attackerOwnerBuddyID:{0}", data.attackOwner.BuddyID);
            attackStringBuilder.AppendFormat(" attackerOwnerTplID:{0}", data.attackOwner.TemplateID);
            attackStringBuilder.AppendFormat(" attackerBuddyID:{0}", data.attacker != null ? data.attacker.BuddyID.ToString() : "null");
            attackStringBuilder.AppendFormat(" attackerTplID:{0}", data.attacker != null ? data.attacker.TemplateID.ToString() : "null");
            attackStringBuilder.AppendFormat(" targetBuddyID:{0}", data.target.BuddyID);
            attackStringBuilder.AppendFormat(" targetTplID:{0}", data.target.TemplateID);
            // The damage fields that follow are printed in the same order as in TargetDataLog.
            // Only the order of the identity fields at the front differs between the two methods.
            attackStringBuilder.AppendFormat(" attackFinalDamage:{0}", data.damage.nFinalDamage);
            attackStringBuilder.AppendFormat(" SuckBlood:{0}", data.damage.nSuckBlood);
            attackStringBuilder.AppendFormat(" ReboundDamage:{0}", data.damage.nReboundDamage);
            attackStringBuilder.AppendFormat(" OrigAllDamage:{0}", data.damage.nOrigAllDamage);
            attackStringBuilder.AppendFormat(" Restraint:{0}", data.damage.nRestraint);
            attackStringBuilder.AppendFormat(" YingzhiRate:{0}", data.damage.nYingzhiRate);
            attackStringBuilder.AppendFormat(" Critical:{0}", data.damage.bCritical);
            attackStringBuilder.AppendFormat(" Forbear:{0}", data.damage.bForbear);
            // An empty or null calculation log adds just a space and a line break. Otherwise the
            // log is placed between Start and End marker lines. The End marker follows the log
            // text directly, so the text is expected to end with its own line break; without one,
            // its last line is joined to the marker.
            if (string.IsNullOrEmpty(data.calculateDamageLog))
            {
                attackStringBuilder.AppendFormat(" {0}\r\n", data.calculateDamageLog);
            }
            else
            {
                attackStringBuilder.AppendFormat("\r\n[===CalculateDamageStart===]\r\n{0}[===CalculateDamageEnd===]\r\n", data.calculateDamageLog);
            }
            return attackStringBuilder.ToString();
        }

        /// <summary>
        /// Formats a hit in the same way as AttackDataLog, but puts the target's identity before
        /// the attacker's. It has the same requirements: the attack owner, target and damage must
        /// be non-null, while a null attacker prints as "null".
        /// </summary>
        public string TargetDataLog(string dataTitle, LSHitContext data)
        {
            StringBuilder targetStringBuilder = new StringBuilder();
            // As in AttackDataLog, the title is used as a format string.
            targetStringBuilder.AppendFormat(dataTitle);
            targetStringBuilder.AppendFormat(" targetBuddyID:{0}", data.target.BuddyID);
            targetStringBuilder.AppendFormat(" targetTplID:{0}", data.target.TemplateID);
            targetStringBuilder.AppendFormat(" attackerOwnerBuddyID:{0}", data.attackOwner.BuddyID);
            targetStringBuilder.AppendFormat(" attackerOwnerTplID:{0}", data.attackOwner.TemplateID);
            targetStringBuilder.AppendFormat(" attackerBuddyID:{0}", data.attacker != null ? data.attacker.BuddyID.ToString() : "null");
            targetStringBuilder.AppendFormat(" attackerTplID:{0}", data.attacker != null ? data.attacker.TemplateID.ToString() : "null");
            targetStringBuilder.AppendFormat(" attackFinalDamage:{0}", data.damage.nFinalDamage);
            targetStringBuilder.AppendFormat(" SuckBlood:{0}", data.damage.nSuckBlood);
            targetStringBuilder.AppendFormat(" ReboundDamage:{0}", data.damage.nReboundDamage);
            targetStringBuilder.AppendFormat(" OrigAllDamage:{0}", data.damage.nOrigAllDamage);
            targetStringBuilder.AppendFormat(" Restraint:{0}", data.damage.nRestraint);
            targetStringBuilder.AppendFormat(" YingzhiRate:{0}", data.damage.nYingzhiRate);
            targetStringBuilder.AppendFormat(" Critical:{0}", data.damage.bCritical);
            targetStringBuilder.AppendFormat(" Forbear:{0}", data.damage.bForbear);
            // Uses the same empty-or-marked layout for the calculation log as AttackDataLog.
            if (string.IsNullOrEmpty(data.calculateDamageLog))
            {
                targetStringBuilder.AppendFormat(" {0}\r\n", data.calculateDamageLog);
            }
            else
            {
                targetStringBuilder.AppendFormat("\r\n[===CalculateDamageStart===]\r\n{0}[===CalculateDamageEnd===]\r\n", data.calculateDamageLog);
            }
            return targetStringBuilder.ToString();
        }

        /// <summary>
        /// Writes one frame of entityWorld as a single block to module glm. The order is players,
        /// monsters, missiles, pits and then collision camps. Logger settings decide what appears:
        /// the object filter applies to players, monsters and pits, and Basics and Primary levels
        /// choose the detail. Printing also consumes data, because the hit lists and damage-source
        /// lists it reads are cleared afterwards. A second call for the same frame therefore shows
        /// no hits.
        /// </summary>
        public void LogFrameWithEntityWorld(LSEntityWorld entityWorld, GameLogModule glm)
        {
            if (stop)
                return;
            // If glm has no logger, nothing is built. Per-entity hit and damage-source lists are
            // then left as they are for a later call.
            ILogger logger = game.gameLogManager.GetLogger(glm);
            if (logger == null)
            {
                return;
            }
            // A static switch on GameLogManager. When it is off, this method returns even though
            // the logger for glm exists.
            if (!GameLogManager.canLogBySever)
                return;
            // The four early returns come before the buffer is touched. A filtered-out frame
            // therefore costs no formatting and clears no entity lists.
            if (!logger.IsLogTagAllowed(logger.TagUse))
            {
                return;
            }
            if (!logger.IsLogTypeAllowed(LogType.Log))
            {
                return;
            }
            // Empties the shared buffer left over from the previous frame. Its capacity is kept,
            // so large frames do not need to reallocate.
            sb.Remove(0, sb.Length);

            // The frame index appears in both the Start header and the [FrameNo] line. The End
            // footer repeats it too, so the bounds of a block can be matched when reading a long
            // log.
            sb.AppendFormat("=============LogFrame No.{0} Start============= \r\n", entityWorld.GetFrameIndex());
            sb.AppendFormat("[FrameNo] {0} \r\n", entityWorld.GetFrameIndex());

            // logObject and logLevel are reused as cursors. Each section assigns the value it
            // tests just before the Is...Allowed check.
            LogObject logObject = LogObject.Non;
            LogLevel logLevel = LogLevel.Basics;
            logObject = LogObject.Player;
            // When the Player object is not allowed, the whole player section is skipped,
            // including the clearing of the players' hit and damage-source lists.
            if (logger.IsLogObjectAllowed(logObject))
            {
                List<LSEntity> playerList = entityWorld.EntityCollection.Player;
                for (int i = 0; i < playerList.Count; i++)
                {
                    LSEntity player = playerList[i];
                    if (player != null)
                    {
                        // These identity lines are written whenever the player section runs,
                        // whatever the level settings.
                        sb.AppendFormat("======PlayerGUID:{0} Start====== \r\n", player.PlayerGUID);
                        sb.AppendFormat("[SeatID] {0} \r\n", player.SeatIndex);
                        sb.AppendFormat("[posIndex] {0} \r\n", player.PosIndex);
                        sb.AppendFormat("[TemplateID] {0} \r\n", player.TemplateID);
                        sb.AppendFormat("[BuddyID] {0} \r\n", player.BuddyID);
                        // Basics and Primary are tested separately, not nested. A logger may allow
                        // Primary detail without Basics.
                        logLevel = LogLevel.Basics;
                        if (logger.IsLogLevelAllowed(logLevel))
                        {
                            if (player.Transform != null)
                            {
                                sb.AppendFormat("[Position] X {0} Y {1} Z {2} \r\n", player.Transform.Pos.x, player.Transform.Pos.y, player.Transform.Pos.z);
                                sb.AppendFormat("[FaceRight] {0} \r\n", player.Transform.FaceRight);
                                // The three scale fields come from the transform's
                                // lsTransformData. They are written next to position and facing.
                                sb.AppendFormat("[nInalScaleRatio] {0} \r\n", player.Transform.lsTransformData.nInalScaleRatio);
                                sb.AppendFormat("[Scale] {0} \r\n", player.Transform.lsTransformData.Scale);
                                sb.AppendFormat("[ScaleRa] {0} \r\n", player.Transform.lsTransformData.ScaleRa);
                            }
                            if (player.EntityScaleComp != null)
                            {
                                sb.AppendFormat("[EntityScale] {0} \r\n", player.EntityScaleComp.EntityScale);
                            }
                            if (player.LsSkill != null)
                            {
                                sb.AppendFormat("[UsingSkillID] {0} \r\n", player.LsSkill.UsingSkillID);
                                if (player.LsSkill.SkillLogicComponent != null)
                                {
                                    sb.AppendFormat("[IsUsePreskill] {0} \r\n", player.LsSkill.SkillLogicComponent.IsUsePreskill);
                                    // A missing baseSkill is printed as the text "null" instead of
                                    // a skill ID.
                                    sb.AppendFormat("[baseSkill] {0} \r\n", player.LsSkill.SkillLogicComponent.baseSkill != null ? player.LsSkill.SkillLogicComponent.baseSkill.GetSkillID().ToString() : "null");
                                }

                                // The animator and box data are only written when the player also
                                // has an LsSkill, because this block sits inside the LsSkill
                                // check.
                                if (player.Model != null)
                                {
                                    List<LSAnimator> anims = player.Model.GetLstCurrentAnim();
                                    for (int j = 0; j < anims.Count; j++)
                                    {
                                        // Null animator entries are skipped, so the number of
                                        // lines can be smaller than the length of the list.
                                        if (anims[j] != null)
                                            sb.AppendFormat("[LSAnimator] AnimName:{0} FrameIndex {1}\r\n", anims[j].AnimName, anims[j].currentAnimFrameIndex);
                                    }
                                    // LogBoxData is appended exactly as returned. Any line breaks
                                    // inside it come from that method.
                                    sb.Append(player.Model.LogBoxData());
                                }
                            }
                            if (player.SkillLogic != null)
                            {
                                if (player.SkillLogic.curSkillLogicBase != null)
                                {
                                    // Prints the runtime class name of the current skill logic,
                                    // not an ID.
                                    sb.AppendFormat("[CurSkillLogicBase] {0} \r\n", (player.SkillLogic.curSkillLogicBase).GetType().Name);
                                }
                            }
                            if (player.Attribute != null)
                            {
                                sb.AppendFormat("[Gongji] {0} \r\n", player.Attribute.GetAttr(AttrID.attrPhysicAttack));
                                sb.AppendFormat("[Fangyu] {0} \r\n", player.Attribute.GetAttr(AttrID.attrPhysicDefense));
                                sb.AppendFormat("[Life] {0} \r\n", player.Attribute.GetAttr(AttrID.attrCurLife));
                                if (player.Attribute.teamAttr != null)
                                {
                                    sb.AppendFormat("[Energy] {0} \r\n", player.Attribute.teamAttr.TeamCurEnergy);
                                    sb.AppendFormat("[Rage] {0} \r\n", player.Attribute.teamAttr.teamCurRage);
                                }
                                sb.AppendFormat("[RunSpeed] X {0} Y {1} Z {2} \r\n", player.Attribute.RunSpeed.x, player.Attribute.RunSpeed.y, player.Attribute.RunSpeed.z);
                                sb.AppendFormat("[DamageData] {0} \r\n", player.Attribute.DamageData.LogString());
                                //攻击信息
                                List<LSHitContext> attackDataList = player.Attribute.AttackList;
                                // The attack list is printed and then cleared within the same
                                // frame. This only happens when Basics is allowed and Attribute
                                // exists. Otherwise the list is not cleared here.
                                if (attackDataList != null)
                                {
                                    foreach (var data in attackDataList)
                                    {
                                        sb.Append(AttackDataLog("[AttackData]", data));
                                    }
                                    player.Attribute.ClearAttackData();
                                }
                                //被击信息
                                attackDataList = player.Attribute.TargetList;
                                // The same list variable is reused for TargetList. It is printed
                                // with the target-first layout and then cleared.
                                if (attackDataList != null)
                                {
                                    foreach (var data in attackDataList)
                                    {
                                        sb.Append(TargetDataLog("[TargetData]", data));
                                    }
                                    player.Attribute.ClearTargetData();
                                }
                            }
                        }
                        // Primary detail adds state, buff, protection, AI and revive information.
                        logLevel = LogLevel.Primary;
                        if (logger.IsLogLevelAllowed(logLevel))
                        {
                            if (player.Behavior != null && player.Behavior.StateMain != null)
                            {
                                sb.AppendFormat("[StateID] {0} \r\n", player.Behavior.StateMain.GetCurrentChildStateID());
                                // Reads player.BehaviorData, which is a separate member from the
                                // player.Behavior.BehaviorData used further down. Both are
                                // printed.
                                sb.AppendFormat("[AniName] {0} \r\n", player.BehaviorData.ModelAniName);
                            }
                            if (player.Model != null)
                            {
                                sb.AppendFormat("[Factor] {0} \r\n", player.Model.FactorsStr);
                            }
                            if (player.BuffSystem != null)
                            {
                                sb.AppendFormat("[Buff] {0} \r\n", player.BuffSystem.ToString());
                            }
                            if (player.Behavior != null)
                            {
                                sb.AppendFormat("[Halt] {0} \r\n", player.Behavior.Halt);
                            }
                            if (player.GodComp != null)
                            {
                                sb.AppendFormat("[God] {0} \r\n", player.GodComp.IsGod());
                            }
                            if (player.SteadyComp != null)
                            {
                                sb.AppendFormat("[Steady] {0} \r\n", player.SteadyComp.GetSteady());
                            }
                            if (player.CountProtectComp != null)
                            {
                                // The three flags are, in order, IsProtect, IsInProtectedTime and
                                // IsInForceProtectedTime.
                                sb.AppendFormat("[CountProtect] {0}  {1} {2} \r\n", player.CountProtectComp.IsProtect(), player.CountProtectComp.IsInProtectedTime(), player.CountProtectComp.IsInForceProtectedTime());
                                sb.AppendFormat("[CountProtect-PointProtectMax] {0}\r\n", player.CountProtectComp.PointProtectMax);
                                sb.AppendFormat("[CountProtect-CurTotalDamage] {0}\r\n", player.CountProtectComp.CurTotalDamage);
                                sb.AppendFormat("[CountProtect-HpProtectPercent] {0}\r\n", player.CountProtectComp.HpProtectPercent);
                            }
                            if (player.SteadyShieldComp != null)
                            {
                                sb.AppendFormat("[SteadyShieldComp-IsInSteadyWeakState] {0}\r\n", player.SteadyShieldComp.IsInSteadyWeakState());
                            }
                            if (player.PlayerAutoFightComp != null)
                            {
                                sb.AppendFormat("[is_autofight] {0} \r\n", player.PlayerAutoFightComp.AutoFight);
                            }
                            if (player.Behavior != null)
                            {
                                if (player.Behavior.BehaviorData != null)
                                {
                                    // One line is written per entry in dictState. Each line shows
                                    // the active chain of substates below that state, built by
                                    // GetStateChain.
                                    foreach (KeyValuePair<int, LSState> kv in player.Behavior.BehaviorData.dictState)
                                    {
                                        sb.AppendFormat("[Behavior-dictState] {0} \r\n", GetStateChain(kv.Value));
                                    }
                                    if (player.Behavior.BehaviorData.CurActing != null)
                                    {
                                        sb.AppendFormat("[Behavior-CurActing] {0} \r\n", player.Behavior.BehaviorData.CurActing.ActingName);
                                    }
                                }

                                // GetCurHitActing is called each time the value is needed. The
                                // line prints the acting name and both speeds when the data is
                                // present, and prints "null" when it is not.
                                if (player.Behavior.GetCurHitActing() != null)
                                {
                                    if (player.Behavior.GetCurHitActing().beHitActingData == null)
                                    {
                                        sb.AppendFormat("[Behavior-beHitActingData] null\r\n");
                                    }
                                    else
                                    {
                                        sb.AppendFormat("[Behavior-beHitActingData] {0} SpeedX:{1} SpeedY:{2}\r\n", player.Behavior.GetCurHitActing().beHitActingData.m_strActingName, player.Behavior.GetCurHitActing().beHitActingData.m_nSpeedX, player.Behavior.GetCurHitActing().beHitActingData.m_nSpeedY);
                                    }
                                }
                            }
                            if (player.AISystem != null)
                            {
                                sb.AppendFormat("[AI] {0} \r\n", player.AISystem.GetEnableAI());
                                if (player.AISystem.LocomotionState != null)
                                {
                                    // Shows the AI locomotion path as type names joined by "-".
                                    // The four flags that follow report the destination result of
                                    // the locomotion state.
                                    sb.AppendFormat("[AI-LocomotionState] {0} \r\n", GetAIStateChain(player.AISystem.LocomotionState));
                                    sb.AppendFormat("[AI-LocomotionState-isDestinationReached] {0} \r\n", player.AISystem.LocomotionState._isDestinationReached);
                                    sb.AppendFormat("[AI-LocomotionState-_isDestinationUnreachable] {0} \r\n", player.AISystem.LocomotionState._isDestinationUnreachable);
                                    sb.AppendFormat("[AI-LocomotionState-_isDestinationBreak] {0} \r\n", player.AISystem.LocomotionState._isDestinationBreak);
                                    sb.AppendFormat("[AI-LocomotionState-_isDestinationNoWay] {0} \r\n", player.AISystem.LocomotionState._isDestinationNoWay);
                                }
                                if (player.AISystem.IntentionState != null)
                                {
                                    sb.AppendFormat("[AI-IntentionState] {0} \r\n", GetAIStateChain(player.AISystem.IntentionState));
                                    // Looks at the deepest active intention state. Only when that
                                    // state is an LSAIIntention_BaseStrike is its skill-end flag
                                    // written.
                                    if (GetLastAIState(player.AISystem.IntentionState) != null && GetLastAIState(player.AISystem.IntentionState) is LSAIIntention_BaseStrike)
                                    {
                                        sb.AppendFormat("[AI-LSAIIntention_BaseStrike-m_bIsSkillEnd] {0} \r\n", (GetLastAIState(player.AISystem.IntentionState) as LSAIIntention_BaseStrike).m_bIsSkillEnd);
                                    }
                                }
                            }
                            sb.AppendFormat("[IsCurEntityInUse] {0} \r\n", player.IsCurEntityInUse);
                            if (player.TeamReviveComp != null)
                            {
                                sb.AppendFormat("[ReviveState] {0} \r\n", player.TeamReviveComp.compState);
                                sb.AppendFormat("[ReviveTime] {0} \r\n", player.TeamReviveComp.GetReviveTimeFrame());
                                // The revive counters come from entityWorld's own team manager.
                                // This differs from FrameKeyData, which always uses the main
                                // world's.
                                LSPlayerTeam playerTeam = entityWorld.PlayerTeamManager.GetPlayerTeam(player.PlayerGUID);
                                if (playerTeam != null)
                                {
                                    sb.AppendFormat("[Cur_ReviveTimes] {0} \r\n", playerTeam.Cur_revive_times);
                                    sb.AppendFormat("[Can_ReviveTimes] {0} \r\n", playerTeam.Can_revive_times);
                                    sb.AppendFormat("[GiveUpRevive] {0} \r\n", playerTeam.BGiveUpRevive);
                                }
                            }
                        }
                        // Damage sources are printed and cleared whenever the player has an
                        // Attribute, whatever the level settings, as long as the Player object is
                        // allowed.
                        if (player.Attribute != null)
                        {
                            List<string> damageSourceList = player.Attribute.DamageSourceList;
                            if (damageSourceList != null)
                            {
                                foreach (var data in damageSourceList)
                                {
                                    sb.AppendFormat("[MakeAttackData] {0} \r\n", data);
                                }
                                player.Attribute.ClearDamageSourceData();
                            }
                        }
                        sb.AppendFormat("======PlayerGUID:{0} End====== \r\n", player.PlayerGUID);
                        sb.Append("\r\n");
                    }
                }
            }
            // The monster section has the same shape as the player section but fewer fields. There
            // are no seat or animator lines, and nothing is printed for AI or revive.
            logObject = LogObject.Monster;
            if (logger.IsLogObjectAllowed(logObject))
            {
                List<LSEntity> monsterList = entityWorld.EntityCollection.Monsters;
                for (int i = 0; i < monsterList.Count; i++)
                {
                    // Unlike the player loop, entries are not null-checked before their BuddyID is
                    // read.
                    sb.AppendFormat("======MonstersBuddyID:{0} Start====== \r\n", monsterList[i].BuddyID);
                    logLevel = LogLevel.Basics;
                    if (logger.IsLogLevelAllowed(logLevel))
                    {
                        if (monsterList[i].Transform != null)
                        {
                            sb.AppendFormat("[Monsters] TemplateID {0} Position {1},{2},{3} \r\n", monsterList[i].TemplateID, monsterList[i].Transform.Pos.x, monsterList[i].Transform.Pos.y, monsterList[i].Transform.Pos.z);
                            sb.AppendFormat("[Monsters] [FaceRight] {0} \r\n", monsterList[i].Transform.FaceRight);
                        }
                        if (monsterList[i].LsSkill != null)
                        {
                            sb.AppendFormat("[Monsters] [UsingSkillID] {0} \r\n", monsterList[i].LsSkill.UsingSkillID);
                        }
                        if (monsterList[i].Attribute != null)
                        {
                            sb.AppendFormat("[Monsters] [Gongji] {0} \r\n", monsterList[i].Attribute.GetAttr(AttrID.attrPhysicAttack));
                            sb.AppendFormat("[Monsters] [Fangyu] {0} \r\n", monsterList[i].Attribute.GetAttr(AttrID.attrPhysicDefense));
                            sb.AppendFormat("[Monsters] [Life] {0} \r\n", monsterList[i].Attribute.GetAttr(AttrID.attrCurLife));
                            sb.AppendFormat("[Monsters] [Energy] {0} \r\n", monsterList[i].Attribute.teamAttr.TeamCurEnergy);
                            // For monsters, the value labelled Rage is read from the
                            // attrCurenergyMulti attribute and not from teamAttr.
                            sb.AppendFormat("[Monsters] [Rage] {0} \r\n", monsterList[i].Attribute.GetAttr(AttrID.attrCurenergyMulti));
                            sb.AppendFormat("[Monsters] [RunSpeed] X {0} Y {1} Z {2} \r\n", monsterList[i].Attribute.RunSpeed.x, monsterList[i].Attribute.RunSpeed.y, monsterList[i].Attribute.RunSpeed.z);
                            //攻击信息
                            List<LSHitContext> attackDataList = monsterList[i].Attribute.AttackList;
                            if (attackDataList != null)
                            {
                                foreach (var data in attackDataList)
                                {
                                    sb.Append(AttackDataLog("[Monsters] [AttackData]", data));
                                }
                                monsterList[i].Attribute.ClearAttackData();
                            }
                            //被击信息
                            attackDataList = monsterList[i].Attribute.TargetList;
                            if (attackDataList != null)
                            {
                                foreach (var data in attackDataList)
                                {
                                    sb.Append(TargetDataLog("[Monsters] [TargetData]", data));
                                }
                                monsterList[i].Attribute.ClearTargetData();
                            }
                        }
                    }
                    // Monsters at Primary level stop after the CountProtect line. They get no
                    // point-protect, shield, auto-fight, behavior-chain or AI lines.
                    logLevel = LogLevel.Primary;
                    if (logger.IsLogLevelAllowed(logLevel))
                    {
                        if (monsterList[i].Behavior != null && monsterList[i].Behavior.StateMain != null)
                        {
                            sb.AppendFormat("[Monsters] [StateID] {0} \r\n", monsterList[i].Behavior.StateMain.GetCurrentChildStateID());
                            sb.AppendFormat("[Monsters] [AniName] {0} \r\n", monsterList[i].BehaviorData.ModelAniName);
                        }
                        if (monsterList[i].Model != null)
                        {
                            sb.AppendFormat("[Monsters] [Factor] {0} \r\n", monsterList[i].Model.FactorsStr);
                        }
                        if (monsterList[i].BuffSystem != null)
                        {
                            sb.AppendFormat("[Monsters] [Buff] {0} \r\n", monsterList[i].BuffSystem.ToString());
                        }
                        if (monsterList[i].Behavior != null)
                        {
                            sb.AppendFormat("[Monsters] [Halt] {0} \r\n", monsterList[i].Behavior.Halt);
                        }
                        if (monsterList[i].GodComp != null)
                        {
                            sb.AppendFormat("[Monsters] [God] {0} \r\n", monsterList[i].GodComp.IsGod());
                        }
                        if (monsterList[i].SteadyComp != null)
                        {
                            sb.AppendFormat("[Monsters] [Steady] {0} \r\n", monsterList[i].SteadyComp.GetSteady());
                        }
                        if (monsterList[i].CountProtectComp != null)
                        {
                            sb.AppendFormat("[Monsters] [CountProtect] {0}  {1} {2} \r\n", monsterList[i].CountProtectComp.IsProtect(), monsterList[i].CountProtectComp.IsInProtectedTime(), monsterList[i].CountProtectComp.IsInForceProtectedTime());
                        }
                    }
                    // Monster damage sources are printed and cleared at every level, just as they
                    // are for players.
                    if (monsterList[i].Attribute != null)
                    {
                        List<string> damageSourceList = monsterList[i].Attribute.DamageSourceList;
                        if (damageSourceList != null)
                        {
                            foreach (var data in damageSourceList)
                            {
                                sb.AppendFormat("[Monsters] [MakeAttackData] {0} \r\n", data);
                            }
                            monsterList[i].Attribute.ClearDamageSourceData();
                        }
                    }
                    sb.AppendFormat("======MonstersBuddyID:{0} End====== \r\n", monsterList[i].BuddyID);
                    sb.Append("\r\n");
                }
            }
            // The missile section has no LogObject check. Missiles are written, and their lists
            // cleared, whenever the frame dump itself runs.
            List<LSEntity> missileList = entityWorld.EntityCollection.MissileList;
            for (int i = 0; i < missileList.Count; i++)
            {
                sb.AppendFormat("====== Missile BuddyID:{0} Start====== \r\n", missileList[i].BuddyID);
                logLevel = LogLevel.Basics;
                if (logger.IsLogLevelAllowed(logLevel))
                {
                    if (missileList[i].Transform != null)
                    {
                        sb.AppendFormat("[Missile] TemplateID {0} Position {1},{2},{3} \r\n", missileList[i].TemplateID, missileList[i].Transform.Pos.x, missileList[i].Transform.Pos.y, missileList[i].Transform.Pos.z);
                        sb.AppendFormat("[Missile] [FaceRight] {0} \r\n", missileList[i].Transform.FaceRight);
                    }
                    if (missileList[i].LsSkill != null)
                    {
                        sb.AppendFormat("[Missile] [UsingSkillID] {0} \r\n", missileList[i].LsSkill.UsingSkillID);
                    }
                    if (missileList[i].Attribute != null)
                    {
                        sb.AppendFormat("[Missile] [Gongji] {0} \r\n", missileList[i].Attribute.GetAttr(AttrID.attrPhysicAttack));
                        sb.AppendFormat("[Missile] [Fangyu] {0} \r\n", missileList[i].Attribute.GetAttr(AttrID.attrPhysicDefense));
                        sb.AppendFormat("[Missile] [Life] {0} \r\n", missileList[i].Attribute.GetAttr(AttrID.attrCurLife));
                        sb.AppendFormat("[Missile] [Energy] {0} \r\n", missileList[i].Attribute.teamAttr.TeamCurEnergy);
                        // The Rage label is again read from attrCurenergyMulti, just as for
                        // monsters.
                        sb.AppendFormat("[Missile] [Rage] {0} \r\n", missileList[i].Attribute.GetAttr(AttrID.attrCurenergyMulti));
                        sb.AppendFormat("[Missile] [RunSpeed] X {0} Y {1} Z {2} \r\n", missileList[i].Attribute.RunSpeed.x, missileList[i].Attribute.RunSpeed.y, missileList[i].Attribute.RunSpeed.z);
                        //攻击信息
                        List<LSHitContext> attackDataList = missileList[i].Attribute.AttackList;
                        if (attackDataList != null)
                        {
                            foreach (var data in attackDataList)
                            {
                                sb.Append(AttackDataLog("[Missile] [AttackData]", data));
                            }
                            missileList[i].Attribute.ClearAttackData();
                        }
                        //被击信息
                        attackDataList = missileList[i].Attribute.TargetList;
                        if (attackDataList != null)
                        {
                            foreach (var data in attackDataList)
                            {
                                sb.Append(TargetDataLog("[Missile] [TargetData]", data));
                            }
                            missileList[i].Attribute.ClearTargetData();
                        }
                    }
                }
                logLevel = LogLevel.Primary;
                if (logger.IsLogLevelAllowed(logLevel))
                {
                    // BehaviorData is checked separately from StateMain here. A missile can
                    // therefore print AniName even without a state machine.
                    if (missileList[i].Behavior != null && missileList[i].Behavior.StateMain != null)
                    {
                        sb.AppendFormat("[Missile] [StateID] {0} \r\n", missileList[i].Behavior.StateMain.GetCurrentChildStateID());
                    }
                    if (missileList[i].BehaviorData != null)
                        sb.AppendFormat("[Missile] [AniName] {0} \r\n", missileList[i].BehaviorData.ModelAniName);
                    if (missileList[i].Model != null)
                    {
                        sb.AppendFormat("[Missile] [Factor] {0} \r\n", missileList[i].Model.FactorsStr);
                    }
                    if (missileList[i].BuffSystem != null)
                    {
                        sb.AppendFormat("[Missile] [Buff] {0} \r\n", missileList[i].BuffSystem.ToString());
                    }
                    // Missiles at Primary level print no God, Steady or CountProtect lines.
                    if (missileList[i].Behavior != null)
                    {
                        sb.AppendFormat("[Missile] [Halt] {0} \r\n", missileList[i].Behavior.Halt);
                    }
                }

                if (missileList[i].Attribute != null)
                {
                    List<string> damageSourceList = missileList[i].Attribute.DamageSourceList;
                    if (damageSourceList != null)
                    {
                        foreach (var data in damageSourceList)
                        {
                            sb.AppendFormat("[Missile] [MakeAttackData] {0} \r\n", data);
                        }
                        // After this clear, the missile's damage sources are not shown again in a
                        // later frame.
                        missileList[i].Attribute.ClearDamageSourceData();
                    }
                }
                sb.AppendFormat("======Missile BuddyID:{0} End====== \r\n", missileList[i].BuddyID);
                sb.Append("\r\n");
            }
            // Pits repeat the monster layout field for field, with a [Pits] prefix on every line.
            logObject = LogObject.Pits;
            if (logger.IsLogObjectAllowed(logObject))
            {
                List<LSEntity> pitList = entityWorld.EntityCollection.Pits;
                for (int i = 0; i < pitList.Count; i++)
                {
                    sb.AppendFormat("======PitsBuddyID:{0} Start====== \r\n", pitList[i].BuddyID);
                    logLevel = LogLevel.Basics;
                    if (logger.IsLogLevelAllowed(logLevel))
                    {
                        if (pitList[i].Transform != null)
                        {
                            sb.AppendFormat("[Pits] TemplateID {0} Position {1},{2},{3} \r\n", pitList[i].TemplateID, pitList[i].Transform.Pos.x, pitList[i].Transform.Pos.y, pitList[i].Transform.Pos.z);
                            sb.AppendFormat("[Pits] [FaceRight] {0} \r\n", pitList[i].Transform.FaceRight);
                        }
                        if (pitList[i].LsSkill != null)
                        {
                            sb.AppendFormat("[Pits] [UsingSkillID] {0} \r\n", pitList[i].LsSkill.UsingSkillID);
                        }
                        if (pitList[i].Attribute != null)
                        {
                            sb.AppendFormat("[Pits] [Gongji] {0} \r\n", pitList[i].Attribute.GetAttr(AttrID.attrPhysicAttack));
                            sb.AppendFormat("[Pits] [Fangyu] {0} \r\n", pitList[i].Attribute.GetAttr(AttrID.attrPhysicDefense));
                            sb.AppendFormat("[Pits] [Life] {0} \r\n", pitList[i].Attribute.GetAttr(AttrID.attrCurLife));
                            sb.AppendFormat("[Pits] [Energy] {0} \r\n", pitList[i].Attribute.teamAttr.TeamCurEnergy);
                            sb.AppendFormat("[Pits] [Rage] {0} \r\n", pitList[i].Attribute.GetAttr(AttrID.attrCurenergyMulti));
                            sb.AppendFormat("[Pits] [RunSpeed] X {0} Y {1} Z {2} \r\n", pitList[i].Attribute.RunSpeed.x, pitList[i].Attribute.RunSpeed.y, pitList[i].Attribute.RunSpeed.z);
                            //攻击信息
                            List<LSHitContext> attackDataList = pitList[i].Attribute.AttackList;
                            if (attackDataList != null)
                            {
                                foreach (var data in attackDataList)
                                {
                                    sb.Append(AttackDataLog("[Pits] [AttackData]", data));
                                }
                                pitList[i].Attribute.ClearAttackData();
                            }
                            //被击信息
                            attackDataList = pitList[i].Attribute.TargetList;
                            if (attackDataList != null)
                            {
                                foreach (var data in attackDataList)
                                {
                                    sb.Append(TargetDataLog("[Pits] [TargetData]", data));
                                }
                                pitList[i].Attribute.ClearTargetData();
                            }
                        }
                    }
                    logLevel = LogLevel.Primary;
                    if (logger.IsLogLevelAllowed(logLevel))
                    {
                        if (pitList[i].Behavior != null && pitList[i].Behavior.StateMain != null)
                        {
                            sb.AppendFormat("[Pits] [StateID] {0} \r\n", pitList[i].Behavior.StateMain.GetCurrentChildStateID());
                            sb.AppendFormat("[Pits] [AniName] {0} \r\n", pitList[i].BehaviorData.ModelAniName);
                        }
                        if (pitList[i].Model != null)
                        {
                            sb.AppendFormat("[Pits] [Factor] {0} \r\n", pitList[i].Model.FactorsStr);
                        }
                        if (pitList[i].BuffSystem != null)
                        {
                            sb.AppendFormat("[Pits] [Buff] {0} \r\n", pitList[i].BuffSystem.ToString());
                        }
                        if (pitList[i].Behavior != null)
                        {
                            sb.AppendFormat("[Pits] [Halt] {0} \r\n", pitList[i].Behavior.Halt);
                        }
                        if (pitList[i].GodComp != null)
                        {
                            sb.AppendFormat("[Pits] [God] {0} \r\n", pitList[i].GodComp.IsGod());
                        }
                        if (pitList[i].SteadyComp != null)
                        {
                            sb.AppendFormat("[Pits] [Steady] {0} \r\n", pitList[i].SteadyComp.GetSteady());
                        }
                        if (pitList[i].CountProtectComp != null)
                        {
                            sb.AppendFormat("[Pits] [CountProtect] {0}  {1} {2} \r\n", pitList[i].CountProtectComp.IsProtect(), pitList[i].CountProtectComp.IsInProtectedTime(), pitList[i].CountProtectComp.IsInForceProtectedTime());
                        }
                    }
                    if (pitList[i].Attribute != null)
                    {
                        List<string> damageSourceList = pitList[i].Attribute.DamageSourceList;
                        if (damageSourceList != null)
                        {
                            foreach (var data in damageSourceList)
                            {
                                sb.AppendFormat("[Pits] [MakeAttackData] {0} \r\n", data);
                            }
                            pitList[i].Attribute.ClearDamageSourceData();
                        }
                    }
                    sb.AppendFormat("======PitsBuddyID:{0} End====== \r\n", pitList[i].BuddyID);
                    sb.Append("\r\n");
                }
            }
            // Every collision camp gets Start and End lines, even when none of its boxes match the
            // filter below. The camps are not filtered by LogObject or level.
            foreach (KeyValuePair<int, LSCollisionCamp> kv in entityWorld.CollisionManager.DictCollideCamps)
            {
                sb.AppendFormat("======CollideCamps Camnp:{0} Start======\r\n", kv.Key);
                // Colliders and collidees are listed separately. The cBox number is the box's
                // index in its own list, so it counts every entry, not only the ones printed.
                for (int i = 0; i < kv.Value.collider.Count; i++)
                {
                    // Only boxes whose owner has a negative BuddyID are written. Each box is
                    // written as its ToString text on a line of its own.
                    if (kv.Value.collider[i].owner.BuddyID < 0)
                    {//只记录debug
                        sb.AppendFormat("[collider] owner:{0} cBox:{1}\r\n", kv.Value.collider[i].owner.BuddyID, i);
                        sb.Append(kv.Value.collider[i].box.ToString());
                        sb.Append("\r\n");
                    }
                }
                for (int i = 0; i < kv.Value.collidee.Count; i++)
                {
                    if (kv.Value.collidee[i].owner.BuddyID < 0)
                    {//只记录debug
                        sb.AppendFormat("[collidee] owner:{0} cBox:{1}\r\n", kv.Value.collidee[i].owner.BuddyID, i);
                        sb.Append(kv.Value.collidee[i].box.ToString());
                        sb.Append("\r\n");
                    }
                }
                sb.AppendFormat("======CollideCamps Camnp:{0} End======\r\n", kv.Key);
            }

            sb.AppendFormat("=============LogFrame No.{0} End============= \r\n", entityWorld.GetFrameIndex());
            // The whole frame is sent as one LogDebug call straight to glm. It does not go through
            // the main and predict routing of this class's LogDebug overloads.
            game.gameLogManager.LogDebug(glm, sb.ToString());
        }

        /// <summary>
        /// Follows CurSubState links down from the given state. Each active substate is written as
        /// "TypeName(StateID)", and the entries are joined by "-". The starting state is not
        /// included. For example, a state whose substate is of type A with StateID 3, which in turn
        /// has a substate of type B with StateID 7, gives "A(3)-B(7)". A state with no substate
        /// gives "".
        /// </summary>
        public string GetStateChain(LSState state)
        {
            string chain = "";
            while (state.CurSubState != null)
            {
                chain += string.Format("{0}({1})", state.CurSubState.GetType().Name, state.CurSubState.StateID);
                state = state.CurSubState;
                if (state.CurSubState != null)
                {
                    chain += "-";
                }
            }
            return chain;
        }

        /// <summary>
        /// Works like GetStateChain for AI states, but writes type names only, with no IDs. For
        /// example, two nested substates of types X and Y give "X-Y". Each step casts the substate
        /// to LSAIState before following it further.
        /// </summary>
        public string GetAIStateChain(LSAIState state)
        {
            string chain = "";
            while (state.CurSubState != null)
            {
                chain += state.CurSubState.GetType().Name;
                state = state.CurSubState as LSAIState;
                if (state.CurSubState != null)
                {
                    chain += "-";
                }
            }
            return chain;
        }

        /// <summary>
        /// Returns the deepest state reached by following CurSubState. The state that is passed in
        /// is returned when it has no substate. The early return inside the loop gives the same
        /// result as finishing the loop.
        /// </summary>
        public LSAIState GetLastAIState(LSAIState state)
        {
            while (state.CurSubState != null)
            {
                state = state.CurSubState as LSAIState;
                if (state.CurSubState == null)
                {
                    return state;
                }
            }
            return state;
        }

        /// <summary>
        /// 返回调用堆栈(当前位置)
        /// </summary>
        /// <returns></returns>
        public static string PrintStackTrack()
        {
            string trace = string.Empty;
            // Passing true asks for file names and line numbers. These appear only where the
            // runtime has debug symbols available.
            System.Diagnostics.StackTrace t = new System.Diagnostics.StackTrace(true);
            trace = t.ToString();
            return trace;
        }
	}
}
