/*
 * Registers what behavior trees may read, write and call on six metadata blocks, then the agent
 * and value types themselves. Load sets a signature and builds one AgentMeta per block, stores it
 * in AgentMeta._AgentMetas_ under a numeric key, and fills it with property accessors and method
 * wrappers keyed by numeric ids. Most delegates cast the incoming Agent to the block's type before
 * touching a member. Methods whose arguments must be parsed from parameter strings go through the
 * private CMethod_ classes below, which parse once in Load and evaluate on each Run. UnLoad
 * removes the type registrations that Load makes at its end.
 */
using System;
using BattleLogic;
namespace behaviac {
    /// <summary>
    /// Implements the two BehaviorLoader hooks. The class declares no fields of its own: everything
    /// Load builds goes into static members of AgentMeta and ComparerRegister, reached through the
    /// type names, so the results do not depend on keeping this instance around. UnLoad undoes only
    /// the type registrations made at the end of Load.
    /// </summary>
    public class BehaviorLoaderImplement : BehaviorLoader {
        /// <summary>
        /// Works in a fixed order: write the signature, build the six metadata blocks one after
        /// another, then register the agent types and the value types with their comparers. The
        /// only return statement returns true. If a cast or registration call throws, the exception
        /// leaves Load at that point, so blocks already stored in the map stay there and the later
        /// steps, including the type registrations, do not run.
        /// </summary>
        public override bool Load() {
            // A single static value on AgentMeta, written before any block is built; calling Load
            // a second time writes the same literal over it.
            AgentMeta.TotalSignature = 3938049895u;
            {
                // First block. Its entries use no cast: one static logging call and the five
                // static vector helpers. The braces give each block its own local __meta__, so the
                // same name can be declared six times; the object outlives the closing brace only
                // through the map entry on the next line. The constructor number and the map key
                // are two different literals.
                AgentMeta __meta__ = new AgentMeta(24743406u);
                // Stores the meta in the map before any member is registered on it. The six blocks
                // use six different keys, so no block's entry replaces another's during one Load.
                AgentMeta._AgentMetas_[2436498804u] = __meta__;
                // LogMessage is wrapped as a static call: the delegate receives only the string
                // and no Agent, so there is no cast and it works whichever agent runs it. The same
                // id, 1045109914u, is registered in each of the six blocks, which is what lets a
                // tree log from any of these agent types.
                __meta__.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(delegate (string param0) { Agent.LogMessage(param0); } ));
                // The five vector helpers use dedicated CMethod_behaviac_Agent_ classes rather
                // than delegates, because their arguments are an IList and an object value that
                // the class parses from strings in its own Load. Each block calls new here, so
                // each block holds its own wrapper objects; the same five ids recur in every
                // block.
                __meta__.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
                __meta__.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
                __meta__.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
                __meta__.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
                __meta__.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());
            }
            {
                // Second block. Its delegates cast self to BaseAgent, so it covers BaseAgent
                // members. Its property and method entries reappear, with the cast changed, in the
                // SceneAgent, EntityAgent, PlayerAgent and BossAgent blocks, which is how those
                // types expose the shared members to trees.
                AgentMeta __meta__ = new AgentMeta(2176394563u);
                // The key for the BaseAgent meta; the meta under it holds only the entries
                // registered in this block.
                AgentMeta._AgentMetas_[2774251291u] = __meta__;
                // A property entry pairs an id with the member name and two delegates: the setter
                // takes (self, value), the getter takes (self). Tem_curLayTimes is reached through
                // _set_ and _get_ methods rather than field access, so those two methods must stay
                // callable from this class. The cast throws InvalidCastException if the running
                // agent is not a BaseAgent.
                __meta__.RegisterMemberProperty(77219929u, new CMemberProperty<int>("Tem_curLayTimes", delegate (Agent self, int value) { (((BaseAgent)self))._set_Tem_curLayTimes(value); }, delegate (Agent self) { return (((BaseAgent)self))._get_Tem_curLayTimes(); }));
                // TempInt is read and written directly, so it must stay an accessible field or
                // property of BaseAgent for this delegate to compile. Id 2934282863u is paired
                // with the name TempInt in every block that registers it.
                __meta__.RegisterMemberProperty(2934282863u, new CMemberProperty<int>("TempInt", delegate (Agent self, int value) { (((BaseAgent)self)).TempInt = value; }, delegate (Agent self) { return (((BaseAgent)self)).TempInt; }));
                // The string passes through both delegates unchanged, so a null from the tree
                // reaches _set_TemString as null and any null rule lives in that method.
                __meta__.RegisterMemberProperty(2802570255u, new CMemberProperty<string>("TemString", delegate (Agent self, string value) { (((BaseAgent)self))._set_TemString(value); }, delegate (Agent self) { return (((BaseAgent)self))._get_TemString(); }));
                // CompaeringVectoer2 takes two Vec2 arguments, so it goes through its own wrapper
                // class, which parses both arguments from strings and calls the method on the
                // agent chosen by the instance string; see CMethod_BaseAgent_CompaeringVectoer2
                // below.
                __meta__.RegisterMethod(618251300u, new CMethod_BaseAgent_CompaeringVectoer2());
                // In CAgentMethod the first type argument is the return type and the rest are
                // parameter types in order: <string, int> wraps ConvertIntToString, which takes
                // one int and returns a string.
                __meta__.RegisterMethod(3466573271u, new CAgentMethod<string, int>(delegate (Agent self, int param) { return (((BaseAgent)self)).ConvertIntToString(param); }));
                // Reading the type list: <Vec2, int, int> means two int parameters, Int1 then
                // Int2, and a Vec2 result. The delegate passes them in that order, so swapping
                // them here would swap the arguments the method receives.
                __meta__.RegisterMethod(1923194963u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int Int1, int Int2) { return (((BaseAgent)self)).ConvertIntToVector2(Int1, Int2); }));
                // Both action lookups take a type name string and return a string; the same two
                // ids, 2432032745u here and 30800740u next, carry them in each later agent block.
                __meta__.RegisterMethod(2432032745u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((BaseAgent)self)).GetBehaviorOpportunityActions(TypeName); }));
                __meta__.RegisterMethod(30800740u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((BaseAgent)self)).GetBehaviorPrimeActions(TypeName); }));
                // GetIntValue, GetRandom and GetStringValue each take one string key. The wrappers
                // add no handling of their own, so what happens for an unknown or null key is
                // decided inside the agent's method.
                __meta__.RegisterMethod(1670421223u, new CAgentMethod<int, string>(delegate (Agent self, string paramKey) { return (((BaseAgent)self)).GetIntValue(paramKey); }));
                // <int> with no further type arguments means no parameters and an int result; the
                // delegate takes only self.
                __meta__.RegisterMethod(2683129499u, new CAgentMethod<int>(delegate (Agent self) { return (((BaseAgent)self)).GetLayTiems(); }));
                __meta__.RegisterMethod(1365081243u, new CAgentMethod<bool, string>(delegate (Agent self, string paramKey) { return (((BaseAgent)self)).GetRandom(paramKey); }));
                __meta__.RegisterMethod(629838318u, new CAgentMethod<string, string>(delegate (Agent self, string paramKey) { return (((BaseAgent)self)).GetStringValue(paramKey); }));
                // Registered again under the same id as in the first block. Because the call is
                // static, this entry behaves the same as that one, with no cast to BaseAgent.
                __meta__.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(delegate (string param0) { Agent.LogMessage(param0); } ));
                // Random receives minNum then maxNum in that order; any rule about their relation,
                // or whether the bounds are included, lives in the agent's Random, not in this
                // wrapper.
                __meta__.RegisterMethod(4253847898u, new CAgentMethod<int, int, int>(delegate (Agent self, int minNum, int maxNum) { return (((BaseAgent)self)).Random(minNum, maxNum); }));
                // RandomPlusMinus takes one int and returns an int; like Random, it has no
                // dedicated wrapper class because both arguments are plain ints.
                __meta__.RegisterMethod(4010489242u, new CAgentMethod<int, int>(delegate (Agent self, int param) { return (((BaseAgent)self)).RandomPlusMinus(param); }));
                // TimeToFrame is registered here under 409972452u; the entity blocks also register
                // FrameToTime, the reverse-named call, under a different id, 2632636512u.
                __meta__.RegisterMethod(409972452u, new CAgentMethod<int, int>(delegate (Agent self, int times) { return (((BaseAgent)self)).TimeToFrame(times); }));
                __meta__.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
                __meta__.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
                __meta__.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
                __meta__.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
                __meta__.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());
                // WaitFrame and waitTime return EBTStatus rather than a plain value. The
                // lower-case name waitTime must be kept as written, since the delegate calls the
                // method by that exact name.
                __meta__.RegisterMethod(603350394u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int frameCount) { return (((BaseAgent)self)).WaitFrame(frameCount); }));
                __meta__.RegisterMethod(3255516584u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int timeCount) { return (((BaseAgent)self)).waitTime(timeCount); }));
            }
            {
                // Third block, cast to SceneAgent. It repeats the BaseAgent entries with this cast
                // and adds scene members: the boss state flag, buff calls, boss and player
                // counters, pit and frame queries, a scene effect call and SetBossState.
                AgentMeta __meta__ = new AgentMeta(1368996345u);
                // Key for the SceneAgent meta, different from the other five block keys.
                AgentMeta._AgentMetas_[1338939654u] = __meta__;
                // bBossStateChange is a plain bool reached directly on SceneAgent; id 396660288u
                // appears only in this block.
                __meta__.RegisterMemberProperty(396660288u, new CMemberProperty<bool>("bBossStateChange", delegate (Agent self, bool value) { (((SceneAgent)self)).bBossStateChange = value; }, delegate (Agent self) { return (((SceneAgent)self)).bBossStateChange; }));
                // Shared BaseAgent property, registered again under the same id and name but now
                // cast to SceneAgent, so a BaseAgent that is not a SceneAgent cannot use this
                // block's entry.
                __meta__.RegisterMemberProperty(77219929u, new CMemberProperty<int>("Tem_curLayTimes", delegate (Agent self, int value) { (((SceneAgent)self))._set_Tem_curLayTimes(value); }, delegate (Agent self) { return (((SceneAgent)self))._get_Tem_curLayTimes(); }));
                __meta__.RegisterMemberProperty(2934282863u, new CMemberProperty<int>("TempInt", delegate (Agent self, int value) { (((SceneAgent)self)).TempInt = value; }, delegate (Agent self) { return (((SceneAgent)self)).TempInt; }));
                __meta__.RegisterMemberProperty(2802570255u, new CMemberProperty<string>("TemString", delegate (Agent self, string value) { (((SceneAgent)self))._set_TemString(value); }, delegate (Agent self) { return (((SceneAgent)self))._get_TemString(); }));
                // AddBuffToBoss takes bossId then buffId, two ints, and returns EBTStatus;
                // AddBuffToPlayer on the next line takes only the buff id.
                __meta__.RegisterMethod(4077900854u, new CAgentMethod<EBTStatus, int, int>(delegate (Agent self, int bossId, int buffId) { return (((SceneAgent)self)).AddBuffToBoss(bossId, buffId); }));
                __meta__.RegisterMethod(3231200005u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int buffId) { return (((SceneAgent)self)).AddBuffToPlayer(buffId); }));
                __meta__.RegisterMethod(618251300u, new CMethod_BaseAgent_CompaeringVectoer2());
                __meta__.RegisterMethod(3466573271u, new CAgentMethod<string, int>(delegate (Agent self, int param) { return (((SceneAgent)self)).ConvertIntToString(param); }));
                __meta__.RegisterMethod(1923194963u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int Int1, int Int2) { return (((SceneAgent)self)).ConvertIntToVector2(Int1, Int2); }));
                __meta__.RegisterMethod(2432032745u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((SceneAgent)self)).GetBehaviorOpportunityActions(TypeName); }));
                __meta__.RegisterMethod(30800740u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((SceneAgent)self)).GetBehaviorPrimeActions(TypeName); }));
                // The boss queries take the boss id as their single int argument, while the player
                // queries below take no argument, except GetPlayerBeHitTimesByPit, which takes a
                // template id.
                __meta__.RegisterMethod(1114197621u, new CAgentMethod<int, int>(delegate (Agent self, int bossId) { return (((SceneAgent)self)).GetBossBeHitTimes(bossId); }));
                __meta__.RegisterMethod(1991002493u, new CAgentMethod<int, int>(delegate (Agent self, int BossId) { return (((SceneAgent)self)).GetBossHPPrecent(BossId); }));
                __meta__.RegisterMethod(1670421223u, new CAgentMethod<int, string>(delegate (Agent self, string paramKey) { return (((SceneAgent)self)).GetIntValue(paramKey); }));
                __meta__.RegisterMethod(2683129499u, new CAgentMethod<int>(delegate (Agent self) { return (((SceneAgent)self)).GetLayTiems(); }));
                // GetPitActive reads as <bool, int>: result type bool, one int parameter, the pit
                // id.
                __meta__.RegisterMethod(3364946094u, new CAgentMethod<bool, int>(delegate (Agent self, int pitId) { return (((SceneAgent)self)).GetPitActive(pitId); }));
                __meta__.RegisterMethod(211264351u, new CAgentMethod<int>(delegate (Agent self) { return (((SceneAgent)self)).GetPlayerBeHitTimes(); }));
                __meta__.RegisterMethod(1448119757u, new CAgentMethod<int, int>(delegate (Agent self, int templateId) { return (((SceneAgent)self)).GetPlayerBeHitTimesByPit(templateId); }));
                // GetPlayerHPPrecent takes no argument and returns an int, unlike GetBossHPPrecent
                // above, which needs the boss id.
                __meta__.RegisterMethod(1657558705u, new CAgentMethod<int>(delegate (Agent self) { return (((SceneAgent)self)).GetPlayerHPPrecent(); }));
                __meta__.RegisterMethod(3764864114u, new CAgentMethod<int>(delegate (Agent self) { return (((SceneAgent)self)).GetPlayerUseSkillTimes(); }));
                __meta__.RegisterMethod(1365081243u, new CAgentMethod<bool, string>(delegate (Agent self, string paramKey) { return (((SceneAgent)self)).GetRandom(paramKey); }));
                // GetSceneFrameTimes takes no argument and returns an int; it is registered only
                // in this block.
                __meta__.RegisterMethod(2935720245u, new CAgentMethod<int>(delegate (Agent self) { return (((SceneAgent)self)).GetSceneFrameTimes(); }));
                __meta__.RegisterMethod(629838318u, new CAgentMethod<string, string>(delegate (Agent self, string paramKey) { return (((SceneAgent)self)).GetStringValue(paramKey); }));
                __meta__.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(delegate (string param0) { Agent.LogMessage(param0); } ));
                // CAgentMethodVoid lists only parameter types, because there is no result to pass
                // back: <int> here is the EffectId argument.
                __meta__.RegisterMethod(180038845u, new CAgentMethodVoid<int>(delegate (Agent self, int EffectId) { (((SceneAgent)self)).PlaySceneEffect(EffectId); }));
                __meta__.RegisterMethod(4253847898u, new CAgentMethod<int, int, int>(delegate (Agent self, int minNum, int maxNum) { return (((SceneAgent)self)).Random(minNum, maxNum); }));
                __meta__.RegisterMethod(4010489242u, new CAgentMethod<int, int>(delegate (Agent self, int param) { return (((SceneAgent)self)).RandomPlusMinus(param); }));
                // SetBossState is void with one int, the templateId; only this block registers id
                // 454927091u.
                __meta__.RegisterMethod(454927091u, new CAgentMethodVoid<int>(delegate (Agent self, int templateId) { (((SceneAgent)self)).SetBossState(templateId); }));
                __meta__.RegisterMethod(409972452u, new CAgentMethod<int, int>(delegate (Agent self, int times) { return (((SceneAgent)self)).TimeToFrame(times); }));
                __meta__.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
                __meta__.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
                __meta__.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
                __meta__.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
                __meta__.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());
                __meta__.RegisterMethod(603350394u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int frameCount) { return (((SceneAgent)self)).WaitFrame(frameCount); }));
                __meta__.RegisterMethod(3255516584u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int timeCount) { return (((SceneAgent)self)).waitTime(timeCount); }));
            }
            {
                // Fourth block, cast to EntityAgent. It repeats the BaseAgent entries and adds the
                // AIState_, Bha_, Tbl_ and Tem_ member groups, the steady shield state, and the
                // movement, targeting and skill calls. The PlayerAgent and BossAgent blocks repeat
                // its entries with their own casts.
                AgentMeta __meta__ = new AgentMeta(3552650672u);
                // Key for the EntityAgent meta.
                AgentMeta._AgentMetas_[233220660u] = __meta__;
                // Some members here, such as the AIState_ flags, go through _set_ and _get_
                // methods while others, such as Tbl_ApproachDist, use plain member access. That
                // form decides what EntityAgent must expose, so turning a field into accessor
                // methods, or back, means changing its delegates here and in the PlayerAgent and
                // BossAgent blocks.
                __meta__.RegisterMemberProperty(1135000150u, new CMemberProperty<bool>("AIState_Approach", delegate (Agent self, bool value) { (((EntityAgent)self))._set_AIState_Approach(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_AIState_Approach(); }));
                __meta__.RegisterMemberProperty(2500441433u, new CMemberProperty<bool>("AIState_Battle", delegate (Agent self, bool value) { (((EntityAgent)self))._set_AIState_Battle(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_AIState_Battle(); }));
                __meta__.RegisterMemberProperty(1296017920u, new CMemberProperty<bool>("AIState_NoBattle", delegate (Agent self, bool value) { (((EntityAgent)self))._set_AIState_NoBattle(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_AIState_NoBattle(); }));
                // An enum-typed property. NoBattleAction also gets a Register call and a comparer,
                // CompareValue_NoBattleAction, at the end of Load.
                __meta__.RegisterMemberProperty(3875696455u, new CMemberProperty<NoBattleAction>("AIState_NoBattleAction", delegate (Agent self, NoBattleAction value) { (((EntityAgent)self))._set_AIState_NoBattleAction(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_AIState_NoBattleAction(); }));
                __meta__.RegisterMemberProperty(1757065939u, new CMemberProperty<bool>("AIState_Wait", delegate (Agent self, bool value) { (((EntityAgent)self))._set_AIState_Wait(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_AIState_Wait(); }));
                __meta__.RegisterMemberProperty(3867890539u, new CMemberProperty<string>("Bha_OpportunityActions", delegate (Agent self, string value) { (((EntityAgent)self))._set_Bha_OpportunityActions(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Bha_OpportunityActions(); }));
                __meta__.RegisterMemberProperty(3300669083u, new CMemberProperty<string>("Bha_PrimeActions", delegate (Agent self, string value) { (((EntityAgent)self))._set_Bha_PrimeActions(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Bha_PrimeActions(); }));
                // curSteadyShieldState is a BT_SteadyShieldState member reached directly; that
                // type likewise gets its comparer at the end of Load.
                __meta__.RegisterMemberProperty(18133709u, new CMemberProperty<BT_SteadyShieldState>("curSteadyShieldState", delegate (Agent self, BT_SteadyShieldState value) { (((EntityAgent)self)).curSteadyShieldState = value; }, delegate (Agent self) { return (((EntityAgent)self)).curSteadyShieldState; }));
                __meta__.RegisterMemberProperty(928655517u, new CMemberProperty<int>("Tbl_ApproachAngleMax", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tbl_ApproachAngleMax(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tbl_ApproachAngleMax(); }));
                __meta__.RegisterMemberProperty(634506482u, new CMemberProperty<int>("Tbl_ApproachAngleMin", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tbl_ApproachAngleMin(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tbl_ApproachAngleMin(); }));
                // Plain member access: Tbl_ApproachDist, like most Tbl_ members, is a field or
                // property read and written without accessor methods.
                __meta__.RegisterMemberProperty(2769889664u, new CMemberProperty<int>("Tbl_ApproachDist", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_ApproachDist = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_ApproachDist; }));
                __meta__.RegisterMemberProperty(3526551622u, new CMemberProperty<int>("Tbl_ApproachDistMax", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_ApproachDistMax = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_ApproachDistMax; }));
                __meta__.RegisterMemberProperty(3611723935u, new CMemberProperty<int>("Tbl_ApproachTimeOut", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_ApproachTimeOut = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_ApproachTimeOut; }));
                __meta__.RegisterMemberProperty(329207946u, new CMemberProperty<int>("Tbl_AttackIntervalTime", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_AttackIntervalTime = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_AttackIntervalTime; }));
                __meta__.RegisterMemberProperty(3961499741u, new CMemberProperty<int>("Tbl_AttackNumMax", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_AttackNumMax = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_AttackNumMax; }));
                __meta__.RegisterMemberProperty(4271133746u, new CMemberProperty<int>("Tbl_AttackNumMin", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_AttackNumMin = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_AttackNumMin; }));
                __meta__.RegisterMemberProperty(50871803u, new CMemberProperty<int>("Tbl_AttackStartDelay", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_AttackStartDelay = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_AttackStartDelay; }));
                __meta__.RegisterMemberProperty(2325104746u, new CMemberProperty<int>("Tbl_AttackTimeOut", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_AttackTimeOut = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_AttackTimeOut; }));
                __meta__.RegisterMemberProperty(2991644832u, new CMemberProperty<int>("Tbl_BeginAttackWeight", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_BeginAttackWeight = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_BeginAttackWeight; }));
                __meta__.RegisterMemberProperty(1439091787u, new CMemberProperty<int>("Tbl_ChangeSideProb", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_ChangeSideProb = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_ChangeSideProb; }));
                // One of the few Tbl_ members reached through accessor methods; the others in this
                // block that use _set_ and _get_ are the two approach angles, the two walk-around
                // angles and Tbl_RangeComboProb.
                __meta__.RegisterMemberProperty(2407004151u, new CMemberProperty<int>("Tbl_FirstApproachAttackProp", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tbl_FirstApproachAttackProp(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tbl_FirstApproachAttackProp(); }));
                __meta__.RegisterMemberProperty(2196495349u, new CMemberProperty<int>("Tbl_NeedRunDistance", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_NeedRunDistance = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_NeedRunDistance; }));
                __meta__.RegisterMemberProperty(3681644710u, new CMemberProperty<int>("Tbl_OppoAttackProb", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_OppoAttackProb = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_OppoAttackProb; }));
                __meta__.RegisterMemberProperty(2303399840u, new CMemberProperty<int>("Tbl_ProvokeProp", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_ProvokeProp = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_ProvokeProp; }));
                __meta__.RegisterMemberProperty(687569214u, new CMemberProperty<int>("Tbl_RangeComboProb", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tbl_RangeComboProb(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tbl_RangeComboProb(); }));
                __meta__.RegisterMemberProperty(1041637967u, new CMemberProperty<int>("Tbl_RestStandTime", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_RestStandTime = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_RestStandTime; }));
                __meta__.RegisterMemberProperty(3730259339u, new CMemberProperty<int>("Tbl_RestStandTimeRange", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_RestStandTimeRange = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_RestStandTimeRange; }));
                __meta__.RegisterMemberProperty(820904426u, new CMemberProperty<int>("Tbl_StandActingProp", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_StandActingProp = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_StandActingProp; }));
                __meta__.RegisterMemberProperty(1418251161u, new CMemberProperty<int>("Tbl_StandSelectTargetProb", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_StandSelectTargetProb = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_StandSelectTargetProb; }));
                __meta__.RegisterMemberProperty(3189422637u, new CMemberProperty<int>("Tbl_StandTime", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_StandTime = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_StandTime; }));
                __meta__.RegisterMemberProperty(78755643u, new CMemberProperty<int>("Tbl_StandTimeRange", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_StandTimeRange = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_StandTimeRange; }));
                __meta__.RegisterMemberProperty(1369328262u, new CMemberProperty<int>("Tbl_TargetLastAttackerTime", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_TargetLastAttackerTime = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_TargetLastAttackerTime; }));
                __meta__.RegisterMemberProperty(3922888895u, new CMemberProperty<int>("Tbl_WalkAroundAngleMax", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tbl_WalkAroundAngleMax(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tbl_WalkAroundAngleMax(); }));
                __meta__.RegisterMemberProperty(4216941776u, new CMemberProperty<int>("Tbl_WalkAroundAngleMin", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tbl_WalkAroundAngleMin(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tbl_WalkAroundAngleMin(); }));
                __meta__.RegisterMemberProperty(3221266588u, new CMemberProperty<int>("Tbl_WalkAroundMax", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_WalkAroundMax = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_WalkAroundMax; }));
                __meta__.RegisterMemberProperty(3532342515u, new CMemberProperty<int>("Tbl_WalkAroundMin", delegate (Agent self, int value) { (((EntityAgent)self)).Tbl_WalkAroundMin = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tbl_WalkAroundMin; }));
                __meta__.RegisterMemberProperty(302883973u, new CMemberProperty<int>("Tem_AppoachRangeX", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_AppoachRangeX = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_AppoachRangeX; }));
                __meta__.RegisterMemberProperty(540788231u, new CMemberProperty<int>("Tem_AppoachRangeZ", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_AppoachRangeZ = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_AppoachRangeZ; }));
                __meta__.RegisterMemberProperty(3298439413u, new CMemberProperty<int>("Tem_ApproachTime", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_ApproachTime(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_ApproachTime(); }));
                __meta__.RegisterMemberProperty(1067754412u, new CMemberProperty<bool>("tem_bool", delegate (Agent self, bool value) { (((EntityAgent)self))._set_tem_bool(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_tem_bool(); }));
                // The whole list is exposed under id 3166206039u. Reading it gives the tree the
                // list returned by _get_Tem_ComboSkillList, and writing it passes the tree's list
                // to _set_Tem_ComboSkillList.
                __meta__.RegisterMemberProperty(3166206039u, new CMemberProperty<System.Collections.Generic.List<int>>("Tem_ComboSkillList", delegate (Agent self, System.Collections.Generic.List<int> value) { (((EntityAgent)self))._set_Tem_ComboSkillList(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_ComboSkillList(); }));
                // Element access has its own id and a name ending in []. The setter receives value
                // before index. Both delegates call the getter, then index the result: with a list
                // [7, 8, 9], index 1 reads 8, and writing 5 at index 1 gives [7, 5, 9]; index 3 is
                // past the end, so List<int> throws ArgumentOutOfRangeException.
                __meta__.RegisterMemberProperty(3248541454u, new CMemberArrayItemProperty<int>("Tem_ComboSkillList[]", delegate (Agent self, int value, int index) { ((((EntityAgent)self))._get_Tem_ComboSkillList())[index] = value; }, delegate (Agent self, int index) { return ((((EntityAgent)self))._get_Tem_ComboSkillList())[index]; }));
                __meta__.RegisterMemberProperty(2002647992u, new CMemberProperty<int>("Tem_curAttackNum", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_curAttackNum(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_curAttackNum(); }));
                __meta__.RegisterMemberProperty(77219929u, new CMemberProperty<int>("Tem_curLayTimes", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_curLayTimes(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_curLayTimes(); }));
                // Vec2 properties such as Tem_curMoveOffset read and write the member directly;
                // Vec2 itself is registered with CompareValue_Vec2 at the end of Load.
                __meta__.RegisterMemberProperty(3209563175u, new CMemberProperty<Vec2>("Tem_curMoveOffset", delegate (Agent self, Vec2 value) { (((EntityAgent)self)).Tem_curMoveOffset = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_curMoveOffset; }));
                __meta__.RegisterMemberProperty(1142526249u, new CMemberProperty<Vec2>("Tem_curPos", delegate (Agent self, Vec2 value) { (((EntityAgent)self)).Tem_curPos = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_curPos; }));
                __meta__.RegisterMemberProperty(1325985225u, new CMemberProperty<int>("Tem_curRaidus", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_curRaidus(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_curRaidus(); }));
                __meta__.RegisterMemberProperty(2203486775u, new CMemberProperty<int>("Tem_curRestTime", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_curRestTime(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_curRestTime(); }));
                __meta__.RegisterMemberProperty(3979862866u, new CMemberProperty<int>("Tem_curSkillId", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_curSkillId = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_curSkillId; }));
                __meta__.RegisterMemberProperty(405457514u, new CMemberProperty<int>("Tem_curTargetPID", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_curTargetPID = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_curTargetPID; }));
                __meta__.RegisterMemberProperty(3035451404u, new CMemberProperty<Vec2>("Tem_curTargetPos", delegate (Agent self, Vec2 value) { (((EntityAgent)self)).Tem_curTargetPos = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_curTargetPos; }));
                __meta__.RegisterMemberProperty(2270497163u, new CMemberProperty<int>("Tem_Idle2Time", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_Idle2Time(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_Idle2Time(); }));
                __meta__.RegisterMemberProperty(1963135990u, new CMemberProperty<bool>("Tem_initial", delegate (Agent self, bool value) { (((EntityAgent)self)).Tem_initial = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_initial; }));
                __meta__.RegisterMemberProperty(3547607802u, new CMemberProperty<int>("Tem_MaxAttackNum", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_MaxAttackNum(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_MaxAttackNum(); }));
                // Unlike Tem_ComboSkillList, the must-use queue is a directly accessed member, so
                // writing it replaces the list reference held by the agent.
                __meta__.RegisterMemberProperty(2603476333u, new CMemberProperty<System.Collections.Generic.List<int>>("Tem_MustUseSkillQueue", delegate (Agent self, System.Collections.Generic.List<int> value) { (((EntityAgent)self)).Tem_MustUseSkillQueue = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_MustUseSkillQueue; }));
                // Element access indexes the member directly on each call; if the queue has been
                // set to null through the property above, the indexer throws
                // NullReferenceException, and an index past the end throws
                // ArgumentOutOfRangeException.
                __meta__.RegisterMemberProperty(4143029796u, new CMemberArrayItemProperty<int>("Tem_MustUseSkillQueue[]", delegate (Agent self, int value, int index) { (((EntityAgent)self)).Tem_MustUseSkillQueue[index] = value; }, delegate (Agent self, int index) { return (((EntityAgent)self)).Tem_MustUseSkillQueue[index]; }));
                __meta__.RegisterMemberProperty(4092605083u, new CMemberProperty<int>("Tem_PrimeAttackProb", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_PrimeAttackProb(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_PrimeAttackProb(); }));
                __meta__.RegisterMemberProperty(2644955743u, new CMemberProperty<int>("Tem_RemainTime", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_RemainTime(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_RemainTime(); }));
                __meta__.RegisterMemberProperty(3947437505u, new CMemberProperty<int>("Tem_StandFrameTime", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_StandFrameTime(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_StandFrameTime(); }));
                __meta__.RegisterMemberProperty(1489825818u, new CMemberProperty<int>("Tem_StandTime", delegate (Agent self, int value) { (((EntityAgent)self))._set_Tem_StandTime(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_StandTime(); }));
                __meta__.RegisterMemberProperty(98776773u, new CMemberProperty<Vec2>("Tem_WalkAroundPos", delegate (Agent self, Vec2 value) { (((EntityAgent)self))._set_Tem_WalkAroundPos(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_Tem_WalkAroundPos(); }));
                __meta__.RegisterMemberProperty(3104715718u, new CMemberProperty<int>("Tem_xMax", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_xMax = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_xMax; }));
                __meta__.RegisterMemberProperty(2877675433u, new CMemberProperty<int>("Tem_xMin", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_xMin = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_xMin; }));
                __meta__.RegisterMemberProperty(2221808246u, new CMemberProperty<int>("Tem_yMax", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_yMax = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_yMax; }));
                __meta__.RegisterMemberProperty(2531655193u, new CMemberProperty<int>("Tem_yMin", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_yMin = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_yMin; }));
                __meta__.RegisterMemberProperty(3285082278u, new CMemberProperty<int>("Tem_zMax", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_zMax = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_zMax; }));
                __meta__.RegisterMemberProperty(3510994121u, new CMemberProperty<int>("Tem_zMin", delegate (Agent self, int value) { (((EntityAgent)self)).Tem_zMin = value; }, delegate (Agent self) { return (((EntityAgent)self)).Tem_zMin; }));
                __meta__.RegisterMemberProperty(2934282863u, new CMemberProperty<int>("TempInt", delegate (Agent self, int value) { (((EntityAgent)self)).TempInt = value; }, delegate (Agent self) { return (((EntityAgent)self)).TempInt; }));
                __meta__.RegisterMemberProperty(2802570255u, new CMemberProperty<string>("TemString", delegate (Agent self, string value) { (((EntityAgent)self))._set_TemString(value); }, delegate (Agent self) { return (((EntityAgent)self))._get_TemString(); }));
                // CanMoveTo and CanMoveToRange use dedicated wrapper classes that parse a Vec2,
                // and for the range form also an int, from the node's parameter strings.
                __meta__.RegisterMethod(2979659404u, new CMethod_EntityAgent_CanMoveTo());
                __meta__.RegisterMethod(3069929784u, new CMethod_EntityAgent_CanMoveToRange());
                __meta__.RegisterMethod(1125897053u, new CAgentMethod<bool, int>(delegate (Agent self, int skillId) { return (((EntityAgent)self)).CanSkillUse(skillId); }));
                __meta__.RegisterMethod(2270797574u, new CAgentMethod<bool, int>(delegate (Agent self, int skillid) { return (((EntityAgent)self)).CheckInSkillRange(skillid); }));
                __meta__.RegisterMethod(2747878938u, new CAgentMethodVoid<int>(delegate (Agent self, int skillId) { (((EntityAgent)self)).ClearSkillCD(skillId); }));
                __meta__.RegisterMethod(618251300u, new CMethod_BaseAgent_CompaeringVectoer2());
                __meta__.RegisterMethod(3466573271u, new CAgentMethod<string, int>(delegate (Agent self, int param) { return (((EntityAgent)self)).ConvertIntToString(param); }));
                __meta__.RegisterMethod(1923194963u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int Int1, int Int2) { return (((EntityAgent)self)).ConvertIntToVector2(Int1, Int2); }));
                // DefaultIdle takes one int, Times, and returns EBTStatus, the same result type as
                // the other waiting and acting calls.
                __meta__.RegisterMethod(369800773u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int Times) { return (((EntityAgent)self)).DefaultIdle(Times); }));
                // DeQueueHighPrioritySkill returns an int with no argument;
                // IsExistHighPrioritySkill, further down, returns bool under its own id.
                __meta__.RegisterMethod(2448715940u, new CAgentMethod<int>(delegate (Agent self) { return (((EntityAgent)self)).DeQueueHighPrioritySkill(); }));
                __meta__.RegisterMethod(3171864614u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((EntityAgent)self)).FaceTarget(); }));
                __meta__.RegisterMethod(2470213403u, new CAgentMethod<int>(delegate (Agent self) { return (((EntityAgent)self)).FindTarget(); }));
                __meta__.RegisterMethod(2632636512u, new CAgentMethod<int, int>(delegate (Agent self, int frame) { return (((EntityAgent)self)).FrameToTime(frame); }));
                __meta__.RegisterMethod(2423386795u, new CAgentMethod<int>(delegate (Agent self) { return (((EntityAgent)self)).GetAngleSelfToTarget(); }));
                // GetApproachOffset has four int parameters, xMin, xMax, yMin, yMax, and a Vec2
                // result, matching <Vec2, int, int, int, int>; the delegate passes them in that
                // order.
                __meta__.RegisterMethod(1404142793u, new CAgentMethod<Vec2, int, int, int, int>(delegate (Agent self, int xMin, int xMax, int yMin, int yMax) { return (((EntityAgent)self)).GetApproachOffset(xMin, xMax, yMin, yMax); }));
                // GetAxisPos takes a distance range, then from, then to; GetAxisPosByAngle on the
                // next line takes radius then angle.
                __meta__.RegisterMethod(921880500u, new CAgentMethod<Vec2, int, int, int>(delegate (Agent self, int wanderDistanceRange, int from, int to) { return (((EntityAgent)self)).GetAxisPos(wanderDistanceRange, from, to); }));
                __meta__.RegisterMethod(3421241172u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int radius, int angle) { return (((EntityAgent)self)).GetAxisPosByAngle(radius, angle); }));
                __meta__.RegisterMethod(2432032745u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((EntityAgent)self)).GetBehaviorOpportunityActions(TypeName); }));
                __meta__.RegisterMethod(30800740u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((EntityAgent)self)).GetBehaviorPrimeActions(TypeName); }));
                // GetBestAttackPosition takes the skill id followed by the minimum and maximum
                // attack distance ratios, three ints in total, and returns a Vec2.
                __meta__.RegisterMethod(778975214u, new CAgentMethod<Vec2, int, int, int>(delegate (Agent self, int skillid, int minAttackDisRatio, int maxAttackDisRatio) { return (((EntityAgent)self)).GetBestAttackPosition(skillid, minAttackDisRatio, maxAttackDisRatio); }));
                // The result type is the List<int> itself, so a tree can store it in a list member
                // such as Tem_ComboSkillList, which has the same type.
                __meta__.RegisterMethod(3888679008u, new CAgentMethod<System.Collections.Generic.List<int>>(delegate (Agent self) { return (((EntityAgent)self)).GetComboSkills(); }));
                __meta__.RegisterMethod(111903174u, new CAgentMethod<Vec2>(delegate (Agent self) { return (((EntityAgent)self)).GetCurPos(); }));
                __meta__.RegisterMethod(1268426254u, new CAgentMethod<Vec2>(delegate (Agent self) { return (((EntityAgent)self)).GetCurTargetPos(); }));
                __meta__.RegisterMethod(3410333398u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int x, int y) { return (((EntityAgent)self)).GetEscpaeOffset(x, y); }));
                // GetIntArrayLength takes a List<int> and returns an int; the list comes from the
                // tree as the argument rather than from a fixed member.
                __meta__.RegisterMethod(115831540u, new CAgentMethod<int, System.Collections.Generic.List<int>>(delegate (Agent self, System.Collections.Generic.List<int> intArray) { return (((EntityAgent)self)).GetIntArrayLength(intArray); }));
                __meta__.RegisterMethod(1670421223u, new CAgentMethod<int, string>(delegate (Agent self, string paramKey) { return (((EntityAgent)self)).GetIntValue(paramKey); }));
                __meta__.RegisterMethod(2683129499u, new CAgentMethod<int>(delegate (Agent self) { return (((EntityAgent)self)).GetLayTiems(); }));
                __meta__.RegisterMethod(1084832499u, new CAgentMethod<Vec2, int>(delegate (Agent self, int loiterDistanceRange) { return (((EntityAgent)self)).GetLoiterPos(loiterDistanceRange); }));
                __meta__.RegisterMethod(3422799291u, new CAgentMethod<Vec2>(delegate (Agent self) { return (((EntityAgent)self)).GetOtherSideWalkAroundPos(); }));
                __meta__.RegisterMethod(1365081243u, new CAgentMethod<bool, string>(delegate (Agent self, string paramKey) { return (((EntityAgent)self)).GetRandom(paramKey); }));
                // Self and target states come back as BehaviorStateEnum, which gets its own
                // Register call and comparer at the end of Load.
                __meta__.RegisterMethod(2421123012u, new CAgentMethod<BehaviorStateEnum>(delegate (Agent self) { return (((EntityAgent)self)).GetSelfBehaviorState(); }));
                __meta__.RegisterMethod(598510920u, new CAgentMethod<int, int>(delegate (Agent self, int skillid) { return (((EntityAgent)self)).GetSkillDistance(skillid); }));
                __meta__.RegisterMethod(2755129555u, new CAgentMethod<Vec2, int>(delegate (Agent self, int skillid) { return (((EntityAgent)self)).GetSkillCanHitPos(skillid); }));
                // Wrapped with the non-generic void form: no parameters, and no result is passed
                // back through this entry.
                __meta__.RegisterMethod(4181668760u, new CAgentMethodVoid(delegate (Agent self) { (((EntityAgent)self)).GetSteadyShieldState(); }));
                __meta__.RegisterMethod(629838318u, new CAgentMethod<string, string>(delegate (Agent self, string paramKey) { return (((EntityAgent)self)).GetStringValue(paramKey); }));
                __meta__.RegisterMethod(1977507172u, new CAgentMethod<BehaviorStateEnum>(delegate (Agent self) { return (((EntityAgent)self)).GetTargetBehaviorState(); }));
                __meta__.RegisterMethod(1153878570u, new CAgentMethod<int>(delegate (Agent self) { return (((EntityAgent)self)).GetTargetDistance(); }));
                __meta__.RegisterMethod(724507273u, new CAgentMethod<Vec2, int>(delegate (Agent self, int radius) { return (((EntityAgent)self)).GetTargetOhterSidePos(radius); }));
                // GetTargetRandomPos needs two ints and a Vec2 parsed from strings, so it uses its
                // own wrapper class rather than a delegate.
                __meta__.RegisterMethod(4230370763u, new CMethod_EntityAgent_GetTargetRandomPos());
                __meta__.RegisterMethod(977145513u, new CAgentMethod<Vec2, int>(delegate (Agent self, int wanderDistanceRange) { return (((EntityAgent)self)).GetWanderPos(wanderDistanceRange); }));
                __meta__.RegisterMethod(124023757u, new CAgentMethod<bool>(delegate (Agent self) { return (((EntityAgent)self)).IsCurTargtNull(); }));
                __meta__.RegisterMethod(2834549214u, new CAgentMethod<bool>(delegate (Agent self) { return (((EntityAgent)self)).IsExistHighPrioritySkill(); }));
                __meta__.RegisterMethod(2809434878u, new CAgentMethod<bool>(delegate (Agent self) { return (((EntityAgent)self)).IsHasSteadyShield(); }));
                __meta__.RegisterMethod(2557510960u, new CAgentMethod<bool>(delegate (Agent self) { return (((EntityAgent)self)).IsInSleep(); }));
                __meta__.RegisterMethod(2925473055u, new CAgentMethod<bool>(delegate (Agent self) { return (((EntityAgent)self)).IsTargetGodOrProtected(); }));
                // IsTargetInSkillRange takes an entity id and a skill id, two ints, while
                // CheckInSkillRange above takes only a skill id.
                __meta__.RegisterMethod(2688517880u, new CAgentMethod<bool, int, int>(delegate (Agent self, int entityPID, int skillID) { return (((EntityAgent)self)).IsTargetInSkillRange(entityPID, skillID); }));
                __meta__.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(delegate (string param0) { Agent.LogMessage(param0); } ));
                // The three movement calls use wrapper classes because they take Vec2, PaceType
                // and bool arguments parsed from the node's parameter strings.
                __meta__.RegisterMethod(2754924504u, new CMethod_EntityAgent_MoveTo());
                __meta__.RegisterMethod(1423372682u, new CMethod_EntityAgent_MoveToRange());
                __meta__.RegisterMethod(1793645156u, new CMethod_EntityAgent_MoveToTarget());
                // PlayPerform takes a perform name; PlayPerformByTime on the next line adds a time
                // in milliseconds as its second argument.
                __meta__.RegisterMethod(792417289u, new CAgentMethod<EBTStatus, string>(delegate (Agent self, string PerformName) { return (((EntityAgent)self)).PlayPerform(PerformName); }));
                __meta__.RegisterMethod(3130072316u, new CAgentMethod<EBTStatus, string, int>(delegate (Agent self, string perfoemName, int timeMS) { return (((EntityAgent)self)).PlayPerformByTime(perfoemName, timeMS); }));
                __meta__.RegisterMethod(369837709u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((EntityAgent)self)).PlayWakeUpAct(); }));
                // PrepareRandomSkill takes a string and returns an int.
                __meta__.RegisterMethod(969900885u, new CAgentMethod<int, string>(delegate (Agent self, string randomString) { return (((EntityAgent)self)).PrepareRandomSkill(randomString); }));
                __meta__.RegisterMethod(4253847898u, new CAgentMethod<int, int, int>(delegate (Agent self, int minNum, int maxNum) { return (((EntityAgent)self)).Random(minNum, maxNum); }));
                __meta__.RegisterMethod(4010489242u, new CAgentMethod<int, int>(delegate (Agent self, int param) { return (((EntityAgent)self)).RandomPlusMinus(param); }));
                // RefreshSkillVector returns a uint through its wrapper class, a result type that
                // no delegate entry here uses.
                __meta__.RegisterMethod(2488382240u, new CMethod_EntityAgent_RefreshSkillVector());
                // SetAttackTarget is void and takes the entity id as an int.
                __meta__.RegisterMethod(191395834u, new CAgentMethodVoid<int>(delegate (Agent self, int entityPID) { (((EntityAgent)self)).SetAttackTarget(entityPID); }));
                __meta__.RegisterMethod(309880323u, new CAgentMethodVoid<int>(delegate (Agent self, int parm1) { }));
                __meta__.RegisterMethod(409972452u, new CAgentMethod<int, int>(delegate (Agent self, int times) { return (((EntityAgent)self)).TimeToFrame(times); }));
                // UseSkill takes a skill id and returns EBTStatus; the two steady shield skill
                // calls below return EBTStatus with no argument.
                __meta__.RegisterMethod(2129264648u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int skillId) { return (((EntityAgent)self)).UseSkill(skillId); }));
                __meta__.RegisterMethod(305762560u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((EntityAgent)self)).UseSteadyShieldEndSkill(); }));
                __meta__.RegisterMethod(3397543633u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((EntityAgent)self)).UseSteadyShieldStartSkill(); }));
                __meta__.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
                __meta__.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
                __meta__.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
                __meta__.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
                __meta__.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());
                __meta__.RegisterMethod(603350394u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int frameCount) { return (((EntityAgent)self)).WaitFrame(frameCount); }));
                __meta__.RegisterMethod(3255516584u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int timeCount) { return (((EntityAgent)self)).waitTime(timeCount); }));
            }
            {
                // Fifth block, cast to PlayerAgent. It has the same ids, names and member calls as
                // the EntityAgent block, only with this cast, so an edit to one of those entries
                // has a twin here and in the BossAgent block.
                AgentMeta __meta__ = new AgentMeta(2917452119u);
                // Key for the PlayerAgent meta.
                AgentMeta._AgentMetas_[509666443u] = __meta__;
                // Each PlayerAgent delegate casts to PlayerAgent, so these entries throw
                // InvalidCastException for an agent that is not a PlayerAgent, even where the
                // member itself is declared on a base type.
                __meta__.RegisterMemberProperty(1135000150u, new CMemberProperty<bool>("AIState_Approach", delegate (Agent self, bool value) { (((PlayerAgent)self))._set_AIState_Approach(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_AIState_Approach(); }));
                __meta__.RegisterMemberProperty(2500441433u, new CMemberProperty<bool>("AIState_Battle", delegate (Agent self, bool value) { (((PlayerAgent)self))._set_AIState_Battle(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_AIState_Battle(); }));
                __meta__.RegisterMemberProperty(1296017920u, new CMemberProperty<bool>("AIState_NoBattle", delegate (Agent self, bool value) { (((PlayerAgent)self))._set_AIState_NoBattle(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_AIState_NoBattle(); }));
                __meta__.RegisterMemberProperty(3875696455u, new CMemberProperty<NoBattleAction>("AIState_NoBattleAction", delegate (Agent self, NoBattleAction value) { (((PlayerAgent)self))._set_AIState_NoBattleAction(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_AIState_NoBattleAction(); }));
                __meta__.RegisterMemberProperty(1757065939u, new CMemberProperty<bool>("AIState_Wait", delegate (Agent self, bool value) { (((PlayerAgent)self))._set_AIState_Wait(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_AIState_Wait(); }));
                __meta__.RegisterMemberProperty(3867890539u, new CMemberProperty<string>("Bha_OpportunityActions", delegate (Agent self, string value) { (((PlayerAgent)self))._set_Bha_OpportunityActions(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Bha_OpportunityActions(); }));
                __meta__.RegisterMemberProperty(3300669083u, new CMemberProperty<string>("Bha_PrimeActions", delegate (Agent self, string value) { (((PlayerAgent)self))._set_Bha_PrimeActions(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Bha_PrimeActions(); }));
                __meta__.RegisterMemberProperty(18133709u, new CMemberProperty<BT_SteadyShieldState>("curSteadyShieldState", delegate (Agent self, BT_SteadyShieldState value) { (((PlayerAgent)self)).curSteadyShieldState = value; }, delegate (Agent self) { return (((PlayerAgent)self)).curSteadyShieldState; }));
                __meta__.RegisterMemberProperty(928655517u, new CMemberProperty<int>("Tbl_ApproachAngleMax", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tbl_ApproachAngleMax(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tbl_ApproachAngleMax(); }));
                __meta__.RegisterMemberProperty(634506482u, new CMemberProperty<int>("Tbl_ApproachAngleMin", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tbl_ApproachAngleMin(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tbl_ApproachAngleMin(); }));
                __meta__.RegisterMemberProperty(2769889664u, new CMemberProperty<int>("Tbl_ApproachDist", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_ApproachDist = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_ApproachDist; }));
                __meta__.RegisterMemberProperty(3526551622u, new CMemberProperty<int>("Tbl_ApproachDistMax", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_ApproachDistMax = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_ApproachDistMax; }));
                __meta__.RegisterMemberProperty(3611723935u, new CMemberProperty<int>("Tbl_ApproachTimeOut", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_ApproachTimeOut = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_ApproachTimeOut; }));
                __meta__.RegisterMemberProperty(329207946u, new CMemberProperty<int>("Tbl_AttackIntervalTime", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_AttackIntervalTime = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_AttackIntervalTime; }));
                __meta__.RegisterMemberProperty(3961499741u, new CMemberProperty<int>("Tbl_AttackNumMax", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_AttackNumMax = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_AttackNumMax; }));
                __meta__.RegisterMemberProperty(4271133746u, new CMemberProperty<int>("Tbl_AttackNumMin", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_AttackNumMin = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_AttackNumMin; }));
                __meta__.RegisterMemberProperty(50871803u, new CMemberProperty<int>("Tbl_AttackStartDelay", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_AttackStartDelay = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_AttackStartDelay; }));
                __meta__.RegisterMemberProperty(2325104746u, new CMemberProperty<int>("Tbl_AttackTimeOut", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_AttackTimeOut = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_AttackTimeOut; }));
                __meta__.RegisterMemberProperty(2991644832u, new CMemberProperty<int>("Tbl_BeginAttackWeight", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_BeginAttackWeight = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_BeginAttackWeight; }));
                __meta__.RegisterMemberProperty(1439091787u, new CMemberProperty<int>("Tbl_ChangeSideProb", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_ChangeSideProb = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_ChangeSideProb; }));
                __meta__.RegisterMemberProperty(2407004151u, new CMemberProperty<int>("Tbl_FirstApproachAttackProp", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tbl_FirstApproachAttackProp(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tbl_FirstApproachAttackProp(); }));
                __meta__.RegisterMemberProperty(2196495349u, new CMemberProperty<int>("Tbl_NeedRunDistance", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_NeedRunDistance = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_NeedRunDistance; }));
                __meta__.RegisterMemberProperty(3681644710u, new CMemberProperty<int>("Tbl_OppoAttackProb", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_OppoAttackProb = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_OppoAttackProb; }));
                __meta__.RegisterMemberProperty(2303399840u, new CMemberProperty<int>("Tbl_ProvokeProp", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_ProvokeProp = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_ProvokeProp; }));
                __meta__.RegisterMemberProperty(687569214u, new CMemberProperty<int>("Tbl_RangeComboProb", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tbl_RangeComboProb(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tbl_RangeComboProb(); }));
                __meta__.RegisterMemberProperty(1041637967u, new CMemberProperty<int>("Tbl_RestStandTime", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_RestStandTime = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_RestStandTime; }));
                __meta__.RegisterMemberProperty(3730259339u, new CMemberProperty<int>("Tbl_RestStandTimeRange", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_RestStandTimeRange = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_RestStandTimeRange; }));
                __meta__.RegisterMemberProperty(820904426u, new CMemberProperty<int>("Tbl_StandActingProp", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_StandActingProp = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_StandActingProp; }));
                __meta__.RegisterMemberProperty(1418251161u, new CMemberProperty<int>("Tbl_StandSelectTargetProb", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_StandSelectTargetProb = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_StandSelectTargetProb; }));
                __meta__.RegisterMemberProperty(3189422637u, new CMemberProperty<int>("Tbl_StandTime", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_StandTime = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_StandTime; }));
                __meta__.RegisterMemberProperty(78755643u, new CMemberProperty<int>("Tbl_StandTimeRange", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_StandTimeRange = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_StandTimeRange; }));
                __meta__.RegisterMemberProperty(1369328262u, new CMemberProperty<int>("Tbl_TargetLastAttackerTime", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_TargetLastAttackerTime = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_TargetLastAttackerTime; }));
                __meta__.RegisterMemberProperty(3922888895u, new CMemberProperty<int>("Tbl_WalkAroundAngleMax", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tbl_WalkAroundAngleMax(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tbl_WalkAroundAngleMax(); }));
                __meta__.RegisterMemberProperty(4216941776u, new CMemberProperty<int>("Tbl_WalkAroundAngleMin", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tbl_WalkAroundAngleMin(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tbl_WalkAroundAngleMin(); }));
                __meta__.RegisterMemberProperty(3221266588u, new CMemberProperty<int>("Tbl_WalkAroundMax", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_WalkAroundMax = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_WalkAroundMax; }));
                __meta__.RegisterMemberProperty(3532342515u, new CMemberProperty<int>("Tbl_WalkAroundMin", delegate (Agent self, int value) { (((PlayerAgent)self)).Tbl_WalkAroundMin = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tbl_WalkAroundMin; }));
                __meta__.RegisterMemberProperty(302883973u, new CMemberProperty<int>("Tem_AppoachRangeX", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_AppoachRangeX = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_AppoachRangeX; }));
                __meta__.RegisterMemberProperty(540788231u, new CMemberProperty<int>("Tem_AppoachRangeZ", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_AppoachRangeZ = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_AppoachRangeZ; }));
                __meta__.RegisterMemberProperty(3298439413u, new CMemberProperty<int>("Tem_ApproachTime", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_ApproachTime(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_ApproachTime(); }));
                __meta__.RegisterMemberProperty(1067754412u, new CMemberProperty<bool>("tem_bool", delegate (Agent self, bool value) { (((PlayerAgent)self))._set_tem_bool(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_tem_bool(); }));
                // Same list property and id as in the EntityAgent block, read and written through
                // PlayerAgent's accessor methods.
                __meta__.RegisterMemberProperty(3166206039u, new CMemberProperty<System.Collections.Generic.List<int>>("Tem_ComboSkillList", delegate (Agent self, System.Collections.Generic.List<int> value) { (((PlayerAgent)self))._set_Tem_ComboSkillList(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_ComboSkillList(); }));
                __meta__.RegisterMemberProperty(3248541454u, new CMemberArrayItemProperty<int>("Tem_ComboSkillList[]", delegate (Agent self, int value, int index) { ((((PlayerAgent)self))._get_Tem_ComboSkillList())[index] = value; }, delegate (Agent self, int index) { return ((((PlayerAgent)self))._get_Tem_ComboSkillList())[index]; }));
                __meta__.RegisterMemberProperty(2002647992u, new CMemberProperty<int>("Tem_curAttackNum", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_curAttackNum(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_curAttackNum(); }));
                __meta__.RegisterMemberProperty(77219929u, new CMemberProperty<int>("Tem_curLayTimes", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_curLayTimes(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_curLayTimes(); }));
                __meta__.RegisterMemberProperty(3209563175u, new CMemberProperty<Vec2>("Tem_curMoveOffset", delegate (Agent self, Vec2 value) { (((PlayerAgent)self)).Tem_curMoveOffset = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_curMoveOffset; }));
                __meta__.RegisterMemberProperty(1142526249u, new CMemberProperty<Vec2>("Tem_curPos", delegate (Agent self, Vec2 value) { (((PlayerAgent)self)).Tem_curPos = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_curPos; }));
                __meta__.RegisterMemberProperty(1325985225u, new CMemberProperty<int>("Tem_curRaidus", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_curRaidus(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_curRaidus(); }));
                __meta__.RegisterMemberProperty(2203486775u, new CMemberProperty<int>("Tem_curRestTime", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_curRestTime(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_curRestTime(); }));
                __meta__.RegisterMemberProperty(3979862866u, new CMemberProperty<int>("Tem_curSkillId", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_curSkillId = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_curSkillId; }));
                __meta__.RegisterMemberProperty(405457514u, new CMemberProperty<int>("Tem_curTargetPID", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_curTargetPID = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_curTargetPID; }));
                __meta__.RegisterMemberProperty(3035451404u, new CMemberProperty<Vec2>("Tem_curTargetPos", delegate (Agent self, Vec2 value) { (((PlayerAgent)self)).Tem_curTargetPos = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_curTargetPos; }));
                __meta__.RegisterMemberProperty(2270497163u, new CMemberProperty<int>("Tem_Idle2Time", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_Idle2Time(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_Idle2Time(); }));
                __meta__.RegisterMemberProperty(1963135990u, new CMemberProperty<bool>("Tem_initial", delegate (Agent self, bool value) { (((PlayerAgent)self)).Tem_initial = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_initial; }));
                __meta__.RegisterMemberProperty(3547607802u, new CMemberProperty<int>("Tem_MaxAttackNum", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_MaxAttackNum(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_MaxAttackNum(); }));
                // The must-use queue is again direct member access, now through the PlayerAgent
                // cast, under the same id 2603476333u.
                __meta__.RegisterMemberProperty(2603476333u, new CMemberProperty<System.Collections.Generic.List<int>>("Tem_MustUseSkillQueue", delegate (Agent self, System.Collections.Generic.List<int> value) { (((PlayerAgent)self)).Tem_MustUseSkillQueue = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_MustUseSkillQueue; }));
                __meta__.RegisterMemberProperty(4143029796u, new CMemberArrayItemProperty<int>("Tem_MustUseSkillQueue[]", delegate (Agent self, int value, int index) { (((PlayerAgent)self)).Tem_MustUseSkillQueue[index] = value; }, delegate (Agent self, int index) { return (((PlayerAgent)self)).Tem_MustUseSkillQueue[index]; }));
                __meta__.RegisterMemberProperty(4092605083u, new CMemberProperty<int>("Tem_PrimeAttackProb", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_PrimeAttackProb(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_PrimeAttackProb(); }));
                __meta__.RegisterMemberProperty(2644955743u, new CMemberProperty<int>("Tem_RemainTime", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_RemainTime(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_RemainTime(); }));
                __meta__.RegisterMemberProperty(3947437505u, new CMemberProperty<int>("Tem_StandFrameTime", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_StandFrameTime(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_StandFrameTime(); }));
                __meta__.RegisterMemberProperty(1489825818u, new CMemberProperty<int>("Tem_StandTime", delegate (Agent self, int value) { (((PlayerAgent)self))._set_Tem_StandTime(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_StandTime(); }));
                __meta__.RegisterMemberProperty(98776773u, new CMemberProperty<Vec2>("Tem_WalkAroundPos", delegate (Agent self, Vec2 value) { (((PlayerAgent)self))._set_Tem_WalkAroundPos(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_Tem_WalkAroundPos(); }));
                __meta__.RegisterMemberProperty(3104715718u, new CMemberProperty<int>("Tem_xMax", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_xMax = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_xMax; }));
                __meta__.RegisterMemberProperty(2877675433u, new CMemberProperty<int>("Tem_xMin", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_xMin = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_xMin; }));
                __meta__.RegisterMemberProperty(2221808246u, new CMemberProperty<int>("Tem_yMax", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_yMax = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_yMax; }));
                __meta__.RegisterMemberProperty(2531655193u, new CMemberProperty<int>("Tem_yMin", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_yMin = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_yMin; }));
                __meta__.RegisterMemberProperty(3285082278u, new CMemberProperty<int>("Tem_zMax", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_zMax = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_zMax; }));
                __meta__.RegisterMemberProperty(3510994121u, new CMemberProperty<int>("Tem_zMin", delegate (Agent self, int value) { (((PlayerAgent)self)).Tem_zMin = value; }, delegate (Agent self) { return (((PlayerAgent)self)).Tem_zMin; }));
                __meta__.RegisterMemberProperty(2934282863u, new CMemberProperty<int>("TempInt", delegate (Agent self, int value) { (((PlayerAgent)self)).TempInt = value; }, delegate (Agent self) { return (((PlayerAgent)self)).TempInt; }));
                __meta__.RegisterMemberProperty(2802570255u, new CMemberProperty<string>("TemString", delegate (Agent self, string value) { (((PlayerAgent)self))._set_TemString(value); }, delegate (Agent self) { return (((PlayerAgent)self))._get_TemString(); }));
                // The CMethod_EntityAgent_ wrappers are the same classes used in the EntityAgent
                // block; their Run casts the parent agent to EntityAgent, not PlayerAgent, so
                // these entries run only when that agent is an EntityAgent.
                __meta__.RegisterMethod(2979659404u, new CMethod_EntityAgent_CanMoveTo());
                __meta__.RegisterMethod(3069929784u, new CMethod_EntityAgent_CanMoveToRange());
                __meta__.RegisterMethod(1125897053u, new CAgentMethod<bool, int>(delegate (Agent self, int skillId) { return (((PlayerAgent)self)).CanSkillUse(skillId); }));
                __meta__.RegisterMethod(2270797574u, new CAgentMethod<bool, int>(delegate (Agent self, int skillid) { return (((PlayerAgent)self)).CheckInSkillRange(skillid); }));
                __meta__.RegisterMethod(2747878938u, new CAgentMethodVoid<int>(delegate (Agent self, int skillId) { (((PlayerAgent)self)).ClearSkillCD(skillId); }));
                __meta__.RegisterMethod(618251300u, new CMethod_BaseAgent_CompaeringVectoer2());
                __meta__.RegisterMethod(3466573271u, new CAgentMethod<string, int>(delegate (Agent self, int param) { return (((PlayerAgent)self)).ConvertIntToString(param); }));
                __meta__.RegisterMethod(1923194963u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int Int1, int Int2) { return (((PlayerAgent)self)).ConvertIntToVector2(Int1, Int2); }));
                __meta__.RegisterMethod(369800773u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int Times) { return (((PlayerAgent)self)).DefaultIdle(Times); }));
                __meta__.RegisterMethod(2448715940u, new CAgentMethod<int>(delegate (Agent self) { return (((PlayerAgent)self)).DeQueueHighPrioritySkill(); }));
                __meta__.RegisterMethod(3171864614u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((PlayerAgent)self)).FaceTarget(); }));
                __meta__.RegisterMethod(2470213403u, new CAgentMethod<int>(delegate (Agent self) { return (((PlayerAgent)self)).FindTarget(); }));
                __meta__.RegisterMethod(2632636512u, new CAgentMethod<int, int>(delegate (Agent self, int frame) { return (((PlayerAgent)self)).FrameToTime(frame); }));
                __meta__.RegisterMethod(2423386795u, new CAgentMethod<int>(delegate (Agent self) { return (((PlayerAgent)self)).GetAngleSelfToTarget(); }));
                __meta__.RegisterMethod(1404142793u, new CAgentMethod<Vec2, int, int, int, int>(delegate (Agent self, int xMin, int xMax, int yMin, int yMax) { return (((PlayerAgent)self)).GetApproachOffset(xMin, xMax, yMin, yMax); }));
                __meta__.RegisterMethod(921880500u, new CAgentMethod<Vec2, int, int, int>(delegate (Agent self, int wanderDistanceRange, int from, int to) { return (((PlayerAgent)self)).GetAxisPos(wanderDistanceRange, from, to); }));
                __meta__.RegisterMethod(3421241172u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int radius, int angle) { return (((PlayerAgent)self)).GetAxisPosByAngle(radius, angle); }));
                __meta__.RegisterMethod(2432032745u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((PlayerAgent)self)).GetBehaviorOpportunityActions(TypeName); }));
                __meta__.RegisterMethod(30800740u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((PlayerAgent)self)).GetBehaviorPrimeActions(TypeName); }));
                __meta__.RegisterMethod(778975214u, new CAgentMethod<Vec2, int, int, int>(delegate (Agent self, int skillid, int minAttackDisRatio, int maxAttackDisRatio) { return (((PlayerAgent)self)).GetBestAttackPosition(skillid, minAttackDisRatio, maxAttackDisRatio); }));
                __meta__.RegisterMethod(3888679008u, new CAgentMethod<System.Collections.Generic.List<int>>(delegate (Agent self) { return (((PlayerAgent)self)).GetComboSkills(); }));
                __meta__.RegisterMethod(111903174u, new CAgentMethod<Vec2>(delegate (Agent self) { return (((PlayerAgent)self)).GetCurPos(); }));
                __meta__.RegisterMethod(1268426254u, new CAgentMethod<Vec2>(delegate (Agent self) { return (((PlayerAgent)self)).GetCurTargetPos(); }));
                __meta__.RegisterMethod(3410333398u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int x, int y) { return (((PlayerAgent)self)).GetEscpaeOffset(x, y); }));
                __meta__.RegisterMethod(115831540u, new CAgentMethod<int, System.Collections.Generic.List<int>>(delegate (Agent self, System.Collections.Generic.List<int> intArray) { return (((PlayerAgent)self)).GetIntArrayLength(intArray); }));
                __meta__.RegisterMethod(1670421223u, new CAgentMethod<int, string>(delegate (Agent self, string paramKey) { return (((PlayerAgent)self)).GetIntValue(paramKey); }));
                __meta__.RegisterMethod(2683129499u, new CAgentMethod<int>(delegate (Agent self) { return (((PlayerAgent)self)).GetLayTiems(); }));
                __meta__.RegisterMethod(1084832499u, new CAgentMethod<Vec2, int>(delegate (Agent self, int loiterDistanceRange) { return (((PlayerAgent)self)).GetLoiterPos(loiterDistanceRange); }));
                __meta__.RegisterMethod(3422799291u, new CAgentMethod<Vec2>(delegate (Agent self) { return (((PlayerAgent)self)).GetOtherSideWalkAroundPos(); }));
                __meta__.RegisterMethod(1365081243u, new CAgentMethod<bool, string>(delegate (Agent self, string paramKey) { return (((PlayerAgent)self)).GetRandom(paramKey); }));
                __meta__.RegisterMethod(2421123012u, new CAgentMethod<BehaviorStateEnum>(delegate (Agent self) { return (((PlayerAgent)self)).GetSelfBehaviorState(); }));
                __meta__.RegisterMethod(598510920u, new CAgentMethod<int, int>(delegate (Agent self, int skillid) { return (((PlayerAgent)self)).GetSkillDistance(skillid); }));
                __meta__.RegisterMethod(2755129555u, new CAgentMethod<Vec2, int>(delegate (Agent self, int skillid) { return (((PlayerAgent)self)).GetSkillCanHitPos(skillid); }));
                // As in the EntityAgent block, GetSteadyShieldState is wrapped with the
                // parameterless void form.
                __meta__.RegisterMethod(4181668760u, new CAgentMethodVoid(delegate (Agent self) { (((PlayerAgent)self)).GetSteadyShieldState(); }));
                __meta__.RegisterMethod(629838318u, new CAgentMethod<string, string>(delegate (Agent self, string paramKey) { return (((PlayerAgent)self)).GetStringValue(paramKey); }));
                __meta__.RegisterMethod(1977507172u, new CAgentMethod<BehaviorStateEnum>(delegate (Agent self) { return (((PlayerAgent)self)).GetTargetBehaviorState(); }));
                __meta__.RegisterMethod(1153878570u, new CAgentMethod<int>(delegate (Agent self) { return (((PlayerAgent)self)).GetTargetDistance(); }));
                __meta__.RegisterMethod(724507273u, new CAgentMethod<Vec2, int>(delegate (Agent self, int radius) { return (((PlayerAgent)self)).GetTargetOhterSidePos(radius); }));
                __meta__.RegisterMethod(4230370763u, new CMethod_EntityAgent_GetTargetRandomPos());
                __meta__.RegisterMethod(977145513u, new CAgentMethod<Vec2, int>(delegate (Agent self, int wanderDistanceRange) { return (((PlayerAgent)self)).GetWanderPos(wanderDistanceRange); }));
                __meta__.RegisterMethod(124023757u, new CAgentMethod<bool>(delegate (Agent self) { return (((PlayerAgent)self)).IsCurTargtNull(); }));
                __meta__.RegisterMethod(2834549214u, new CAgentMethod<bool>(delegate (Agent self) { return (((PlayerAgent)self)).IsExistHighPrioritySkill(); }));
                __meta__.RegisterMethod(2809434878u, new CAgentMethod<bool>(delegate (Agent self) { return (((PlayerAgent)self)).IsHasSteadyShield(); }));
                __meta__.RegisterMethod(2557510960u, new CAgentMethod<bool>(delegate (Agent self) { return (((PlayerAgent)self)).IsInSleep(); }));
                __meta__.RegisterMethod(2925473055u, new CAgentMethod<bool>(delegate (Agent self) { return (((PlayerAgent)self)).IsTargetGodOrProtected(); }));
                __meta__.RegisterMethod(2688517880u, new CAgentMethod<bool, int, int>(delegate (Agent self, int entityPID, int skillID) { return (((PlayerAgent)self)).IsTargetInSkillRange(entityPID, skillID); }));
                __meta__.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(delegate (string param0) { Agent.LogMessage(param0); } ));
                __meta__.RegisterMethod(2754924504u, new CMethod_EntityAgent_MoveTo());
                __meta__.RegisterMethod(1423372682u, new CMethod_EntityAgent_MoveToRange());
                __meta__.RegisterMethod(1793645156u, new CMethod_EntityAgent_MoveToTarget());
                __meta__.RegisterMethod(792417289u, new CAgentMethod<EBTStatus, string>(delegate (Agent self, string PerformName) { return (((PlayerAgent)self)).PlayPerform(PerformName); }));
                __meta__.RegisterMethod(3130072316u, new CAgentMethod<EBTStatus, string, int>(delegate (Agent self, string perfoemName, int timeMS) { return (((PlayerAgent)self)).PlayPerformByTime(perfoemName, timeMS); }));
                __meta__.RegisterMethod(369837709u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((PlayerAgent)self)).PlayWakeUpAct(); }));
                __meta__.RegisterMethod(969900885u, new CAgentMethod<int, string>(delegate (Agent self, string randomString) { return (((PlayerAgent)self)).PrepareRandomSkill(randomString); }));
                __meta__.RegisterMethod(4253847898u, new CAgentMethod<int, int, int>(delegate (Agent self, int minNum, int maxNum) { return (((PlayerAgent)self)).Random(minNum, maxNum); }));
                __meta__.RegisterMethod(4010489242u, new CAgentMethod<int, int>(delegate (Agent self, int param) { return (((PlayerAgent)self)).RandomPlusMinus(param); }));
                __meta__.RegisterMethod(2488382240u, new CMethod_EntityAgent_RefreshSkillVector());
                __meta__.RegisterMethod(191395834u, new CAgentMethodVoid<int>(delegate (Agent self, int entityPID) { (((PlayerAgent)self)).SetAttackTarget(entityPID); }));
                __meta__.RegisterMethod(309880323u, new CAgentMethodVoid<int>(delegate (Agent self, int parm1) { }));
                __meta__.RegisterMethod(409972452u, new CAgentMethod<int, int>(delegate (Agent self, int times) { return (((PlayerAgent)self)).TimeToFrame(times); }));
                __meta__.RegisterMethod(2129264648u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int skillId) { return (((PlayerAgent)self)).UseSkill(skillId); }));
                __meta__.RegisterMethod(305762560u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((PlayerAgent)self)).UseSteadyShieldEndSkill(); }));
                __meta__.RegisterMethod(3397543633u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((PlayerAgent)self)).UseSteadyShieldStartSkill(); }));
                __meta__.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
                __meta__.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
                __meta__.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
                __meta__.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
                __meta__.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());
                __meta__.RegisterMethod(603350394u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int frameCount) { return (((PlayerAgent)self)).WaitFrame(frameCount); }));
                __meta__.RegisterMethod(3255516584u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int timeCount) { return (((PlayerAgent)self)).waitTime(timeCount); }));
            }
            {
                // Sixth block, cast to BossAgent: the EntityAgent entries again with this cast,
                // plus boss members such as ai_stage, the skill, target and position members, the
                // idle, sleep and provoke state members and their methods, and
                // CheckSkillConfigIsRight.
                AgentMeta __meta__ = new AgentMeta(1328786000u);
                // Key for the BossAgent meta.
                AgentMeta._AgentMetas_[1771554173u] = __meta__;
                // ai_stage, an int through accessor methods, is registered only in this block.
                __meta__.RegisterMemberProperty(291520267u, new CMemberProperty<int>("ai_stage", delegate (Agent self, int value) { (((BossAgent)self))._set_ai_stage(value); }, delegate (Agent self) { return (((BossAgent)self))._get_ai_stage(); }));
                __meta__.RegisterMemberProperty(1135000150u, new CMemberProperty<bool>("AIState_Approach", delegate (Agent self, bool value) { (((BossAgent)self))._set_AIState_Approach(value); }, delegate (Agent self) { return (((BossAgent)self))._get_AIState_Approach(); }));
                __meta__.RegisterMemberProperty(2500441433u, new CMemberProperty<bool>("AIState_Battle", delegate (Agent self, bool value) { (((BossAgent)self))._set_AIState_Battle(value); }, delegate (Agent self) { return (((BossAgent)self))._get_AIState_Battle(); }));
                __meta__.RegisterMemberProperty(1296017920u, new CMemberProperty<bool>("AIState_NoBattle", delegate (Agent self, bool value) { (((BossAgent)self))._set_AIState_NoBattle(value); }, delegate (Agent self) { return (((BossAgent)self))._get_AIState_NoBattle(); }));
                __meta__.RegisterMemberProperty(3875696455u, new CMemberProperty<NoBattleAction>("AIState_NoBattleAction", delegate (Agent self, NoBattleAction value) { (((BossAgent)self))._set_AIState_NoBattleAction(value); }, delegate (Agent self) { return (((BossAgent)self))._get_AIState_NoBattleAction(); }));
                __meta__.RegisterMemberProperty(1757065939u, new CMemberProperty<bool>("AIState_Wait", delegate (Agent self, bool value) { (((BossAgent)self))._set_AIState_Wait(value); }, delegate (Agent self) { return (((BossAgent)self))._get_AIState_Wait(); }));
                __meta__.RegisterMemberProperty(3867890539u, new CMemberProperty<string>("Bha_OpportunityActions", delegate (Agent self, string value) { (((BossAgent)self))._set_Bha_OpportunityActions(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Bha_OpportunityActions(); }));
                __meta__.RegisterMemberProperty(3300669083u, new CMemberProperty<string>("Bha_PrimeActions", delegate (Agent self, string value) { (((BossAgent)self))._set_Bha_PrimeActions(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Bha_PrimeActions(); }));
                // bStateChange is the boss's own flag, reached through accessor methods; the
                // SceneAgent block registers bBossStateChange under a different id.
                __meta__.RegisterMemberProperty(571481823u, new CMemberProperty<bool>("bStateChange", delegate (Agent self, bool value) { (((BossAgent)self))._set_bStateChange(value); }, delegate (Agent self) { return (((BossAgent)self))._get_bStateChange(); }));
                // CurAttackNum is a boss-only member, distinct from Tem_curAttackNum further down,
                // which has its own id.
                __meta__.RegisterMemberProperty(2735839342u, new CMemberProperty<int>("CurAttackNum", delegate (Agent self, int value) { (((BossAgent)self))._set_CurAttackNum(value); }, delegate (Agent self) { return (((BossAgent)self))._get_CurAttackNum(); }));
                __meta__.RegisterMemberProperty(18133709u, new CMemberProperty<BT_SteadyShieldState>("curSteadyShieldState", delegate (Agent self, BT_SteadyShieldState value) { (((BossAgent)self)).curSteadyShieldState = value; }, delegate (Agent self) { return (((BossAgent)self)).curSteadyShieldState; }));
                // EscapePos, SkillPos and WanderPos are Vec2 members reached through accessor
                // methods; GetEscpaeOffset and GetWanderPos below return Vec2 values of the same
                // type.
                __meta__.RegisterMemberProperty(1909825702u, new CMemberProperty<Vec2>("EscapePos", delegate (Agent self, Vec2 value) { (((BossAgent)self))._set_EscapePos(value); }, delegate (Agent self) { return (((BossAgent)self))._get_EscapePos(); }));
                __meta__.RegisterMemberProperty(469742529u, new CMemberProperty<int>("FireNum", delegate (Agent self, int value) { (((BossAgent)self))._set_FireNum(value); }, delegate (Agent self) { return (((BossAgent)self))._get_FireNum(); }));
                // guessBox holds a GuessResult, a type that gets CompareValue_GuessResult at the
                // end of Load.
                __meta__.RegisterMemberProperty(3030743453u, new CMemberProperty<GuessResult>("guessBox", delegate (Agent self, GuessResult value) { (((BossAgent)self))._set_guessBox(value); }, delegate (Agent self) { return (((BossAgent)self))._get_guessBox(); }));
                __meta__.RegisterMemberProperty(156616598u, new CMemberProperty<int>("HpPercent", delegate (Agent self, int value) { (((BossAgent)self))._set_HpPercent(value); }, delegate (Agent self) { return (((BossAgent)self))._get_HpPercent(); }));
                // OppoSkill and PrimeSkill are strings, the same type as the results of
                // GetBehaviorOpportunityActions and GetBehaviorPrimeActions.
                __meta__.RegisterMemberProperty(2168885034u, new CMemberProperty<string>("OppoSkill", delegate (Agent self, string value) { (((BossAgent)self))._set_OppoSkill(value); }, delegate (Agent self) { return (((BossAgent)self))._get_OppoSkill(); }));
                __meta__.RegisterMemberProperty(912022584u, new CMemberProperty<string>("PrimeSkill", delegate (Agent self, string value) { (((BossAgent)self))._set_PrimeSkill(value); }, delegate (Agent self) { return (((BossAgent)self))._get_PrimeSkill(); }));
                // priorityTarget and Target are ints, the same type as the entity ids taken by
                // SetAttackTarget and IsTargetInSkillRange.
                __meta__.RegisterMemberProperty(2954582793u, new CMemberProperty<int>("priorityTarget", delegate (Agent self, int value) { (((BossAgent)self))._set_priorityTarget(value); }, delegate (Agent self) { return (((BossAgent)self))._get_priorityTarget(); }));
                __meta__.RegisterMemberProperty(1614632940u, new CMemberProperty<Vec2>("SkillPos", delegate (Agent self, Vec2 value) { (((BossAgent)self))._set_SkillPos(value); }, delegate (Agent self) { return (((BossAgent)self))._get_SkillPos(); }));
                // SkillWaitTime is an int through accessor methods; the waiting calls WaitFrame
                // and waitTime also take ints.
                __meta__.RegisterMemberProperty(2442927054u, new CMemberProperty<int>("SkillWaitTime", delegate (Agent self, int value) { (((BossAgent)self))._set_SkillWaitTime(value); }, delegate (Agent self) { return (((BossAgent)self))._get_SkillWaitTime(); }));
                __meta__.RegisterMemberProperty(3211681219u, new CMemberProperty<int>("Target", delegate (Agent self, int value) { (((BossAgent)self))._set_Target(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Target(); }));
                __meta__.RegisterMemberProperty(928655517u, new CMemberProperty<int>("Tbl_ApproachAngleMax", delegate (Agent self, int value) { (((BossAgent)self))._set_Tbl_ApproachAngleMax(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tbl_ApproachAngleMax(); }));
                __meta__.RegisterMemberProperty(634506482u, new CMemberProperty<int>("Tbl_ApproachAngleMin", delegate (Agent self, int value) { (((BossAgent)self))._set_Tbl_ApproachAngleMin(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tbl_ApproachAngleMin(); }));
                __meta__.RegisterMemberProperty(2769889664u, new CMemberProperty<int>("Tbl_ApproachDist", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_ApproachDist = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_ApproachDist; }));
                __meta__.RegisterMemberProperty(3526551622u, new CMemberProperty<int>("Tbl_ApproachDistMax", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_ApproachDistMax = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_ApproachDistMax; }));
                __meta__.RegisterMemberProperty(3611723935u, new CMemberProperty<int>("Tbl_ApproachTimeOut", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_ApproachTimeOut = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_ApproachTimeOut; }));
                __meta__.RegisterMemberProperty(329207946u, new CMemberProperty<int>("Tbl_AttackIntervalTime", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_AttackIntervalTime = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_AttackIntervalTime; }));
                __meta__.RegisterMemberProperty(3961499741u, new CMemberProperty<int>("Tbl_AttackNumMax", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_AttackNumMax = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_AttackNumMax; }));
                __meta__.RegisterMemberProperty(4271133746u, new CMemberProperty<int>("Tbl_AttackNumMin", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_AttackNumMin = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_AttackNumMin; }));
                __meta__.RegisterMemberProperty(50871803u, new CMemberProperty<int>("Tbl_AttackStartDelay", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_AttackStartDelay = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_AttackStartDelay; }));
                __meta__.RegisterMemberProperty(2325104746u, new CMemberProperty<int>("Tbl_AttackTimeOut", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_AttackTimeOut = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_AttackTimeOut; }));
                __meta__.RegisterMemberProperty(2991644832u, new CMemberProperty<int>("Tbl_BeginAttackWeight", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_BeginAttackWeight = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_BeginAttackWeight; }));
                __meta__.RegisterMemberProperty(1439091787u, new CMemberProperty<int>("Tbl_ChangeSideProb", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_ChangeSideProb = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_ChangeSideProb; }));
                __meta__.RegisterMemberProperty(2407004151u, new CMemberProperty<int>("Tbl_FirstApproachAttackProp", delegate (Agent self, int value) { (((BossAgent)self))._set_Tbl_FirstApproachAttackProp(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tbl_FirstApproachAttackProp(); }));
                __meta__.RegisterMemberProperty(2196495349u, new CMemberProperty<int>("Tbl_NeedRunDistance", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_NeedRunDistance = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_NeedRunDistance; }));
                __meta__.RegisterMemberProperty(3681644710u, new CMemberProperty<int>("Tbl_OppoAttackProb", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_OppoAttackProb = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_OppoAttackProb; }));
                __meta__.RegisterMemberProperty(2303399840u, new CMemberProperty<int>("Tbl_ProvokeProp", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_ProvokeProp = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_ProvokeProp; }));
                __meta__.RegisterMemberProperty(687569214u, new CMemberProperty<int>("Tbl_RangeComboProb", delegate (Agent self, int value) { (((BossAgent)self))._set_Tbl_RangeComboProb(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tbl_RangeComboProb(); }));
                __meta__.RegisterMemberProperty(1041637967u, new CMemberProperty<int>("Tbl_RestStandTime", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_RestStandTime = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_RestStandTime; }));
                __meta__.RegisterMemberProperty(3730259339u, new CMemberProperty<int>("Tbl_RestStandTimeRange", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_RestStandTimeRange = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_RestStandTimeRange; }));
                __meta__.RegisterMemberProperty(820904426u, new CMemberProperty<int>("Tbl_StandActingProp", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_StandActingProp = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_StandActingProp; }));
                __meta__.RegisterMemberProperty(1418251161u, new CMemberProperty<int>("Tbl_StandSelectTargetProb", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_StandSelectTargetProb = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_StandSelectTargetProb; }));
                __meta__.RegisterMemberProperty(3189422637u, new CMemberProperty<int>("Tbl_StandTime", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_StandTime = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_StandTime; }));
                __meta__.RegisterMemberProperty(78755643u, new CMemberProperty<int>("Tbl_StandTimeRange", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_StandTimeRange = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_StandTimeRange; }));
                __meta__.RegisterMemberProperty(1369328262u, new CMemberProperty<int>("Tbl_TargetLastAttackerTime", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_TargetLastAttackerTime = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_TargetLastAttackerTime; }));
                __meta__.RegisterMemberProperty(3922888895u, new CMemberProperty<int>("Tbl_WalkAroundAngleMax", delegate (Agent self, int value) { (((BossAgent)self))._set_Tbl_WalkAroundAngleMax(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tbl_WalkAroundAngleMax(); }));
                __meta__.RegisterMemberProperty(4216941776u, new CMemberProperty<int>("Tbl_WalkAroundAngleMin", delegate (Agent self, int value) { (((BossAgent)self))._set_Tbl_WalkAroundAngleMin(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tbl_WalkAroundAngleMin(); }));
                __meta__.RegisterMemberProperty(3221266588u, new CMemberProperty<int>("Tbl_WalkAroundMax", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_WalkAroundMax = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_WalkAroundMax; }));
                __meta__.RegisterMemberProperty(3532342515u, new CMemberProperty<int>("Tbl_WalkAroundMin", delegate (Agent self, int value) { (((BossAgent)self)).Tbl_WalkAroundMin = value; }, delegate (Agent self) { return (((BossAgent)self)).Tbl_WalkAroundMin; }));
                __meta__.RegisterMemberProperty(302883973u, new CMemberProperty<int>("Tem_AppoachRangeX", delegate (Agent self, int value) { (((BossAgent)self)).Tem_AppoachRangeX = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_AppoachRangeX; }));
                __meta__.RegisterMemberProperty(540788231u, new CMemberProperty<int>("Tem_AppoachRangeZ", delegate (Agent self, int value) { (((BossAgent)self)).Tem_AppoachRangeZ = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_AppoachRangeZ; }));
                __meta__.RegisterMemberProperty(3298439413u, new CMemberProperty<int>("Tem_ApproachTime", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_ApproachTime(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_ApproachTime(); }));
                __meta__.RegisterMemberProperty(1067754412u, new CMemberProperty<bool>("tem_bool", delegate (Agent self, bool value) { (((BossAgent)self))._set_tem_bool(value); }, delegate (Agent self) { return (((BossAgent)self))._get_tem_bool(); }));
                __meta__.RegisterMemberProperty(3166206039u, new CMemberProperty<System.Collections.Generic.List<int>>("Tem_ComboSkillList", delegate (Agent self, System.Collections.Generic.List<int> value) { (((BossAgent)self))._set_Tem_ComboSkillList(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_ComboSkillList(); }));
                __meta__.RegisterMemberProperty(3248541454u, new CMemberArrayItemProperty<int>("Tem_ComboSkillList[]", delegate (Agent self, int value, int index) { ((((BossAgent)self))._get_Tem_ComboSkillList())[index] = value; }, delegate (Agent self, int index) { return ((((BossAgent)self))._get_Tem_ComboSkillList())[index]; }));
                __meta__.RegisterMemberProperty(2002647992u, new CMemberProperty<int>("Tem_curAttackNum", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_curAttackNum(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_curAttackNum(); }));
                __meta__.RegisterMemberProperty(77219929u, new CMemberProperty<int>("Tem_curLayTimes", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_curLayTimes(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_curLayTimes(); }));
                __meta__.RegisterMemberProperty(3209563175u, new CMemberProperty<Vec2>("Tem_curMoveOffset", delegate (Agent self, Vec2 value) { (((BossAgent)self)).Tem_curMoveOffset = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_curMoveOffset; }));
                __meta__.RegisterMemberProperty(1142526249u, new CMemberProperty<Vec2>("Tem_curPos", delegate (Agent self, Vec2 value) { (((BossAgent)self)).Tem_curPos = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_curPos; }));
                __meta__.RegisterMemberProperty(1325985225u, new CMemberProperty<int>("Tem_curRaidus", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_curRaidus(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_curRaidus(); }));
                __meta__.RegisterMemberProperty(2203486775u, new CMemberProperty<int>("Tem_curRestTime", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_curRestTime(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_curRestTime(); }));
                __meta__.RegisterMemberProperty(3979862866u, new CMemberProperty<int>("Tem_curSkillId", delegate (Agent self, int value) { (((BossAgent)self)).Tem_curSkillId = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_curSkillId; }));
                __meta__.RegisterMemberProperty(405457514u, new CMemberProperty<int>("Tem_curTargetPID", delegate (Agent self, int value) { (((BossAgent)self)).Tem_curTargetPID = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_curTargetPID; }));
                __meta__.RegisterMemberProperty(3035451404u, new CMemberProperty<Vec2>("Tem_curTargetPos", delegate (Agent self, Vec2 value) { (((BossAgent)self)).Tem_curTargetPos = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_curTargetPos; }));
                __meta__.RegisterMemberProperty(2270497163u, new CMemberProperty<int>("Tem_Idle2Time", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_Idle2Time(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_Idle2Time(); }));
                __meta__.RegisterMemberProperty(1963135990u, new CMemberProperty<bool>("Tem_initial", delegate (Agent self, bool value) { (((BossAgent)self)).Tem_initial = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_initial; }));
                __meta__.RegisterMemberProperty(3547607802u, new CMemberProperty<int>("Tem_MaxAttackNum", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_MaxAttackNum(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_MaxAttackNum(); }));
                __meta__.RegisterMemberProperty(2603476333u, new CMemberProperty<System.Collections.Generic.List<int>>("Tem_MustUseSkillQueue", delegate (Agent self, System.Collections.Generic.List<int> value) { (((BossAgent)self)).Tem_MustUseSkillQueue = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_MustUseSkillQueue; }));
                __meta__.RegisterMemberProperty(4143029796u, new CMemberArrayItemProperty<int>("Tem_MustUseSkillQueue[]", delegate (Agent self, int value, int index) { (((BossAgent)self)).Tem_MustUseSkillQueue[index] = value; }, delegate (Agent self, int index) { return (((BossAgent)self)).Tem_MustUseSkillQueue[index]; }));
                __meta__.RegisterMemberProperty(4092605083u, new CMemberProperty<int>("Tem_PrimeAttackProb", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_PrimeAttackProb(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_PrimeAttackProb(); }));
                __meta__.RegisterMemberProperty(2644955743u, new CMemberProperty<int>("Tem_RemainTime", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_RemainTime(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_RemainTime(); }));
                __meta__.RegisterMemberProperty(3947437505u, new CMemberProperty<int>("Tem_StandFrameTime", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_StandFrameTime(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_StandFrameTime(); }));
                __meta__.RegisterMemberProperty(1489825818u, new CMemberProperty<int>("Tem_StandTime", delegate (Agent self, int value) { (((BossAgent)self))._set_Tem_StandTime(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_StandTime(); }));
                __meta__.RegisterMemberProperty(98776773u, new CMemberProperty<Vec2>("Tem_WalkAroundPos", delegate (Agent self, Vec2 value) { (((BossAgent)self))._set_Tem_WalkAroundPos(value); }, delegate (Agent self) { return (((BossAgent)self))._get_Tem_WalkAroundPos(); }));
                __meta__.RegisterMemberProperty(3104715718u, new CMemberProperty<int>("Tem_xMax", delegate (Agent self, int value) { (((BossAgent)self)).Tem_xMax = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_xMax; }));
                __meta__.RegisterMemberProperty(2877675433u, new CMemberProperty<int>("Tem_xMin", delegate (Agent self, int value) { (((BossAgent)self)).Tem_xMin = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_xMin; }));
                __meta__.RegisterMemberProperty(2221808246u, new CMemberProperty<int>("Tem_yMax", delegate (Agent self, int value) { (((BossAgent)self)).Tem_yMax = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_yMax; }));
                __meta__.RegisterMemberProperty(2531655193u, new CMemberProperty<int>("Tem_yMin", delegate (Agent self, int value) { (((BossAgent)self)).Tem_yMin = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_yMin; }));
                __meta__.RegisterMemberProperty(3285082278u, new CMemberProperty<int>("Tem_zMax", delegate (Agent self, int value) { (((BossAgent)self)).Tem_zMax = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_zMax; }));
                __meta__.RegisterMemberProperty(3510994121u, new CMemberProperty<int>("Tem_zMin", delegate (Agent self, int value) { (((BossAgent)self)).Tem_zMin = value; }, delegate (Agent self) { return (((BossAgent)self)).Tem_zMin; }));
                __meta__.RegisterMemberProperty(2934282863u, new CMemberProperty<int>("TempInt", delegate (Agent self, int value) { (((BossAgent)self)).TempInt = value; }, delegate (Agent self) { return (((BossAgent)self)).TempInt; }));
                __meta__.RegisterMemberProperty(2802570255u, new CMemberProperty<string>("TemString", delegate (Agent self, string value) { (((BossAgent)self))._set_TemString(value); }, delegate (Agent self) { return (((BossAgent)self))._get_TemString(); }));
                __meta__.RegisterMemberProperty(2556328264u, new CMemberProperty<Vec2>("WanderPos", delegate (Agent self, Vec2 value) { (((BossAgent)self))._set_WanderPos(value); }, delegate (Agent self) { return (((BossAgent)self))._get_WanderPos(); }));
                // The boss's idle, sleep and taunt steps (BossAgent_Idle/_Sleep/_Provoke): a tree
                // sets a step's cur*State to BT_RUNNING, starts it (SetWait, OnUseProvoke) and calls
                // its update each tick until the update sets the state back to BT_SUCCESS. Their ids
                // are the CRC-32 of "BossAgent::" and the name.
                __meta__.RegisterMemberProperty(1235603813u, new CMemberProperty<EBTStatus>("curIdleState", delegate (Agent self, EBTStatus value) { (((BossAgent)self)).curIdleState = value; }, delegate (Agent self) { return (((BossAgent)self)).curIdleState; }));
                __meta__.RegisterMemberProperty(2591720420u, new CMemberProperty<EBTStatus>("curSleepState", delegate (Agent self, EBTStatus value) { (((BossAgent)self)).curSleepState = value; }, delegate (Agent self) { return (((BossAgent)self)).curSleepState; }));
                __meta__.RegisterMemberProperty(1526058020u, new CMemberProperty<EBTStatus>("curProvokeState", delegate (Agent self, EBTStatus value) { (((BossAgent)self)).curProvokeState = value; }, delegate (Agent self) { return (((BossAgent)self)).curProvokeState; }));
                __meta__.RegisterMethod(2405236092u, new CAgentMethodVoid(delegate (Agent self) { (((BossAgent)self)).IdleUpdate(); }));
                __meta__.RegisterMethod(2075235324u, new CAgentMethodVoid<GameData.LSAIActionEvent>(delegate (Agent self, GameData.LSAIActionEvent ev) { (((BossAgent)self)).SetWait(ev); }));
                __meta__.RegisterMethod(1688563733u, new CAgentMethodVoid(delegate (Agent self) { (((BossAgent)self)).SleepUpdate(); }));
                __meta__.RegisterMethod(564805763u, new CAgentMethodVoid(delegate (Agent self) { (((BossAgent)self)).OnProvokeUpdate(); }));
                __meta__.RegisterMethod(2071008629u, new CAgentMethodVoid(delegate (Agent self) { (((BossAgent)self)).OnUseProvoke(); }));
                // As in the PlayerAgent block, these wrapper classes cast the parent to
                // EntityAgent, not BossAgent.
                __meta__.RegisterMethod(2979659404u, new CMethod_EntityAgent_CanMoveTo());
                __meta__.RegisterMethod(3069929784u, new CMethod_EntityAgent_CanMoveToRange());
                __meta__.RegisterMethod(1125897053u, new CAgentMethod<bool, int>(delegate (Agent self, int skillId) { return (((BossAgent)self)).CanSkillUse(skillId); }));
                // CheckSkillConfigIsRight is boss-only and void with no parameters.
                __meta__.RegisterMethod(950303998u, new CAgentMethodVoid(delegate (Agent self) { (((BossAgent)self)).CheckSkillConfigIsRight(); }));
                __meta__.RegisterMethod(2270797574u, new CAgentMethod<bool, int>(delegate (Agent self, int skillid) { return (((BossAgent)self)).CheckInSkillRange(skillid); }));
                __meta__.RegisterMethod(2747878938u, new CAgentMethodVoid<int>(delegate (Agent self, int skillId) { (((BossAgent)self)).ClearSkillCD(skillId); }));
                __meta__.RegisterMethod(618251300u, new CMethod_BaseAgent_CompaeringVectoer2());
                __meta__.RegisterMethod(3466573271u, new CAgentMethod<string, int>(delegate (Agent self, int param) { return (((BossAgent)self)).ConvertIntToString(param); }));
                __meta__.RegisterMethod(1923194963u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int Int1, int Int2) { return (((BossAgent)self)).ConvertIntToVector2(Int1, Int2); }));
                __meta__.RegisterMethod(369800773u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int Times) { return (((BossAgent)self)).DefaultIdle(Times); }));
                __meta__.RegisterMethod(2448715940u, new CAgentMethod<int>(delegate (Agent self) { return (((BossAgent)self)).DeQueueHighPrioritySkill(); }));
                __meta__.RegisterMethod(3171864614u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((BossAgent)self)).FaceTarget(); }));
                __meta__.RegisterMethod(2470213403u, new CAgentMethod<int>(delegate (Agent self) { return (((BossAgent)self)).FindTarget(); }));
                __meta__.RegisterMethod(2632636512u, new CAgentMethod<int, int>(delegate (Agent self, int frame) { return (((BossAgent)self)).FrameToTime(frame); }));
                __meta__.RegisterMethod(2423386795u, new CAgentMethod<int>(delegate (Agent self) { return (((BossAgent)self)).GetAngleSelfToTarget(); }));
                __meta__.RegisterMethod(1404142793u, new CAgentMethod<Vec2, int, int, int, int>(delegate (Agent self, int xMin, int xMax, int yMin, int yMax) { return (((BossAgent)self)).GetApproachOffset(xMin, xMax, yMin, yMax); }));
                __meta__.RegisterMethod(921880500u, new CAgentMethod<Vec2, int, int, int>(delegate (Agent self, int wanderDistanceRange, int from, int to) { return (((BossAgent)self)).GetAxisPos(wanderDistanceRange, from, to); }));
                __meta__.RegisterMethod(3421241172u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int radius, int angle) { return (((BossAgent)self)).GetAxisPosByAngle(radius, angle); }));
                __meta__.RegisterMethod(2432032745u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((BossAgent)self)).GetBehaviorOpportunityActions(TypeName); }));
                __meta__.RegisterMethod(30800740u, new CAgentMethod<string, string>(delegate (Agent self, string TypeName) { return (((BossAgent)self)).GetBehaviorPrimeActions(TypeName); }));
                __meta__.RegisterMethod(778975214u, new CAgentMethod<Vec2, int, int, int>(delegate (Agent self, int skillid, int minAttackDisRatio, int maxAttackDisRatio) { return (((BossAgent)self)).GetBestAttackPosition(skillid, minAttackDisRatio, maxAttackDisRatio); }));
                __meta__.RegisterMethod(3888679008u, new CAgentMethod<System.Collections.Generic.List<int>>(delegate (Agent self) { return (((BossAgent)self)).GetComboSkills(); }));
                __meta__.RegisterMethod(111903174u, new CAgentMethod<Vec2>(delegate (Agent self) { return (((BossAgent)self)).GetCurPos(); }));
                __meta__.RegisterMethod(1268426254u, new CAgentMethod<Vec2>(delegate (Agent self) { return (((BossAgent)self)).GetCurTargetPos(); }));
                __meta__.RegisterMethod(3410333398u, new CAgentMethod<Vec2, int, int>(delegate (Agent self, int x, int y) { return (((BossAgent)self)).GetEscpaeOffset(x, y); }));
                __meta__.RegisterMethod(115831540u, new CAgentMethod<int, System.Collections.Generic.List<int>>(delegate (Agent self, System.Collections.Generic.List<int> intArray) { return (((BossAgent)self)).GetIntArrayLength(intArray); }));
                __meta__.RegisterMethod(1670421223u, new CAgentMethod<int, string>(delegate (Agent self, string paramKey) { return (((BossAgent)self)).GetIntValue(paramKey); }));
                __meta__.RegisterMethod(2683129499u, new CAgentMethod<int>(delegate (Agent self) { return (((BossAgent)self)).GetLayTiems(); }));
                __meta__.RegisterMethod(1084832499u, new CAgentMethod<Vec2, int>(delegate (Agent self, int loiterDistanceRange) { return (((BossAgent)self)).GetLoiterPos(loiterDistanceRange); }));
                __meta__.RegisterMethod(3422799291u, new CAgentMethod<Vec2>(delegate (Agent self) { return (((BossAgent)self)).GetOtherSideWalkAroundPos(); }));
                __meta__.RegisterMethod(1365081243u, new CAgentMethod<bool, string>(delegate (Agent self, string paramKey) { return (((BossAgent)self)).GetRandom(paramKey); }));
                __meta__.RegisterMethod(2421123012u, new CAgentMethod<BehaviorStateEnum>(delegate (Agent self) { return (((BossAgent)self)).GetSelfBehaviorState(); }));
                __meta__.RegisterMethod(598510920u, new CAgentMethod<int, int>(delegate (Agent self, int skillid) { return (((BossAgent)self)).GetSkillDistance(skillid); }));
                __meta__.RegisterMethod(2755129555u, new CAgentMethod<Vec2, int>(delegate (Agent self, int skillid) { return (((BossAgent)self)).GetSkillCanHitPos(skillid); }));
                __meta__.RegisterMethod(4181668760u, new CAgentMethodVoid(delegate (Agent self) { (((BossAgent)self)).GetSteadyShieldState(); }));
                __meta__.RegisterMethod(629838318u, new CAgentMethod<string, string>(delegate (Agent self, string paramKey) { return (((BossAgent)self)).GetStringValue(paramKey); }));
                __meta__.RegisterMethod(1977507172u, new CAgentMethod<BehaviorStateEnum>(delegate (Agent self) { return (((BossAgent)self)).GetTargetBehaviorState(); }));
                __meta__.RegisterMethod(1153878570u, new CAgentMethod<int>(delegate (Agent self) { return (((BossAgent)self)).GetTargetDistance(); }));
                __meta__.RegisterMethod(724507273u, new CAgentMethod<Vec2, int>(delegate (Agent self, int radius) { return (((BossAgent)self)).GetTargetOhterSidePos(radius); }));
                __meta__.RegisterMethod(4230370763u, new CMethod_EntityAgent_GetTargetRandomPos());
                __meta__.RegisterMethod(977145513u, new CAgentMethod<Vec2, int>(delegate (Agent self, int wanderDistanceRange) { return (((BossAgent)self)).GetWanderPos(wanderDistanceRange); }));
                __meta__.RegisterMethod(124023757u, new CAgentMethod<bool>(delegate (Agent self) { return (((BossAgent)self)).IsCurTargtNull(); }));
                __meta__.RegisterMethod(2834549214u, new CAgentMethod<bool>(delegate (Agent self) { return (((BossAgent)self)).IsExistHighPrioritySkill(); }));
                __meta__.RegisterMethod(2809434878u, new CAgentMethod<bool>(delegate (Agent self) { return (((BossAgent)self)).IsHasSteadyShield(); }));
                __meta__.RegisterMethod(2557510960u, new CAgentMethod<bool>(delegate (Agent self) { return (((BossAgent)self)).IsInSleep(); }));
                __meta__.RegisterMethod(2925473055u, new CAgentMethod<bool>(delegate (Agent self) { return (((BossAgent)self)).IsTargetGodOrProtected(); }));
                __meta__.RegisterMethod(2688517880u, new CAgentMethod<bool, int, int>(delegate (Agent self, int entityPID, int skillID) { return (((BossAgent)self)).IsTargetInSkillRange(entityPID, skillID); }));
                __meta__.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(delegate (string param0) { Agent.LogMessage(param0); } ));
                __meta__.RegisterMethod(2754924504u, new CMethod_EntityAgent_MoveTo());
                __meta__.RegisterMethod(1423372682u, new CMethod_EntityAgent_MoveToRange());
                __meta__.RegisterMethod(1793645156u, new CMethod_EntityAgent_MoveToTarget());
                __meta__.RegisterMethod(792417289u, new CAgentMethod<EBTStatus, string>(delegate (Agent self, string PerformName) { return (((BossAgent)self)).PlayPerform(PerformName); }));
                __meta__.RegisterMethod(3130072316u, new CAgentMethod<EBTStatus, string, int>(delegate (Agent self, string perfoemName, int timeMS) { return (((BossAgent)self)).PlayPerformByTime(perfoemName, timeMS); }));
                __meta__.RegisterMethod(369837709u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((BossAgent)self)).PlayWakeUpAct(); }));
                __meta__.RegisterMethod(969900885u, new CAgentMethod<int, string>(delegate (Agent self, string randomString) { return (((BossAgent)self)).PrepareRandomSkill(randomString); }));
                __meta__.RegisterMethod(4253847898u, new CAgentMethod<int, int, int>(delegate (Agent self, int minNum, int maxNum) { return (((BossAgent)self)).Random(minNum, maxNum); }));
                __meta__.RegisterMethod(4010489242u, new CAgentMethod<int, int>(delegate (Agent self, int param) { return (((BossAgent)self)).RandomPlusMinus(param); }));
                __meta__.RegisterMethod(2488382240u, new CMethod_EntityAgent_RefreshSkillVector());
                __meta__.RegisterMethod(191395834u, new CAgentMethodVoid<int>(delegate (Agent self, int entityPID) { (((BossAgent)self)).SetAttackTarget(entityPID); }));
                __meta__.RegisterMethod(309880323u, new CAgentMethodVoid<int>(delegate (Agent self, int parm1) { }));
                __meta__.RegisterMethod(409972452u, new CAgentMethod<int, int>(delegate (Agent self, int times) { return (((BossAgent)self)).TimeToFrame(times); }));
                __meta__.RegisterMethod(2129264648u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int skillId) { return (((BossAgent)self)).UseSkill(skillId); }));
                __meta__.RegisterMethod(305762560u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((BossAgent)self)).UseSteadyShieldEndSkill(); }));
                __meta__.RegisterMethod(3397543633u, new CAgentMethod<EBTStatus>(delegate (Agent self) { return (((BossAgent)self)).UseSteadyShieldStartSkill(); }));
                __meta__.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
                __meta__.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
                __meta__.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
                __meta__.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
                __meta__.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());
                __meta__.RegisterMethod(603350394u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int frameCount) { return (((BossAgent)self)).WaitFrame(frameCount); }));
                __meta__.RegisterMethod(3255516584u, new CAgentMethod<EBTStatus, int>(delegate (Agent self, int timeCount) { return (((BossAgent)self)).waitTime(timeCount); }));
            }
            // Type registrations follow the member blocks. Each call pairs a type with the name
            // string used for it, and UnLoad passes the same pairs back, so a renamed string has
            // to change in both methods.
            AgentMeta.Register<Agent>("behaviac.Agent");
            AgentMeta.Register<BaseAgent>("BaseAgent");
            AgentMeta.Register<SceneAgent>("SceneAgent");
            AgentMeta.Register<EntityAgent>("EntityAgent");
            AgentMeta.Register<PlayerAgent>("PlayerAgent");
            AgentMeta.Register<BossAgent>("BossAgent");
            // From here each value type gets a Register call followed by a comparer registration;
            // the six agent types above get no comparer.
            AgentMeta.Register<SceneEvent>("SceneEvent");
            // Binds SceneEvent to CompareValue_SceneEvent; each of the seven pairs below binds a
            // type to the comparer class named after it.
            ComparerRegister.RegisterType<SceneEvent, CompareValue_SceneEvent>();
            AgentMeta.Register<GuessResult>("GuessResult");
            ComparerRegister.RegisterType<GuessResult, CompareValue_GuessResult>();
            // PaceType is the type the MoveTo, MoveToRange and MoveToTarget wrappers parse for
            // their pace argument.
            AgentMeta.Register<PaceType>("PaceType");
            ComparerRegister.RegisterType<PaceType, CompareValue_PaceType>();
            AgentMeta.Register<BT_SteadyShieldState>("BT_SteadyShieldState");
            ComparerRegister.RegisterType<BT_SteadyShieldState, CompareValue_BT_SteadyShieldState>();
            // NoBattleAction is the type of the AIState_NoBattleAction property in the three
            // entity blocks.
            AgentMeta.Register<NoBattleAction>("NoBattleAction");
            ComparerRegister.RegisterType<NoBattleAction, CompareValue_NoBattleAction>();
            AgentMeta.Register<BehaviorStateEnum>("BehaviorStateEnum");
            ComparerRegister.RegisterType<BehaviorStateEnum, CompareValue_BehaviorStateEnum>();
            AgentMeta.Register<ParamData>("ParamData");
            ComparerRegister.RegisterType<ParamData, CompareValue_ParamData>();
            // Vec2 is the type of most position members and of the untyped position arguments the
            // wrapper classes cast to.
            AgentMeta.Register<Vec2>("Vec2");
            ComparerRegister.RegisterType<Vec2, CompareValue_Vec2>();
            // Reached only when every step above finished without throwing.
            return true;
        }
        /// <summary>
        /// Removes the type registrations made at the end of Load, with the same types and names in
        /// the same order, then returns true after the last call.
        /// </summary>
        public override bool UnLoad() {
            AgentMeta.UnRegister<Agent>("behaviac.Agent");
            AgentMeta.UnRegister<BaseAgent>("BaseAgent");
            AgentMeta.UnRegister<SceneAgent>("SceneAgent");
            AgentMeta.UnRegister<EntityAgent>("EntityAgent");
            AgentMeta.UnRegister<PlayerAgent>("PlayerAgent");
            AgentMeta.UnRegister<BossAgent>("BossAgent");
            AgentMeta.UnRegister<SceneEvent>("SceneEvent");
            AgentMeta.UnRegister<GuessResult>("GuessResult");
            AgentMeta.UnRegister<PaceType>("PaceType");
            AgentMeta.UnRegister<BT_SteadyShieldState>("BT_SteadyShieldState");
            AgentMeta.UnRegister<NoBattleAction>("NoBattleAction");
            AgentMeta.UnRegister<BehaviorStateEnum>("BehaviorStateEnum");
            AgentMeta.UnRegister<ParamData>("ParamData");
            AgentMeta.UnRegister<Vec2>("Vec2");
            return true;
        }
        /// <summary>
        /// Wraps the static Agent.VectorAdd. Load turns the node's two parameter strings into
        /// instance members, the list first and the element second; Run evaluates both against the
        /// running agent and calls the static method. Being static, the call needs no parent agent
        /// lookup.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorAdd : CAgentMethodVoidBase {
            /// <summary>
            /// _param0 resolves to the list and _param1 to the value to add; both are untyped
            /// members, so Run casts what they yield.
            /// </summary>
            IInstanceMember _param0;
            IInstanceMember _param1;
            /// <summary>
            /// The parameterless constructor is the one the registration blocks call with new.
            /// </summary>
            public CMethod_behaviac_Agent_VectorAdd() {
            }
            /// <summary>
            /// The copy constructor hands rhs to the base class; Clone below builds its new object
            /// through it.
            /// </summary>
            public CMethod_behaviac_Agent_VectorAdd(CMethod_behaviac_Agent_VectorAdd rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorAdd(this);
            }
            /// <summary>
            /// paramStrs must hold at least two entries, list then element; a shorter array throws
            /// IndexOutOfRangeException here, while the tree is being loaded rather than when the
            /// node runs.
            /// </summary>
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                // The list parameter is parsed as an IList, so any list-typed value the parameter
                // yields passes the cast in Run.
                _param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
                _param1 = AgentMeta.ParseProperty<object>(paramStrs[1]);
            }
            /// <summary>
            /// Evaluates both parameters against self on each run, so the list and element can
            /// differ between runs; if the first does not yield an IList, the cast throws
            /// InvalidCastException.
            /// </summary>
            public override void Run(Agent self) {
                Agent.VectorAdd((System.Collections.IList)_param0.GetValueObject(self), (object)_param1.GetValueObject(self));
            }
        }
        /// <summary>
        /// Wraps Agent.VectorClear: one parameter, the list, parsed in Load and evaluated in Run.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorClear : CAgentMethodVoidBase {
            IInstanceMember _param0;
            public CMethod_behaviac_Agent_VectorClear() {
            }
            public CMethod_behaviac_Agent_VectorClear(CMethod_behaviac_Agent_VectorClear rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorClear(this);
            }
            /// <summary>
            /// Reads only paramStrs[0]; further entries are left unread.
            /// </summary>
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
            }
            /// <summary>
            /// Static call, so no parent lookup; the list is whatever the parameter yields for self
            /// at this run.
            /// </summary>
            public override void Run(Agent self) {
                Agent.VectorClear((System.Collections.IList)_param0.GetValueObject(self));
            }
        }
        /// <summary>
        /// Wraps Agent.VectorContains. It derives from CAgentMethodBase&lt;bool&gt;, so Run stores
        /// the answer in _returnValue.value for the caller to read instead of returning it.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorContains : CAgentMethodBase<bool> {
            IInstanceMember _param0;
            IInstanceMember _param1;
            public CMethod_behaviac_Agent_VectorContains() {
            }
            public CMethod_behaviac_Agent_VectorContains(CMethod_behaviac_Agent_VectorContains rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorContains(this);
            }
            /// <summary>
            /// Same parameter order as VectorAdd: the list at index 0, the element at index 1.
            /// </summary>
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
                _param1 = AgentMeta.ParseProperty<object>(paramStrs[1]);
            }
            public override void Run(Agent self) {
                // The element is passed as object, so a value type such as an int reaches
                // VectorContains boxed.
                _returnValue.value = Agent.VectorContains((System.Collections.IList)_param0.GetValueObject(self), (object)_param1.GetValueObject(self));
            }
        }
        /// <summary>
        /// Wraps Agent.VectorLength; CAgentMethodBase&lt;int&gt; makes the int length the stored
        /// result.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorLength : CAgentMethodBase<int> {
            IInstanceMember _param0;
            public CMethod_behaviac_Agent_VectorLength() {
            }
            public CMethod_behaviac_Agent_VectorLength(CMethod_behaviac_Agent_VectorLength rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorLength(this);
            }
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
            }
            public override void Run(Agent self) {
                // The list is read again on each run, so the stored length reflects the list the
                // parameter yields at that moment.
                _returnValue.value = Agent.VectorLength((System.Collections.IList)_param0.GetValueObject(self));
            }
        }
        /// <summary>
        /// Wraps Agent.VectorRemove with the same list-then-element parameters as VectorAdd; it is
        /// void, so nothing goes into a return value.
        /// </summary>
        private class CMethod_behaviac_Agent_VectorRemove : CAgentMethodVoidBase {
            IInstanceMember _param0;
            IInstanceMember _param1;
            public CMethod_behaviac_Agent_VectorRemove() {
            }
            public CMethod_behaviac_Agent_VectorRemove(CMethod_behaviac_Agent_VectorRemove rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_behaviac_Agent_VectorRemove(this);
            }
            /// <summary>
            /// Expects two parameter strings; index 0 must name the list and index 1 the element to
            /// remove.
            /// </summary>
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _param0 = AgentMeta.ParseProperty<System.Collections.IList>(paramStrs[0]);
                _param1 = AgentMeta.ParseProperty<object>(paramStrs[1]);
            }
            public override void Run(Agent self) {
                Agent.VectorRemove((System.Collections.IList)_param0.GetValueObject(self), (object)_param1.GetValueObject(self));
            }
        }
        /// <summary>
        /// Wraps the instance method BaseAgent.CompaeringVectoer2, which returns an int for two
        /// Vec2 values. Unlike the static vector wrappers, it keeps the instance string from Load
        /// and uses it in Run to choose which agent the method is called on.
        /// </summary>
        private class CMethod_BaseAgent_CompaeringVectoer2 : CAgentMethodBase<int> {
            /// <summary>
            /// _vector_1 and _vector_2 hold the parsed first and second arguments; the method
            /// receives them in that order.
            /// </summary>
            IInstanceMember _vector_1;
            IInstanceMember _vector_2;
            public CMethod_BaseAgent_CompaeringVectoer2() {
            }
            public CMethod_BaseAgent_CompaeringVectoer2(CMethod_BaseAgent_CompaeringVectoer2 rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_BaseAgent_CompaeringVectoer2(this);
            }
            /// <summary>
            /// paramStrs[0] becomes the first vector and paramStrs[1] the second; _instance is kept
            /// for the parent lookup in Run.
            /// </summary>
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _vector_1 = AgentMeta.ParseProperty<Vec2>(paramStrs[0]);
                _vector_2 = AgentMeta.ParseProperty<Vec2>(paramStrs[1]);
            }
            public override void Run(Agent self) {
                // GetParentAgent picks the agent to call from self and the instance string; the
                // result is then cast to BaseAgent, which throws InvalidCastException if it is
                // some other type.
                Agent parent = Utils.GetParentAgent(self, _instance);
                // The arguments are evaluated against self, not against parent: when the instance
                // string picks another agent, the method runs on that agent with values read from
                // the running one.
                _returnValue.value = ((BaseAgent)parent).CompaeringVectoer2((Vec2)_vector_1.GetValueObject(self), (Vec2)_vector_2.GetValueObject(self));
            }
        }
        /// <summary>
        /// Wraps EntityAgent.CanMoveTo: one Vec2 argument and a bool result stored in
        /// _returnValue.value.
        /// </summary>
        private class CMethod_EntityAgent_CanMoveTo : CAgentMethodBase<bool> {
            IInstanceMember _targetPos;
            public CMethod_EntityAgent_CanMoveTo() {
            }
            public CMethod_EntityAgent_CanMoveTo(CMethod_EntityAgent_CanMoveTo rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_EntityAgent_CanMoveTo(this);
            }
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _targetPos = AgentMeta.ParseProperty<Vec2>(paramStrs[0]);
            }
            /// <summary>
            /// Casts to EntityAgent after the parent lookup; this wrapper is registered in the
            /// EntityAgent, PlayerAgent and BossAgent blocks, so all three reach this same code.
            /// </summary>
            public override void Run(Agent self) {
                Agent parent = Utils.GetParentAgent(self, _instance);
                _returnValue.value = ((EntityAgent)parent).CanMoveTo((Vec2)_targetPos.GetValueObject(self));
            }
        }
        /// <summary>
        /// Wraps EntityAgent.CanMoveToRange, which takes a Vec2 and an int. The int is held as a
        /// typed CInstanceMember&lt;int&gt;, so Run gets an int from GetValue without a cast, while
        /// the Vec2 stays untyped and is cast from object.
        /// </summary>
        private class CMethod_EntityAgent_CanMoveToRange : CAgentMethodBase<bool> {
            IInstanceMember _targetPos;
            CInstanceMember<int> _r;

            public CMethod_EntityAgent_CanMoveToRange() {
            }
            public CMethod_EntityAgent_CanMoveToRange(CMethod_EntityAgent_CanMoveToRange rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_EntityAgent_CanMoveToRange(this);
            }
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _targetPos = AgentMeta.ParseProperty<Vec2>(paramStrs[0]);
                // ParseProperty<int> is cast through object to CInstanceMember<int>; if it returns
                // any other member type, the cast throws InvalidCastException here in Load, before
                // any run.
                _r = (CInstanceMember<int>)(object)AgentMeta.ParseProperty<int>(paramStrs[1]);
            }
            public override void Run(Agent self) {
                Agent parent = Utils.GetParentAgent(self, _instance);
                // Position first, radius second: paramStrs [p, r] become CanMoveToRange(p, r) on
                // the parent agent, with both values read from self.
                _returnValue.value = ((EntityAgent)parent).CanMoveToRange((Vec2)_targetPos.GetValueObject(self), _r.GetValue(self));
            }
        }
        /// <summary>
        /// Wraps EntityAgent.GetTargetRandomPos. Its Vec2 result goes into _returnValue.value; the
        /// two int bounds are typed members and the target position is untyped.
        /// </summary>
        private class CMethod_EntityAgent_GetTargetRandomPos : CAgentMethodBase<Vec2> {
            CInstanceMember<int> _minR;
            CInstanceMember<int> _maxR;
            IInstanceMember _targetPos;
            public CMethod_EntityAgent_GetTargetRandomPos() {
            }
            public CMethod_EntityAgent_GetTargetRandomPos(CMethod_EntityAgent_GetTargetRandomPos rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_EntityAgent_GetTargetRandomPos(this);
            }
            /// <summary>
            /// Parameter order is fixed: paramStrs[0] is the minimum radius, [1] the maximum and
            /// [2] the target position, and Run passes them in that order; three entries are
            /// required.
            /// </summary>
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _minR = (CInstanceMember<int>)(object)AgentMeta.ParseProperty<int>(paramStrs[0]);
                _maxR = (CInstanceMember<int>)(object)AgentMeta.ParseProperty<int>(paramStrs[1]);
                _targetPos = AgentMeta.ParseProperty<Vec2>(paramStrs[2]);
            }
            public override void Run(Agent self) {
                Agent parent = Utils.GetParentAgent(self, _instance);
                // Passes the two radii through as read from self, leaving any ordering rule
                // between them to GetTargetRandomPos.
                _returnValue.value = ((EntityAgent)parent).GetTargetRandomPos(_minR.GetValue(self), _maxR.GetValue(self), (Vec2)_targetPos.GetValueObject(self));
            }
        }
        /// <summary>
        /// Wraps EntityAgent.MoveTo, which takes a position, an offset, a PaceType and a bool and
        /// returns EBTStatus. The two Vec2 arguments are untyped members cast in Run; the pace and
        /// the flag are typed.
        /// </summary>
        private class CMethod_EntityAgent_MoveTo : CAgentMethodBase<EBTStatus> {
            IInstanceMember _pos;
            IInstanceMember _offset;
            CInstanceMember<PaceType> _paceType;
            CInstanceMember<bool> _faceTarget;
            public CMethod_EntityAgent_MoveTo() {
            }
            public CMethod_EntityAgent_MoveTo(CMethod_EntityAgent_MoveTo rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_EntityAgent_MoveTo(this);
            }
            /// <summary>
            /// Four parameter strings in order: position, offset, pace, face-target flag. For
            /// paramStrs [p, o, k, f] Run calls MoveTo(p, o, k, f); an array with only three
            /// entries throws IndexOutOfRangeException here.
            /// </summary>
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _pos = AgentMeta.ParseProperty<Vec2>(paramStrs[0]);
                _offset = AgentMeta.ParseProperty<Vec2>(paramStrs[1]);
                // PaceType and bool members are cast through object to their typed form, so Run
                // reads them with GetValue and no further cast.
                _paceType = (CInstanceMember<PaceType>)(object)AgentMeta.ParseProperty<PaceType>(paramStrs[2]);
                _faceTarget = (CInstanceMember<bool>)(object)AgentMeta.ParseProperty<bool>(paramStrs[3]);
            }
            public override void Run(Agent self) {
                Agent parent = Utils.GetParentAgent(self, _instance);
                // The agent from GetParentAgent must be an EntityAgent; all four arguments come
                // from self.
                _returnValue.value = ((EntityAgent)parent).MoveTo((Vec2)_pos.GetValueObject(self), (Vec2)_offset.GetValueObject(self), _paceType.GetValue(self), _faceTarget.GetValue(self));
            }
        }
        /// <summary>
        /// Wraps EntityAgent.MoveToRange. Same shape as MoveTo, but the second Vec2 is a range
        /// rather than an offset, and the pace field is named _pace.
        /// </summary>
        private class CMethod_EntityAgent_MoveToRange : CAgentMethodBase<EBTStatus> {
            IInstanceMember _pos;
            IInstanceMember _range;
            CInstanceMember<PaceType> _pace;
            CInstanceMember<bool> _faceTarget;
            public CMethod_EntityAgent_MoveToRange() {
            }
            public CMethod_EntityAgent_MoveToRange(CMethod_EntityAgent_MoveToRange rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_EntityAgent_MoveToRange(this);
            }
            /// <summary>
            /// Parameter order: position, range, pace, face-target flag; the range is parsed as a
            /// Vec2, not an int.
            /// </summary>
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _pos = AgentMeta.ParseProperty<Vec2>(paramStrs[0]);
                _range = AgentMeta.ParseProperty<Vec2>(paramStrs[1]);
                _pace = (CInstanceMember<PaceType>)(object)AgentMeta.ParseProperty<PaceType>(paramStrs[2]);
                _faceTarget = (CInstanceMember<bool>)(object)AgentMeta.ParseProperty<bool>(paramStrs[3]);
            }
            public override void Run(Agent self) {
                Agent parent = Utils.GetParentAgent(self, _instance);
                // Reads the four arguments from self on each run and passes them in Load order to
                // the parent's MoveToRange.
                _returnValue.value = ((EntityAgent)parent).MoveToRange((Vec2)_pos.GetValueObject(self), (Vec2)_range.GetValueObject(self), _pace.GetValue(self), _faceTarget.GetValue(self));
            }
        }
        /// <summary>
        /// Wraps EntityAgent.MoveToTarget, which takes no position argument: only offset, pace and
        /// flag are passed.
        /// </summary>
        private class CMethod_EntityAgent_MoveToTarget : CAgentMethodBase<EBTStatus> {
            IInstanceMember _offset;
            CInstanceMember<PaceType> _paceType;
            CInstanceMember<bool> _faceTarget;
            public CMethod_EntityAgent_MoveToTarget() {
            }
            public CMethod_EntityAgent_MoveToTarget(CMethod_EntityAgent_MoveToTarget rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_EntityAgent_MoveToTarget(this);
            }
            /// <summary>
            /// Three parameter strings: index 0 is the offset, so the pace and flag sit one index
            /// lower than in MoveTo.
            /// </summary>
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                _offset = AgentMeta.ParseProperty<Vec2>(paramStrs[0]);
                _paceType = (CInstanceMember<PaceType>)(object)AgentMeta.ParseProperty<PaceType>(paramStrs[1]);
                _faceTarget = (CInstanceMember<bool>)(object)AgentMeta.ParseProperty<bool>(paramStrs[2]);
            }
            public override void Run(Agent self) {
                Agent parent = Utils.GetParentAgent(self, _instance);
                // Offset, pace and flag are read from self and passed to the parent agent's
                // MoveToTarget; its EBTStatus becomes the stored result.
                _returnValue.value = ((EntityAgent)parent).MoveToTarget((Vec2)_offset.GetValueObject(self), _paceType.GetValue(self), _faceTarget.GetValue(self));
            }
        }
        /// <summary>
        /// Wraps EntityAgent.RefreshSkillVector, which takes a skill id and a Vec2 and returns a
        /// uint, stored in _returnValue.value.
        /// </summary>
        private class CMethod_EntityAgent_RefreshSkillVector : CAgentMethodBase<uint> {
            CInstanceMember<int> _skillID;
            IInstanceMember _pos;
            public CMethod_EntityAgent_RefreshSkillVector() {
            }
            public CMethod_EntityAgent_RefreshSkillVector(CMethod_EntityAgent_RefreshSkillVector rhs) : base(rhs) {
            }
            public override IMethod Clone() {
                return new BehaviorLoaderImplement.CMethod_EntityAgent_RefreshSkillVector(this);
            }
            public override void Load(string instance, string[] paramStrs) {
                _instance = instance;
                // paramStrs[0] is the int skill id, cast to the typed member as in the other
                // wrappers; paramStrs[1] is the position.
                _skillID = (CInstanceMember<int>)(object)AgentMeta.ParseProperty<int>(paramStrs[0]);
                _pos = AgentMeta.ParseProperty<Vec2>(paramStrs[1]);
            }
            public override void Run(Agent self) {
                Agent parent = Utils.GetParentAgent(self, _instance);
                // Reads both arguments from self and calls the parent agent's RefreshSkillVector.
                _returnValue.value = ((EntityAgent)parent).RefreshSkillVector(_skillID.GetValue(self), (Vec2)_pos.GetValueObject(self));
            }
        }
    }
}
