/*
 * Keeps a player's team collect-energy gauge, held on the parent's attributes as a bar value plus
 * a stage count, and grants combo rewards into it. Each frame Update runs the cooldown or collect
 * timer and ages the combo timer. It then reads the current combo count from the match record and
 * feeds it to LastComboNum and LastComboNum_Over100, which move reached thresholds in
 * dict_FinishReward from Hidden to Arrive, and UpdateReward pays Arrive entries as energy and
 * marks them EatUp. ComboEnd, registered in Init, puts every threshold back to Hidden.
 */
using System;
using System.Collections.Generic;
using DeepCopy;
using GameData;
using Tableload;

namespace BattleLogic
{
    [Snapshot]
    public class LSComboCollectEnergyComp : LSLogicComponent
    {
        /// <summary>
        /// Update has branches for Drop (cooldown countdown) and Collect (timed energy grant);
        /// UpEnergy has no branch there.
        /// </summary>
        private enum CollectEnergyState
        {
            Collect,            //蓄力
            UpEnergy,           //升能量
            Drop                //下降
        }

        private CollectEnergyState curCollectEnergyState = CollectEnergyState.Drop;     //集气状态
        public int MaxStage = 0;
        private int energyLimit = 0;        //怒气总数上限
        private EntityTplData m_cTplData;

        /// <summary>
        /// Read from game config on every access; all reward percents below are percents of this
        /// value.
        /// </summary>
        public int MaxEnergy
        {
            get
            {
                return DataLayer.Instance.gameConfigData.m_nCollectEnergyMax;
            }
        }

        public static readonly int ComboLimite = 1000000000;

        /// <summary>
        /// The attribute is divided by the frame rate with truncation, so an attribute of 95 at 30
        /// frames per second gives 3 per frame.
        /// </summary>
        public int nNotFullEnergyDropPerFrame
        {
            get
            {
                return (int)(Parent.Attribute.GetAttr(AttrID.enumMSEAID_NotFullEnergyCost) / LSDefine.LS_FRAME_RATE);
            }
        }

        private int nUpEnergyRemainNum;

        /// <summary>
        /// (combo bound, percent) pairs scanned in order by GetFlyBallNum.
        /// </summary>
        private List<KeyValuePair<int, int>> ComboAddEnergy = new List<KeyValuePair<int, int>>();
        /// <summary>
        /// Maps a combo threshold to the percent of MaxEnergy granted when it is reached; built in
        /// InitData.
        /// </summary>
        private Dictionary<int, int> Dict_ComboAddEnergy = new Dictionary<int, int>();
        /// <summary>
        /// Over100 is the spacing of the extra thresholds above HighKeyLess100, and Over100Reward
        /// is the percent each extra step grants; both come from misc row 9037.
        /// </summary>
        private int Over100 = 0;
        private int Over100Reward = 0;
        /// <summary>
        /// Largest table threshold; counts above it are rewarded through the Over100 steps instead.
        /// </summary>
        public int HighKeyLess100 = 0;

        /// <summary>
        /// Exact hit counts mapped to an amount passed to ModifyTeamCurEnergy in OnHitCombo.
        /// </summary>
        private Dictionary<int, int> m_blueEnergyDict = new Dictionary<int, int>();

        /// <summary>
        /// CollectionTimeMax is the length of a collect window; CurCollectionTimeMax is the
        /// per-frame counter that Update compares against it.
        /// </summary>
        public int CollectionTimeMax = 0;
        public int CurCollectionTimeMax = 0;
        private int AddEnergyNum = 0;

        private bool ReadFlyBall = false;
        public int m_curComboTime = 0;
        public int m_LastHitTimes = 0;
        /// <summary>
        /// Frames without a new hit after which isInCombo turns off; read from game config in Init.
        /// </summary>
        private int comboTimeOverTime = 0;
        private bool isInCombo = false;
        public int _LastComboNum = 0;
        /// <summary>
        /// Setting a new value moves each positive threshold at or below it from Hidden to Arrive,
        /// and Arrive or EatUp entries are left as they are. Example: thresholds 10, 30 and 50 with
        /// a new count of 35 mark 10 and 30. Setting the same value only stores it.
        /// </summary>
        public int LastComboNum
        {
            get { return _LastComboNum; }
            set
            {
                if (_LastComboNum != value)
                {
                    List<int> tempCombo = new List<int>();
                    foreach (var key in Dict_ComboAddEnergy)
                    {
                        if (!(value < key.Key))
                        {
                            tempCombo.Add(key.Key);
                        }
                    }
                    for (int i = 0; i < tempCombo.Count; i++)
                    {
                        if (tempCombo[i] > 0)
                        {
                            if (dict_FinishReward.ContainsKey(tempCombo[i]))
                            {
                                if (dict_FinishReward[tempCombo[i]] == ComboState.Hidden)
                                {
                                    dict_FinishReward[tempCombo[i]] = ComboState.Arrive;
                                }
                            }
                        }
                    }
                }
                _LastComboNum = value;
            }
        }

