/*
 * Base behaviour-tree agent that ties a tree to one lockstep game and entity and gives its nodes
 * helper actions: table lookups for an entity's skill lists, percentage and ranged rolls,
 * ground-plane distance, and frame-counted waits. SetParent must run before most helpers, since
 * they read curEntity and its world's GameRandom. Subclasses supply tree parameters through the
 * _GetIntValue and _GetStringValue hooks and the target through GetTarget. The knock-down counter
 * grows through the message handler that SetParent registers.
 */
using System;
using System.Collections.Generic;
using GameData;
using BattleLogic;
using protocol;
using libLockstep;
using Tableload;

public class BaseAgent : behaviac.Agent
{

    /// <summary>
    /// Filled by SetParent: index 0 is the game and index 1 is the entity.
    /// </summary>
    public object[] BTparams;
    public LSEntity curEntity;
    public LSGame curGame;
    public EntityTplData curEntityTplData;
    public int BTParamId;
    public int BeAttackLayTimes = 0;
    int Tem_curLayTimes = 0;
    public void _set_Tem_curLayTimes(int value)
    {
        Tem_curLayTimes = value;
    }
    public int _get_Tem_curLayTimes()
    {
        return Tem_curLayTimes;
    }
    public int TempInt = 0;

    string TemString = "";
    public void _set_TemString(string value)
    {
        TemString = value;
    }
    public string _get_TemString()
    {
        return TemString;
    }
    public int curWaitFrameCount = 0;
    public BaseAgent()
    {
        behaviac.BehaviorLoaderImplement behaviorFileData = new behaviac.BehaviorLoaderImplement();


    }
    /// <summary>
    /// The entity this agent's tree is after; agents without one return null.
    /// </summary>
    public virtual LSEntity GetTarget() { return null; }
    /// <summary>
    /// Override hooks behind GetIntValue and GetStringValue; the base agent answers 0 and "" for
    /// every key.
    /// </summary>
    public virtual int _GetIntValue(string ParamKey) { return 0;    }
    public virtual string _GetStringValue(string ParamKey) { return ""; }

    public void SetBTParamId(int paramId)
    {
        this.BTParamId = paramId;
    }
    public virtual  void SetParent(object[] obj) {
        this.BTparams = obj;
        // With any other length the game, entity and template stay unset and no knock-down handler
        // is registered.
        if (this.BTparams.Length == 2)
        {
            this.curGame = this.BTparams[0] as BattleLogic.LSGame;
            this.curEntity = this.BTparams[1] as BattleLogic.LSEntity;
            // The template comes from the entity's TemplateID, so a missing entity at index 1
            // stops this line.
            this.curEntityTplData = DataLayer.Instance.entityTempData.GetEntityTempByID(this.curEntity.TemplateID);
            // The agent hangs in its entity's message tree (LSBehaviorTree), where the entity's
            // knock-downs arrive.
            RegisterMsg(MessageID.ON_BEATTACK_LAY, OnBeAttackLay);
        }
    }

    /// <summary>
    /// The entity was knocked down once more (GetLayTiems counts them); the message goes on to
    /// the entity's other parts.
    /// </summary>
    private void OnBeAttackLay()
    {
        this.BeAttackLayTimes++;
        SetDoEventReturnFlag(false);
    }
    public int CompaeringVectoer2(Vec2 vector_1, Vec2 vector_2)
    {
        // Maps the 2D x,y onto the 3D x,z plane with height 0, so Distance measures ground
        // distance; the result is cast to int.
        LSVector lSVector1 = new LSVector((long)vector_1.x, 0, (long)vector_1.y);
        LSVector lSVector2 = new LSVector((long)vector_2.x, 0, (long)vector_2.y);
        return (int)(LSVector.Distance(lSVector1, lSVector2));
    }

    public string ConvertIntToString(int param)
    {
        return param.ToString();
    }

    public Vec2 ConvertIntToVector2(int Int1, int Int2)
    {
        Vec2 vector;
        vector.x = Int1;
        vector.y = Int2;
        return vector;
    }

