/*
 * BuffInstance holds the runtime state of one buff on an entity: timing frames, interval ticks,
 * stack count, damage values and attribute contributions. Its owner calls Enter once, Update every
 * frame and Exit at the end. Event hooks such as BeHit, UseSkill, kill and revive forward to the
 * BuffBase On* callbacks, and some of them first remove stacks according to the template's reduce
 * rule. Update and Destroy only set the destorying flag; neither calls Exit. Attribute
 * contributions are kept per reason key in subAttr, summed into final and pushed to the entity's
 * BuffSystem. GetBuffDes fills a description's #-placeholders from these values.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using GameData;
using DeepCopy;
using Lockstep;
using GameData.DataDef.buff_effect_refactor;

namespace BattleLogic{
    public class BuffInstance : BuffBase { 
		public int buffId=0;
		
		 /// <summary>
		 /// Once set, Update returns at once. Only Overlay, or an Overwrite from a snapshot, clears
		 /// it again.
		 /// </summary>
		 private bool destorying = false;
	public bool Destorying {
		get {
			return destorying;
		}
	}  
		public int nStartFrame= 0;
		public int nMaxFrame= 0;
		public int nIntervalFrame= 0;
		public int nIntervalStartFrame= 0;
		public int nInternelCDFrame= 0;
		public bool bInterval=false;
		public bool bNotTime=false;
		public bool bPermanent =false;
		private int accFrame = 0;
		public long nNetID = 0;
		public long triggerNetID;
		public bool bIsAddSelf;
		public int nLevel_Attr = 1;
		public int nLevel_Duration = 1;
		public int overlayCount = 1;
		
		/// <summary>
		/// Frames cut from each interval through buffAttr.GetReducedCD(buffId). The cut is 0 while
		/// buffAttr is null, which is the case after Destroy.
		/// </summary>
		private int finalIntervalFrame {get {return buffAttr != null ? buffAttr.GetReducedCD(buffId) : 0;}}
		public GameData.BuffTemp buffTempData=null;
		public bool bDamgeFromSkillPart=false;
		public int nBuffDamage;
		public int nOrgAllDamage = 0;
		public bool bNoticeWaring=false;
		public bool iconBeReplace=false;
		public Dictionary<int,int> m_dictAttr = new Dictionary<int,int>();
		public bool bActiveImmediately = true;
		private LSEntity m_attackerEntity;
		public bool bForceRemove = false;
		public long nFinalDamage;
		public BuffSetsExtraAttr buffAttr;
		/// <summary>
		/// A warning lead time of 3 seconds, converted to frames.
		/// </summary>
		private int nLeaveWaringFrame = LockStepImporter.TimeToFrame(3f);   
		public BuffInstance(){

		}
		public BuffInstance(LSEntityWorld entityWorld):base(entityWorld)
		{

		}
		
		/// <summary>
		/// One AttrDict per reason key, stored by reference as handed to AddAttrReason.
		/// </summary>
		private Dictionary<int, GameData.AttrDict> subAttr = new Dictionary<int, GameData.AttrDict>();
		private GameData.AttrDict final = new GameData.AttrDict();
		private List<int> lstBuffIds = new List<int>();
		public void Enter(bool isReconnect = false){
			// The attacker is looked up before the bActiveImmediately check, so it is set even
			// when OnEnter is not called here.
			m_attackerEntity = entityLogic.EntityWorld.EntityCollection.GetEntityByBuddyID(triggerNetID, true);
			if(bActiveImmediately){
				OnEnter(isReconnect);
			}
		}
    	public void Update() {
			if (destorying)
				return;	
			OnUpdate();
			if (bInterval)
			{
				// For example, with nIntervalFrame 30 and a reduced CD of 10, a tick fires after
				// 20 frames and the clock restarts from the current frame. A reduced CD at or
				// above the interval makes every Update tick.
				if (EntityWorld.GetFrameIndex() - nIntervalStartFrame >= nIntervalFrame - finalIntervalFrame)
				{
					Tick();
					nIntervalStartFrame = EntityWorld.GetFrameIndex();
				}
			}
			// Untimed and permanent buffs still tick above; only the expiry check is skipped.
			if (bNotTime)
				return;
			if (bPermanent)
				return;
			
			accFrame = EntityWorld.GetFrameIndex() - nStartFrame;	
			
			if (accFrame >= nMaxFrame)
			{
				destorying = true;
			}
			else
			{
				// The warning fires once, when the remaining frames fall to nLeaveWaringFrame or
				// fewer. bNoticeWaring blocks repeats until Overlay clears it.
				if(!bNoticeWaring && (nMaxFrame - accFrame <= nLeaveWaringFrame))
				{
					bNoticeWaring = true;
					NtfUIDoWaring();
				}
			}
		}
		public int GetAccFrame(){
			return accFrame;
		}
		public void Exit() {
			OnExit();
		}

		public void RefreshDuration()
		{
			nStartFrame = EntityWorld.GetFrameIndex();	
			OnResetTime();
		}
		/// <summary>
		/// Restarts the duration, revives a buff already marked destorying, raises overlayCount to
		/// count if that is larger, and then adds one more stack when nMaxAdd is above 1 and the
		/// maximum is not reached. For example, with nMaxAdd 5, 2 stacks and count 4, the count
		/// becomes 4 and then 5.
		/// </summary>
		public void Overlay(int count, long triggerNetID) {
			RefreshDuration();	
			
			destorying = false;
			bNoticeWaring = false;
			if(overlayCount < count)  overlayCount = count;
			if (CanOverlay()) {
				if (ReachOverlayMax()) {
					
				}
				else{
					AddCount(triggerNetID); 
				}
				
			}
			else
			{

			}
			
		}
		/// <summary>
		/// When the template sets bAddCountInCycleTime and stacking is allowed, each tick adds a
		/// stack below the maximum before OnTick runs.
		/// </summary>
		private void Tick(){
			bool isAddCountInCycleTime = IsAddCountInCycleTime();
			if (isAddCountInCycleTime)
			{
				if (! ReachOverlayMax())
				{
					AddCount();
				}
			}
			OnTick();
		}
		public void BeHitByAlly(){
			if (buffTempData.buffReduceAddParam == null)
				return;

			if (buffTempData.buffReduceAddParam.buffReduceAddType == BuffReduceAddType.BTRAT_BeAttacked)
			{
				ReleaseCount();
			}
		}
		public void ReleaseBuffCount(){
			ReleaseCount();
		}
		 /// <summary>
		 /// Stacks are released here for the BTRAT_Attack type; BTRAT_BeAttacked is handled in
		 /// BeHitByAlly.
		 /// </summary>
		 public void BeHit(LSHitContext context) {
			 if (buffTempData.buffReduceAddParam != null)
			 {
				 if (buffTempData.buffReduceAddParam.buffReduceAddType == BuffReduceAddType.BTRAT_Attack)
				 {
					 ReleaseCount();
				 }
			 }
			OnBeHit(context);
		}
		public void HitOther(LSHitContext context) {
			OnHitOther(context);
		}
		 public void SufferedPhysical() {
			 if (buffTempData.buffReduceAddParam != null)
			 {
				 if (buffTempData.buffReduceAddParam.buffReduceAddType == BuffReduceAddType.BTRAT_PhysicalDamage)
				 {
					 ReleaseCount();
				 }
			 }
		 	OnSufferedPhysical();
		}

		public void UseSkill(int skillId)
		{
			OnUseSkill(skillId);
		}

		public void BeforeKilled()
		{
			OnBeforeKilled();
		}

		public void AfterKilled()
		{
			OnAfterKilled();
		}

		public void Revive(){
			OnRevive();
		}
		/// <summary>
		/// At or above the maximum, the count is clamped to nMaxAdd; otherwise it grows by one. The
		/// trigger buff is added only when the new count equals nOverLayValue exactly. A jump in
		/// Overlay can skip past it: with nOverLayValue 3, Overlay with count 4 gives 4 and then 5,
		/// so no trigger fires. OnAddCount runs in both branches.
		/// </summary>
		void AddCount(long triggerNetID = 0)
		{
			if (ReachOverlayMax())
				overlayCount = buffTempData.nMaxAdd;
			else
			{
				overlayCount++;

				if (buffTempData.OverlayBuff != null && buffTempData.OverlayBuff.nOverLayValue == overlayCount)
				{
					if (entityLogic.BuffSystem != null)
					{
						// The new buff gets UID 0, one default stack and the source path
						// ESP_FromBuffChange. The triggerNetID is 0 when the call comes from Tick.
						GameData.SBuffAddContext context = default(GameData.SBuffAddContext);
						context.nBuffUID = 0;
						context.nBuffID = buffTempData.OverlayBuff.nTriggerBuffId;
						context.nStartFrame = EntityWorld.GetFrameIndex();
						context.eTypeUse = GameData.eUseType.ET_Ex_TriggerEffect;
						context.addPath = new List<GameData.eSrcPath>();
						context.addPath.Add(GameData.eSrcPath.ESP_FromBuffChange);
						context.triggerNetID = triggerNetID;
						context.nBufferDamage = 0;
						context.nOrgAllDamage = 0;
						context.defaultOverlayCount = 1;
						context.nFinalDamage = 0;
						context.bIsAddSelf = false;
						entityLogic.BuffSystem.AddBuff(context);
					}
				}
			}
			OnAddCount();
		}
		/// <summary>
		/// Removes byteBuffReduceAddCount stacks (1 without a reduce param), clamps at 0 and calls
		/// OnReleaseCount. It then destroys the buff if no stacks remain and bAutoEndWhileNoCount
		/// is set. For example, 3 stacks minus 2 leaves 1; the next release clamps -1 to 0 and
		/// destroys the buff.
		/// </summary>
		void ReleaseCount()
		{
			int releaseCount = GetReleaseCount();
			ReleaseCount(releaseCount);
			OnReleaseCount();
			if (overlayCount <= 0 && buffTempData != null && buffTempData.bAutoEndWhileNoCount)
			{
				Destroy();
			}
		}

		public void AddAttrReason(int reason, GameData.AttrDict attr)
		{
			subAttr[reason] = attr;
			RefreshFinalAttr();
		}

		/// <summary>
		/// Zeroes every value under the reason instead of removing the entry, then re-sums. An
		/// unknown reason changes nothing.
		/// </summary>
		public void RemoveAttr(int reason){
			if(subAttr.ContainsKey(reason)){
				// The keys are copied to a list first so that the loop can write into the dict
				// without enumerating its live key collection.
				lstBuffIds = new List<int>(subAttr[reason].GetDict().Keys);
				for(int i=0; i< lstBuffIds.Count; i++){
					subAttr[reason].OverwriteAttr(lstBuffIds[i], 0);
				}
				RefreshFinalAttr();
			}
		}
		/// <summary>
		/// Rebuilds the sum from every reason and sends it under buffId. The push is skipped when
		/// the entity has no BuffSystem.
		/// </summary>
		private void RefreshFinalAttr()
		{
			final.Clear();
			foreach (GameData.AttrDict subDst in subAttr.Values)
			{
				final += subDst;
			}

			if (entityLogic.BuffSystem != null)
				entityLogic.BuffSystem.AddBuffAttr(buffId, final);
		}
		/// <summary>
		/// Only the local player and boss entities get a warning message; others get none.
		/// </summary>
		private void NtfUIDoWaring(){
			if(entityLogic.IsLocalPlayer){
				this.Broadcast(DgMsgID.DGMSGID_BUFFWaringUpdate, buffId, true);
			}else if(entityLogic.Attribute.IsBoss){
				this.Broadcast(DgMsgID.DGMSGID_BUFFWaringUpdateBoss, entityLogic.BuddyID, buffId, true);
			}
		}

		/// <summary>
		/// In CD while fewer than nInternelCDFrame frames have passed since nStartFrame. For
		/// example, with start 100 and CD 30, frame 129 is in CD and frame 130 is not. A CD of 0 is
		/// never in CD.
		/// </summary>
		public bool InCD(int nCurFrame)
		{
			if (nCurFrame - nStartFrame >= nInternelCDFrame)
				return false;

			return true;
		}

		bool CanOverlay()
		{
			return buffTempData.nMaxAdd > 1 ? true : false;
		}
		private bool ReachOverlayMax()
		{
			return overlayCount < buffTempData.nMaxAdd ? false : true;
		}
		private bool IsAddCountInCycleTime()
		{
			if (buffTempData != null && buffTempData.bAddCountInCycleTime && CanOverlay())
				return true;

			return false;
		}

		private void ReleaseCount(int count = 1)
		{
			overlayCount -= count;
			if (overlayCount <= 0)
				overlayCount = 0;
		}
		private int GetReleaseCount()
		{
			if (buffTempData != null && buffTempData.buffReduceAddParam != null)
			{
				return buffTempData.buffReduceAddParam.byteBuffReduceAddCount;
			}
			return 1;
		}

		/// <summary>
		/// Only sets the flag and drops buffAttr; a second call returns at once.
		/// </summary>
		public void Destroy() {
			if (destorying)
				return;

			destorying = true;
			buffAttr = null;
		}	
		
		/// <summary>
		/// A numeric key found in m_dictAttr gives |value * 100 * stacks / base| in integer math.
		/// For example, value 5, 2 stacks and base 1000 give "1". A numeric key not in the dict
		/// goes to GetParamString. The keys CD and GapTime give frame counts, DurTime gives seconds
		/// to two decimals, and any other key gives "".
		/// </summary>
		public String GetDesAttr(String strKey){
			int nKey = 0;
			string strParam = "";
			if(int.TryParse(strKey, out nKey) ){   
				int nValue = 0;
				int base_value = 1;
				if(m_dictAttr.TryGetValue(nKey, out nValue)){
					AttrExchangeData attrExData = DataLayer.Instance.attrExchangeData;
					base_value = attrExData.GetAttrRatioBase(nKey);
					strParam = LMathf.Abs(nValue * 100 * overlayCount / base_value).ToString();
				}else{
					strParam = this.GetParamString(strKey);
				}
			}else{
				if(strKey.Equals(ParseField.CD)){
					strParam = nInternelCDFrame.ToString();
				}else if(strKey.Equals(ParseField.GapTime)){	
					strParam = nIntervalFrame.ToString();
				}else if(strKey.Equals(ParseField.DurTime)){	
					strParam = (1f * nMaxFrame/ LSDefine.LS_FRAME_RATE).ToString("0.##");
				}
			}
			return strParam;
		}
		
		/// <summary>
		/// Only the BEVT_FinalDamagePercentPerSec key yields text, taken from that component; every
		/// other key gives "".
		/// </summary>
		public String GetParamString(String key){
			int nKey = 0;
			if(int.TryParse(key, out nKey) ){
                switch(nKey){
                    case (int)Lockstep.BuffEffectDefines.BEVT_FinalDamagePercentPerSec: return this.GetBuffParamString<LSBuff_DMG_FinalDamagePercentPerSec>();   

                }
			}
			return "";
		}
		/// <summary>
		/// Copies text up to each '#', skips it and the character after, and reads the key up to
		/// the next '}'. For example, "Deal #{5}% more" becomes "Deal " + GetDesAttr("5") + "%
		/// more". Each '#' needs a later '}'. A null or empty description, or missing template
		/// data, gives "".
		/// </summary>
		public String GetBuffDes(){
			BuffTemplateData dt = DataLayer.Instance.buffTemplateData;
			if(dt == null)
				return "";
			String strDes = dt.GetBuffDes(buffId);
			String strDes_Final = "";
			if(!String.IsNullOrEmpty(strDes)){
				int nSingIndx = 0;
				nSingIndx = strDes.IndexOf('#');
				while(nSingIndx != -1){
					strDes_Final += strDes.Substring(0, nSingIndx);
					strDes = strDes.Substring(nSingIndx, strDes.Length - nSingIndx);
					int nEndIndex = strDes.IndexOf('}');
					String strKey = strDes.Substring(2,nEndIndex-2);
					strDes_Final += GetDesAttr(strKey);
					strDes = strDes.Substring(nEndIndex + 1, strDes.Length - nEndIndex -1);
					nSingIndx = strDes.IndexOf('#');
				}
				strDes_Final += strDes;
			}
			return strDes_Final;
		}

		/// <summary>
		/// Forwards to the effect visual component, which CreateBuff adds to every buff it builds.
		/// </summary>
		public void DoScale(int new_scale)
		{

			LSBuff_EffectVisual vusal = this.GetComponent<LSBuff_EffectVisual>();
			vusal.DoScale(new_scale);
		}
		/// <summary>
		/// Copies every field from a source of the same type. Reference fields follow the same rule
		/// throughout: a null source gives null; otherwise the target is created if missing and
		/// filled from the source.
		/// </summary>
		public override void Overwrite(LSBase_Entity other) {
            if (LSBase.HasOverwrite(this))
		    {
		        return;   
		    }
		    else
		    {
		        if(other is BuffInstance)
		        {
		            var data = other as BuffInstance;
		            buffId = data.buffId;
		            destorying = data.destorying;
		            nStartFrame = data.nStartFrame;
		            nMaxFrame = data.nMaxFrame;
		            nIntervalFrame = data.nIntervalFrame;
		            nIntervalStartFrame = data.nIntervalStartFrame;
		            nInternelCDFrame = data.nInternelCDFrame;
		            bInterval = data.bInterval;
		            bNotTime = data.bNotTime;
		            bPermanent = data.bPermanent;
		            accFrame = data.accFrame;
		            nNetID = data.nNetID;
		            triggerNetID = data.triggerNetID;
		            bIsAddSelf = data.bIsAddSelf;
		            nLevel_Attr = data.nLevel_Attr;
		            nLevel_Duration = data.nLevel_Duration;
		            overlayCount = data.overlayCount;
		            if(data.buffTempData == null) {
		                buffTempData = null;
		            } else {
		                if(buffTempData == null) buffTempData = new GameData.BuffTemp();
		                buffTempData.Overwrite(data.buffTempData);
		            };
		            bDamgeFromSkillPart = data.bDamgeFromSkillPart;
		            nBuffDamage = data.nBuffDamage;
		            nOrgAllDamage = data.nOrgAllDamage;
		            bNoticeWaring = data.bNoticeWaring;
		            iconBeReplace = data.iconBeReplace;
		            if(data.m_dictAttr == null) {
		                m_dictAttr = null;
		            } else {
		                if(m_dictAttr == null) m_dictAttr = new Dictionary<int, int>();
		                m_dictAttr.Overwrite(data.m_dictAttr);
		            };
		            bActiveImmediately = data.bActiveImmediately;
		            bForceRemove = data.bForceRemove;
		            nLeaveWaringFrame = data.nLeaveWaringFrame;
		            nFinalDamage = data.nFinalDamage;
		            m_attackerEntity = SnapshotHelper.Overwrite_LSEntity(m_attackerEntity, data.m_attackerEntity);
		            if(data.subAttr == null) {
		                subAttr = null;
		            } else {
		                if(subAttr == null) subAttr = new Dictionary<int, GameData.AttrDict>();
		                subAttr.Overwrite( data.subAttr);
		            };
		            if(data.final == null) {
		                final = null;
		            } else {
		                if(final == null) final = new GameData.AttrDict();
		                final.Overwrite(data.final);
		            };
		            if(data.lstBuffIds == null) {
		                lstBuffIds = null;
		            } else {
		                if(lstBuffIds == null) lstBuffIds = new List<int>();
		                lstBuffIds.Overwrite(data.lstBuffIds);
		            };
		            if(data.buffAttr == null) {
		                buffAttr = null;
		            } else {
		                if(buffAttr == null) buffAttr = new BuffSetsExtraAttr();
		                buffAttr.Overwrite(data.buffAttr);
		            };
		        }
		        base.Overwrite(other);
			    Overwrite_Custom(other);
		    }
		}
    }
}