        private bool isInit=false;

        public int _LastComboNum_Over100 = 0;
        /// <summary>
        /// Adds rolling thresholds above HighKeyLess100, spaced Over100 apart, starting one step
        /// above the highest threshold already paid.
        /// </summary>
        public int LastComboNum_Over100
        {
            get { return _LastComboNum_Over100; }
            set
            {
                if (_LastComboNum_Over100 != value)
                {
                    if (value > HighKeyLess100 && Over100 > 0)
                    {

                        // The backing field is stored only when the count sits exactly on a step,
                        // for example HighKeyLess100 50, Over100 100 and value 250; otherwise it
                        // keeps its old value.
                        int remain = (value - HighKeyLess100) % Over100;
                        //今满意足了
                        if (remain == 0 &&Over100!=0&& value > 0)
                        {
                            _LastComboNum_Over100 = value;
                        }
                        //找出当前的最高键值
                        int maxKey = 0;
                        // Highest threshold already paid, whether a table threshold or an earlier
                        // step; new steps start above it so paid steps are not marked again.
                        foreach (var d in dict_FinishReward)
                        {
                            if (d.Key > maxKey && d.Value == ComboState.EatUp)
                            {
                                maxKey = d.Key;
                            }
                        }

                        //循环，从比最大值偏移一个100再累加100，知道找到比value小的值
                        int flag = 0;
                        // Trace with Over100 100, highest EatUp key 50 and value 260: flag becomes
                        // 150 and then 250, and both are marked Arrive. The loop stops because 260
                        // is not above 350. A step equal to value is not marked, because value
                        // must exceed flag.
                        while (value > flag + Over100)
                        {
                            if (flag ==0)
                            {
                                flag = maxKey+ Over100;
                            }
                            else
                            {
                                flag += Over100;
                            }
                            if (flag>0 && value > flag)
                            {
                                if (!dict_FinishReward.ContainsKey(flag))
                                {
                                    dict_FinishReward.Add(flag, ComboState.Arrive);
                                }
                                else
                                {
                                    if (dict_FinishReward[flag] == ComboState.Hidden)
                                    {
                                        dict_FinishReward[flag] = ComboState.Arrive;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #region Init
        /// <summary>
        /// Rebuilds m_blueEnergyDict from the combo config; Dictionary.Add throws if two entries
        /// share a combo count, and a null config leaves the dictionary empty.
        /// </summary>
        private void InitComboGameConfig()
        {
            if (m_blueEnergyDict == null)
                m_blueEnergyDict = new Dictionary<int, int>();
            m_blueEnergyDict.Clear();
            var config = DataLayer.Instance.gameConfigData.GetGameConfigComboConfig();
            if (config == null)
                return;
            for (int i = 0; i < config.Count; i++)
            {
                m_blueEnergyDict.Add(config[i].nComboNum, config[i].nAddEnergy);
            }
        }

        override public void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            // Combo end resets the reward states; each hit-count update restarts the combo timer
            // and may add energy.
            RegisterMsg(HitEvent.COMBO_END, (MsgCallback)this.ComboEnd);
            RegisterMsg<int>(HitEvent.CLMessage_Message_UpHitTimes, (MsgCallback<int>)OnHitCombo);

            // The misc value is parsed as an integer and scaled by the frame rate to set the team
            // collection max cooldown; int.Parse throws on a non-numeric value.
            Tableload.StrucCTblMisc ctblmisc = tablemgr.Instance.g_oTblMisc.Get(12402);
            if (ctblmisc != null)
            {
                int iVal = int.Parse(ctblmisc.m_strValue) * LSDefine.LS_FRAME_RATE;
                Parent.EntityWorld.PlayerTeamManager.SetPlayerTeamCollectionMaxCD(Parent, iVal);
            }

            InitData();
            // Integer arithmetic: with a frame rate of 30 and a divisor of 1000 this gives 7500 /
            // 1000 = 7 frames.
            CollectionTimeMax = 250 * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE;
            m_curComboTime = 0;
            m_LastHitTimes = 0;
            comboTimeOverTime = DataLayer.Instance.gameConfigData.m_nComboOverTime.Value;

            InitComboGameConfig();
        }

        /// <summary>
        /// Loads stage limits and the combo threshold tables. A zero TemplateID returns before
        /// anything runs, which leaves isInit false so Update skips combo rewards.
        /// </summary>
        private void InitData()
        {
            if (Parent.TemplateID == 0)
                return;
            m_cTplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
            if (m_cTplData != null)
            {
                MaxStage = m_cTplData.m_CollectEnergyData.nEnergyStageMax;

            }
            // Packed cap used by OnUseSkillEnergyChange, stage times 10000 plus bar value:
            // MaxStage 2 and MaxEnergy 10000 give 30000.
            energyLimit = MaxStage * 10000 + MaxEnergy;
            nUpEnergyRemainNum = (int)Parent.Attribute.GetAttr(AttrID.enumMSEAID_EnergyNumLimitOffset);
            curCollectEnergyState = CollectEnergyState.Drop;

           
            List<int> key=new List<int>();
            List<int> value=new List<int>();
           
            // Row 9036 gives reward percents and row 9035 the matching combo thresholds, both
            // separated by '|' and in the same order; int.Parse throws on a non-numeric entry.
            Tableload.StrucCTblMisc miscT = tablemgr.Instance.g_oTblMisc.Get(9036);
            HighKeyLess100 = 0;
            if (miscT != null)
            {             
                string[] temp = miscT.m_strValue.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < temp.Length; i++)
                {
                    key.Add(int.Parse(temp[i]));
                }
            }
            Tableload.StrucCTblMisc miscT2 = tablemgr.Instance.g_oTblMisc.Get(9035);
            if (miscT2 != null)
            {              
                string[] temp = miscT2.m_strValue.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < temp.Length; i++)
                {
                    value.Add(int.Parse(temp[i]));
                }
            }

            // HighKeyLess100 ends as the largest threshold, or 0 when none is positive.
            for (int i = 0; i < value.Count; i++)
            {
                if (value[i] > HighKeyLess100)
                {
                    HighKeyLess100 = value[i];
                }
            }

            Tableload.StrucCTblMisc miscT3 = tablemgr.Instance.g_oTblMisc.Get(9037);
            if (miscT3 != null)
            {
                // Expects at least two parts. A part that fails TryParse sets its field to 0, and
                // an Over100 of 0 turns off the extra steps in LastComboNum_Over100.
                string[] temp = miscT3.m_strValue.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                //temp[0]为大于HighKeyLess100的number
                if (int.TryParse(temp[0],out Over100) )
                {
                    
                }
                //temp[1]为大于HighKeyLess100的reward
                if (int.TryParse(temp[1], out Over100Reward))
                {

                }
            }

            // Thresholds pair with percents by position, so the map is rebuilt only when the
            // counts match; otherwise the previous map stays. Non-positive thresholds are skipped,
            // and a repeated threshold makes Add throw.
            if (key != null && value != null&&key.Count == value.Count)
            {
           
                Dict_ComboAddEnergy.Clear();
                for (int i = 0; i < key.Count; i++)
                {
                    if (value[i] <= 0)
                        continue;
                    Dict_ComboAddEnergy.Add(value[i], key[i]);
                }
            }

            
                // Each positive threshold gets a Hidden entry if it has none; existing entries,
                // rolling steps included, keep their state across repeated InitData calls.
                for (int i = 0; i < value.Count; i++)
                {
                    if (!dict_FinishReward.ContainsKey(value[i]) && value[i] > 0)
                    {
                        dict_FinishReward.Add(value[i], ComboState.Hidden);
                    }
                }
                   

            // Enables the per-frame combo processing in Update.
            isInit = true;
        }

        public override void InitOnGetFromPool(object obj) 
        {
            // Reloads only the tables; the message registration and timers set in Init are not
            // repeated here.
            InitData();
        }

        public override void ResetOnRecycleByPool()
        {

        }

        public override void Destroy() 
        {
            // Stops Update from reading the match record and granting combo rewards.
            isInit = false;
        }
        #endregion


        /// <summary>
        /// Returns every threshold, rolling steps included, to Hidden and zeroes both backing
        /// counts without running the setters, so the next combo can earn each reward again. Keys
        /// are copied first so the dictionary is not changed while it is enumerated.
        /// </summary>
        public void ComboEnd()
        {
            List<int> AllKey=new List<int>();
            foreach(var d in dict_FinishReward)
            {
                AllKey.Add(d.Key);
            }
            for (int i = 0; i < AllKey.Count; i++)
            {
                dict_FinishReward[AllKey[i]] = ComboState.Hidden;
            }
            _LastComboNum_Over100 = 0;
            _LastComboNum = 0;
        }

        /// <summary>
        /// Uses the first pair whose count is above lastHitNum, or 0 if there is none; with
        /// MaxEnergy 10000 and 10 percent, 1000 energy gives 1000 / 500 = 2 balls.
        /// </summary>
        public int GetFlyBallNum(int lastHitNum)
        {
            int bonusRate = 0;
            for (int i = 0; i < ComboAddEnergy.Count; i++)
            {
                if (lastHitNum < ComboAddEnergy[i].Key)
                {
                    bonusRate = ComboAddEnergy[i].Value;
                    break;
                }
            }
            int ballNum = MaxEnergy * bonusRate / 100;
            return ballNum / 500;
        }

        /// <summary>
        /// An exact threshold match gives its percent, and any other count gives Over100Reward;
        /// with MaxEnergy 10000 and 10 percent the result is 1000 / 50 = 20.
        /// </summary>
        public int GetFlyBallNum_2(int lastHitNum)
        {
            int bonusRate = 0;
            if (Dict_ComboAddEnergy.ContainsKey(lastHitNum))
            {
                bonusRate = Dict_ComboAddEnergy[lastHitNum];
            }
            else
            {
                bonusRate = Over100Reward;
            }
            int ballNum = MaxEnergy * bonusRate / 100;
            return ballNum / 50;
        }
        override public void Update()
        {
            // Nothing advances while the entity is not in use or a scenario is running, so timers
            // and rewards pause.
            if (!Parent.IsCurEntityInUse)
            {
                return;
            }
            if (game.scenarioManager.IsScenarioActive())
            {
                return;
            }
            if (curCollectEnergyState == CollectEnergyState.Drop)
            {
                EnergyChange(-nNotFullEnergyDropPerFrame);
                // A cooldown of 0 or more counts down by one per frame, and TargetFinishFrameIndex
                // tracks the frame where it should end. Once it drops below 0 while the in-CD flag
                // is set, both are reset to 0 and the flag is cleared.
                if (Parent.EntityWorld.PlayerTeamManager.GetPlayerTeamCollectionCurCD(Parent) >= 0)
                {
                    int tempCurCD = Parent.EntityWorld.PlayerTeamManager.GetPlayerTeamCollectionCurCD(Parent);
                    Parent.EntityWorld.PlayerTeamManager.SetPlayerTeamCollectionCurCD(Parent, tempCurCD - 1);
                    TargetFinishFrameIndex= (Parent.EntityWorld.GetFrameIndex()+Parent.EntityWorld.PlayerTeamManager.GetPlayerTeamCollectionCurCD(Parent));
                }
                if (Parent.EntityWorld.PlayerTeamManager.GetPlayerTeamCollectionCurCD(Parent) < 0 && Parent.EntityWorld.PlayerTeamManager.GetPlayerTeamCollectionIsInCD(Parent))
                {
                    Parent.EntityWorld.PlayerTeamManager.SetPlayerTeamCollectionCurCD(Parent, 0);
                    TargetFinishFrameIndex = 0;
                    Parent.EntityWorld.PlayerTeamManager.SetPlayerTeamCollectionIsInCD(Parent, false);
                }
            }
            if (curCollectEnergyState == CollectEnergyState.Collect)
            {
                // The counter is not reset after it reaches CollectionTimeMax, so each later frame
                // in this state adds whatever AddEnergyNum has gathered and sets the in-CD flag
                // again.
                CurCollectionTimeMax = CurCollectionTimeMax + 1;
                if (CurCollectionTimeMax >= CollectionTimeMax)
                {
                    EnergyChange(AddEnergyNum);
                    int num = AddEnergyNum;
                    if (AddEnergyNum != 0)
                    {
                        AddEnergyNum = 0;
                    }
                    if (ReadFlyBall)
                    {
                        // The ball count is the added energy over 500, with a minimum of 1: 1200
                        // gives 2 and 300 gives 1.
                        int flyBallNum = num / 500;
                        if (flyBallNum < 1)
                        {
                            flyBallNum = 1;
                        }
                        this.Broadcast<LSEntity, long, int>(DgMsgID.commitenergy, Parent, Parent.BuddyID, flyBallNum);
                        ReadFlyBall = false;
                    }
                    Parent.EntityWorld.PlayerTeamManager.SetPlayerTeamCollectionIsInCD(Parent, true);
                }
            }
            if (isInCombo)
            {
                // m_curComboTime counts frames since the last hit, and reaching comboTimeOverTime
                // ends the combo; if comboTimeOverTime is 0 or less the flag stays on.
                if (m_curComboTime < comboTimeOverTime)
                {
                    m_curComboTime++;
                    if (m_curComboTime == comboTimeOverTime)
                    {
                        isInCombo = false;
                    }
                }
            }
            // Order matters: the setters mark newly reached thresholds Arrive, then UpdateReward
            // pays them and marks them EatUp. LastComboNum_Over100 picks its starting step from
            // EatUp keys paid on earlier frames.
            if (isInit)
            {
                var score = Parent.EntityWorld.MatchFightRecord.GetScoreParamByGuid(Parent.PlayerGUID);
                if(score != null)
                {
                    int temp = score.nCurNowComboCount;
                    LastComboNum=temp;
                    LastComboNum_Over100 = temp;
                    UpdateReward();
                }
            }
        }

        /// <summary>
        /// Sums the percents of all Arrive entries and marks them EatUp even when they earn 0.
        /// Table thresholds take their percent from Dict_ComboAddEnergy, and steps above
        /// HighKeyLess100 take Over100Reward. Example: MaxEnergy 10000 with thresholds worth 5 and
        /// 10 percent arriving together gives 1500 energy in one EnergyChange. Keys are collected
        /// before states change so the dictionary is not modified during the loop.
        /// </summary>
        private void UpdateReward()
        {
           
            int progress=0;
            List<int> eated = new List<int>();
            
            foreach (var temp in dict_FinishReward)
            {
                int innProgress=0;
                if (temp.Value != ComboState.Arrive)
                {
                    continue;
                }
                if (Dict_ComboAddEnergy.ContainsKey(temp.Key))
                {
                    innProgress = Dict_ComboAddEnergy[temp.Key];
                }
                else
                {
                    if (temp.Key>HighKeyLess100)
                    {
                        innProgress = Over100Reward;
                    }
                }

                eated.Add(temp.Key);
                progress += innProgress;
            }
            for (int i = 0; i < eated.Count; i++)
            {
                if (dict_FinishReward.ContainsKey(eated[i]))
                {
                    dict_FinishReward[eated[i]] = ComboState.EatUp;
                }
            }
            if (progress <= 0)
            {
                return;
            }
            int num = MaxEnergy * progress / 100;
            EnergyChange(num);
            // The combobonus message goes out only for the local player.
            if (Parent.IsLocalPlayer)
            {
                this.Broadcast<LSEntity, int>(DgMsgID.combobonus, Parent, LastComboNum);
            }
        }

        /// <summary>
        /// Each hit resets the combo timer; energy is added only when times exactly matches a
        /// configured count.
        /// </summary>
        public void OnHitCombo(int times)
        {
            m_curComboTime = 0;
            m_LastHitTimes = times;
            isInCombo = true;
            if (Parent == null) return;
            if (m_blueEnergyDict.ContainsKey(times))
            {
                // 增加二技能条
                Parent.Attribute.ModifyTeamCurEnergy(m_blueEnergyDict[times]);
            }
        }

        //打满所有的怒气总数，2个技能集气条全部打满(不增加最大怒气值)
        public void SetFullEnergy()
        {
            // Sets the bar and stage directly instead of going through EnergyChange, and always
            // raises GUARD_BREAK.
            Parent.Attribute.TeamCurCollectEnergy = MaxEnergy;
            Parent.Attribute.TeamCurCollectEnergyStage = MaxStage;
            curCollectEnergyState = CollectEnergyState.Drop;
            Parent.ProcessMsg(HitEvent.GUARD_BREAK, MsgDispatchDir.InsToGlobal, null, 0);
            this.Broadcast<LSEntity, long, long>(DgMsgID.PlayerTeamCollectEnergyStageAndValueChanged, Parent, Parent.PlayerGUID, Parent.BuddyID);
        }

        //清除怒气
        public void ClearEnergy()
        {
            Parent.Attribute.TeamCurCollectEnergy = 0;
            Parent.Attribute.TeamCurCollectEnergyStage = 0;
            curCollectEnergyState = CollectEnergyState.Drop;
            this.Broadcast<LSEntity, long, long>(DgMsgID.PlayerTeamCollectEnergyStageAndValueChanged, Parent, Parent.PlayerGUID, Parent.BuddyID);
        }
        //给予buff打满怒气集气条
        public void SetBuffFullEnergy()
        {
            // Leaves the energy values unchanged; it only sets the state to Drop and tells
            // listeners to refresh.
            curCollectEnergyState = CollectEnergyState.Drop;
            this.Broadcast<LSEntity, long, long>(DgMsgID.PlayerTeamCollectEnergyStageAndValueChanged, Parent, Parent.PlayerGUID, Parent.BuddyID);
        }

        /// <summary>
        /// Only positive amounts are applied; zero or a negative amount returns before any change
        /// or broadcast. Reaching MaxEnergy below MaxStage moves up one stage and keeps the
        /// remainder: with MaxEnergy 10000 at stage 0 of 2, 9000 plus 3000 gives stage 1 with a bar
        /// of 2000. At MaxStage the bar is held at MaxEnergy and the state is set to Drop, raising
        /// GUARD_BREAK first if the state was Collect.
        /// </summary>
        private void EnergyChange(int changeNum)
        {
            if (changeNum <= 0)
                return;
            int temp = Parent.Attribute.TeamCurCollectEnergy;
            if (temp == 0 && changeNum <= 0)
                return;
            temp += changeNum;

            if (temp >= MaxEnergy)
            {
                if (Parent.Attribute.TeamCurCollectEnergyStage < MaxStage)
                {
                    Parent.Attribute.TeamCurCollectEnergyStage = 1 + Parent.Attribute.TeamCurCollectEnergyStage;
                    temp -= MaxEnergy;
                }
                else
                {
                    temp = MaxEnergy;
                    if (curCollectEnergyState == CollectEnergyState.Collect)
                    {
                        Parent.ProcessMsg(HitEvent.GUARD_BREAK, MsgDispatchDir.InsToGlobal, null, 0);
                    }
                    curCollectEnergyState = CollectEnergyState.Drop;
                }
            }
            //消耗技能条的时候会出现需要消耗值小于增加值，会出现负数
            if (temp <= 0)
                temp = 0;
            Parent.Attribute.TeamCurCollectEnergy = temp;
            this.Broadcast<LSEntity, long, long>(DgMsgID.PlayerTeamCollectEnergyStageAndValueChanged, Parent, Parent.PlayerGUID, Parent.BuddyID);
        }
        /// <summary>
        /// PLAYER_CHANGE_ENERGY carries the requested amount and is sent even when EnergyChange
        /// ignored it.
        /// </summary>
        public void OnEnergyChange(int changeNum)
        {
            EnergyChange(changeNum);
            game.ProcessGameMsg<LSEntity, int>(Parent.EntityWorld, HitEvent.PLAYER_CHANGE_ENERGY, Parent, changeNum);
        }

        //技能消耗怒气值
        public void OnUseSkillEnergyChange(int costEnergy, int costStage)
        {
            // Stage and bar are packed as stage times 10000 plus bar. Stage 2 with 3500 is 23500,
            // and a cost of stage 1 and 500 is 10500, leaving 13000, stored as stage 1 with a bar
            // of 3000. A cost above the total returns with no change and no message.
            int endEnergy = Parent.Attribute.TeamCurCollectEnergyStage * 10000 + Parent.Attribute.TeamCurCollectEnergy;
            int costAllEnergy = costStage * 10000 + costEnergy;
            if (costAllEnergy > endEnergy)
                return;
            int temp = endEnergy - costAllEnergy;
            // The result is clamped to energyLimit before it is unpacked.
            if (temp > energyLimit)
            {
                temp = energyLimit;
            }
            Parent.Attribute.TeamCurCollectEnergy = temp % 10000;
            Parent.Attribute.TeamCurCollectEnergyStage = temp / 10000;
            // The reported cost is in bar units, with a stage counting as MaxEnergy rather than
            // 10000.
            game.ProcessGameMsg<LSEntity, int>(Parent.EntityWorld, HitEvent.PLAYER_SKILL_NORMAL_USE, Parent, costEnergy + MaxEnergy * costStage);
            this.Broadcast<LSEntity, long, long>(DgMsgID.PlayerTeamCollectEnergyStageAndValueChanged, Parent, Parent.PlayerGUID, Parent.BuddyID);
        }

        private int TargetFinishFrameIndex = 0;
        public bool IsFull()
        {
            // Compares only the bar with MaxEnergy and ignores the stage.
            return Parent.Attribute.TeamCurCollectEnergy >= MaxEnergy;
        }

        /// <summary>
        /// Maps a combo threshold to its reward state: Hidden means not reached, Arrive means
        /// reached but unpaid, and EatUp means paid. It holds both table thresholds and rolling
        /// steps.
        /// </summary>
        private Dictionary<int, ComboState> dict_FinishReward = new Dictionary<int, ComboState>();

        /// <summary>
        /// Copies every field of another LSComboCollectEnergyComp into this one for snapshot
        /// copying. Collections are refilled in place through their Overwrite extensions, and a
        /// null source collection makes the field null. Plain fields, including _LastComboNum and
        /// _LastComboNum_Over100, are assigned directly, so the setters' side effects do not run.
        /// The base and custom overwrites follow.
        /// </summary>
        override public void Overwrite(LSComponent other)
        {
            // Returns early when LSBase.HasOverwrite reports this instance.
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSComboCollectEnergyComp)
            {
                var dest = other as LSComboCollectEnergyComp;
                if (dest.ComboAddEnergy == null) { ComboAddEnergy = null; } else { if (this.ComboAddEnergy == null)this.ComboAddEnergy = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>>(); ComboAddEnergy.Overwrite(dest.ComboAddEnergy); }
                if (dest.Dict_ComboAddEnergy == null) { Dict_ComboAddEnergy = null; } else { if (this.Dict_ComboAddEnergy == null)this.Dict_ComboAddEnergy = new System.Collections.Generic.Dictionary<int, int>(); Dict_ComboAddEnergy.Overwrite(dest.Dict_ComboAddEnergy); }
                Over100 = dest.Over100;
                Over100Reward = dest.Over100Reward;
                HighKeyLess100 = dest.HighKeyLess100;
                if (dest.m_blueEnergyDict == null) { m_blueEnergyDict = null; } else { if (this.m_blueEnergyDict == null)this.m_blueEnergyDict = new System.Collections.Generic.Dictionary<int, int>(); m_blueEnergyDict.Overwrite(dest.m_blueEnergyDict); }
                curCollectEnergyState = dest.curCollectEnergyState;
                MaxStage = dest.MaxStage;
                energyLimit = dest.energyLimit;
                m_cTplData = dest.m_cTplData;
                nUpEnergyRemainNum = dest.nUpEnergyRemainNum;
                CollectionTimeMax = dest.CollectionTimeMax;
                CurCollectionTimeMax = dest.CurCollectionTimeMax;
                AddEnergyNum = dest.AddEnergyNum;
                ReadFlyBall = dest.ReadFlyBall;
                m_curComboTime = dest.m_curComboTime;
                m_LastHitTimes = dest.m_LastHitTimes;
                comboTimeOverTime = dest.comboTimeOverTime;
                isInCombo = dest.isInCombo;
                _LastComboNum = dest._LastComboNum;
                _LastComboNum_Over100 = dest._LastComboNum_Over100;
                isInit = dest.isInit;
                if (dest.dict_FinishReward == null) { dict_FinishReward = null; } else { if (this.dict_FinishReward == null)this.dict_FinishReward = new System.Collections.Generic.Dictionary<int, ComboState>(); dict_FinishReward.Overwrite(dest.dict_FinishReward); }
                TargetFinishFrameIndex = dest.TargetFinishFrameIndex;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