    public string GetBehaviorOpportunityActions(string TypeName) 
    {
        if (this.curEntity == null || this.curEntity.Director == null) return "";
        // Chain: entity template row, then its AI behaviour id parsed with int.Parse, then that
        // id's behaviour rows; the first row whose behaviour name equals TypeName exactly gives
        // the result. Any miss along the way returns "".
        Tableload.StrucCTblBuddy cTblBuddyRow = tablemgr.Instance.g_oTblBuddy.Get(this.curEntity.TemplateID);
        if (cTblBuddyRow != null)
        {
            int aiFunctionID = int.Parse(cTblBuddyRow.m_strAIbehavior);
            List<Tableload.StrucCTblBTBehavior> cTblBTBehaviorRow = tablemgr.Instance.g_oTblBTBehavior.Get(aiFunctionID);
            foreach (var item in cTblBTBehaviorRow)
            {
                if (item.m_strBehavior.Equals(TypeName))
                {
                    return item.m_strPowerfulSkills;
                }
            }
        }
        return "";
    }
    /// <summary>
    /// Same lookup as GetBehaviorOpportunityActions, but returns the row's prime skills.
    /// </summary>
    public string GetBehaviorPrimeActions(string TypeName)
    {
        if (this.curEntity == null || this.curEntity.Director == null) return "";
        Tableload.StrucCTblBuddy cTblBuddyRow = tablemgr.Instance.g_oTblBuddy.Get(this.curEntity.TemplateID);
        if (cTblBuddyRow != null)
        {
            int aiFunctionID = int.Parse(cTblBuddyRow.m_strAIbehavior);
            List<Tableload.StrucCTblBTBehavior> cTblBTBehaviorRow = tablemgr.Instance.g_oTblBTBehavior.Get(aiFunctionID);
            foreach (var item in cTblBTBehaviorRow)
            {
                if (item.m_strBehavior.Equals(TypeName))
                {
                    return item.m_strPrimeSkills;
                }
            }
        }
        return "";
    }
    public int GetIntValue(string paramKey) {
        return this._GetIntValue(paramKey);
    }

    public int GetLayTiems()
    {
        return this.BeAttackLayTimes;
    }
    public bool GetRandom(string paramKey)
    {
        int intValue = this.GetIntValue(paramKey);
        // Treats the parameter as a percent threshold against a roll in 0..100, so larger values
        // make true more likely.
        return this.curEntity.EntityWorld.GameRandom.Range(0, 100,-1) <= intValue;
    }
    public string GetStringValue(string paramKey)
    {
        return this._GetStringValue(paramKey);
    }
    public int Random(int minNum, int maxNum)
    {
        //优先使用虚拟Entity的Random(为了同步 因为后端只实现了handle)
        maxNum++;
        if (this.curGame == null)
        {
            System.Random r = new System.Random();
            int num = r.Next(minNum, maxNum);
            return num;
        }
        return this.curEntity.EntityWorld.GameRandom.Range(minNum, maxNum,-1);
    }
    public int RandomPlusMinus(int param)
    {
       int num =  this.curEntity.EntityWorld.GameRandom.Range(0, 10,-1);
        // Sign flips only when the roll is above 5.
        if(num>5) param = -param;
        return param;
    }

    public int TimeToFrame(int times)
    {
        // Milliseconds to frames; multiplying first keeps the fraction until the final division,
        // which truncates. At a rate of 20, 500 ms gives 10 frames and 40 ms gives 0.
        return times*Config.FRAME_RATE/1000;
    }
    public behaviac.EBTStatus WaitFrame(int frameCount)
    {
        // Returns RUNNING once per tick until the counter reaches frameCount, then SUCCESS and a
        // reset. WaitFrame(2) runs two ticks and succeeds on the third; a count of 0 or less
        // succeeds at once. The counter is shared with waitTime.
        if (this.curWaitFrameCount < frameCount)
        {
            this.curWaitFrameCount = this.curWaitFrameCount + 1;
            return behaviac.EBTStatus.BT_RUNNING;
        }
        else {
            this.curWaitFrameCount = 0;
            return behaviac.EBTStatus.BT_SUCCESS;
        }
    }
    public behaviac.EBTStatus waitTime(int timeCount)
    {
        // Same conversion as TimeToFrame, so a wait shorter than one frame succeeds on the first
        // tick.
        int frameCount = timeCount * Config.FRAME_RATE / 1000; 
        if (this.curWaitFrameCount < frameCount)
        {
            this.curWaitFrameCount = this.curWaitFrameCount + 1;
            return behaviac.EBTStatus.BT_RUNNING;
        }
        else {
            this.curWaitFrameCount = 0;
            return behaviac.EBTStatus.BT_SUCCESS;
        }
    }
}
