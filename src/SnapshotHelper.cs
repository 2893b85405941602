/*
 * Keeps object identity intact while one battle state is copied over another, and declares the
 * visual components that battle logic calls. SnapshotExample shows a snapshotable object whose
 * second field points at the same instance as its snapshotted array element.
 * SnapshotHelper.Overwrite_LSEntity and Overwrite_LSPlayerTeam turn each source entity or team
 * into exactly one target object. They do this through static caches keyed by kind and BuddyID or
 * by PlayerGuid, so references that point at one source object still point at one target object
 * afterwards. Those caches are only emptied by SnapshotHelper.Clear, so they must be cleared
 * between passes. The AbstractVisual classes are mostly no-op virtual hooks, and LSFlyComp is the
 * only one that moves anything.
 */
using System;
using GameData;
using GFramework;
using System.Collections.Generic;
using System.Xml;

namespace BattleLogic
{
    /// <summary>
    /// Shows how snapshot capture and restore treat a reference held twice: arr_data is
    /// snapshotted, while DataSelf points at the same element without the attribute.
    /// </summary>
    public class SnapshotExample : ISnapshotable
    {
        /// <summary>
        /// Not marked NeedSnapshot; after the constructor it refers to the same object as
        /// arr_data[0], and Print reports whether that still holds.
        /// </summary>
        public CustomSecData DataSelf = null;

        /// <summary>
        /// The attribute marks this array as state to be written and read by SnapshotUtils.
        /// </summary>
        [NeedSnapshot]
        public CustomSecData[] arr_data = null;

        /// <summary>
        /// Builds a one-element array and makes DataSelf an alias of that element, so both fields
        /// start as the same reference.
        /// </summary>
        public SnapshotExample()
        {
            arr_data = new CustomSecData[1];
            arr_data[0] = new CustomSecData();
            arr_data[0].Init();

            // Assigned after Init, so the alias sees the initialised element rather than a
            // separate copy.
            DataSelf = arr_data[0];
        }

        public void Change()
        {
            arr_data[0].Change();
        }

        /// <summary>
        /// Each log line is a reference comparison (==) between the array element and DataSelf, and
        /// between their _array_data2, _lst_data2 and _dict_data members. After a restore it shows
        /// whether SnapshotUtils wrote into the existing objects (True) or replaced them (False).
        /// </summary>
        public void Print()
        {
            arr_data[0].Print();
            
            LSLog.Log(LSLogTag.Undefine, $"arr_data[0] == DataSelf:{arr_data[0] == DataSelf}");
            LSLog.Log(LSLogTag.Undefine, $"arr_data[0]._array_data2 == DataSelf._array_data2:{arr_data[0]._array_data2 == DataSelf._array_data2}");
            LSLog.Log(LSLogTag.Undefine, $"arr_data[0]._lst_data2 == DataSelf._lst_data2:{arr_data[0]._lst_data2 == DataSelf._lst_data2}");
            LSLog.Log(LSLogTag.Undefine, $"arr_data[0]._dict_data == DataSelf._dict_data:{arr_data[0]._dict_data == DataSelf._dict_data}");
        }

        /// <summary>
        /// Writes this object into buffer starting at offset; offset is passed by ref so
        /// SnapshotUtils can move the caller's position past what it wrote.
        /// </summary>
        public void CaptureSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.CaptureToBuffer(this, buffer, ref offset);
        }

        /// <summary>
        /// Reads this object back from buffer at offset, using the same by-ref offset convention as
        /// CaptureSnapshot.
        /// </summary>
        public void RestoreSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.RestoreFromBuffer(this, buffer, ref offset);
        }
    }

    /// <summary>
    /// Static helpers and caches for overwriting one battle state with another. Each cache maps a
    /// source identity to the target object chosen for it, so shared references stay shared and
    /// each object is overwritten once per pass.
    /// </summary>
    public class SnapshotHelper
    {
        /// <summary>
        /// Includes open generic definitions such as LSDelegate&lt;,&gt;. A closed type like
        /// LSDelegate&lt;int,int&gt; is a different Type object, so a lookup must compare its
        /// generic type definition to match these entries.
        /// </summary>
        public static List<Type> IgnoreTypes = new List<Type>()
        { 
            typeof(LSVisualComponent), typeof(XmlDocument), typeof(XmlElement), typeof(XmlNode),
            typeof(ILSCollsionVisual),
            typeof(PlayerBattleCopyItemDynaData),
            typeof(GameData.Sorter),
            typeof(LSPreviewController),
            typeof(System.Delegate), typeof(System.Action),
            typeof(LSDelegate), typeof(LSDelegate<>), typeof(LSDelegate<,>), typeof(LSDelegate<,,>),
            typeof(GameData.LSEffect),
            typeof(LSBuffUIVisualSystem),
            typeof(AbilityData_ScreenEffects),
            typeof(AbilityData_WarningEffect),
            typeof(BehaviorData_Visual),
            typeof(Behavior_Visual),
            typeof(GameData.StaticData),
            typeof(LSCopyState),
            typeof(LSCommandManager),
            typeof(LSCommandHandler),
            typeof(AbilityData_WarningEffect),
            typeof(AbilityData_ScreenEffects),
            typeof(ControllerParams),
            typeof(LSPredictHandler),
        };

        public static List<Type> sealedTypes = new List<Type>()
        { 
            typeof(LSAbilityList),
            typeof(FrameCast),
        };

        public static List<Type> staticFieldTypes = new List<Type>()
        { 
            typeof(LSGame), 
            typeof(XplActTemplate), typeof(XplCommon), typeof(XplMissileLaunch), typeof(XplResourselistOriginal), typeof(XplSkillTemplateNew),
            typeof(LSAniExport), typeof(LSAnimationData), typeof(LSAnimationLayerData),
            typeof(PitTplData), typeof(EntityTplData), typeof(DropedTplData), typeof(JumpPointTplData), typeof(BrokenTplData), typeof(EntityTempData), typeof(VehicleTplData),
            typeof(BTBehaviorConfigData), typeof(BuffTemplate)
        };

        /// <summary>
        /// The two types this class has hand-written Overwrite and VerifyOverwrite methods for.
        /// </summary>
        public static List<Type> customTypes = new List<Type>()
        {
            typeof(LSEntity),
            typeof(LSPlayerTeam),
        };

        /// <summary>
        /// List&lt;LSEntity&gt; is the list type that CustomExtension.Overwrite handles by matching
        /// entity ids.
        /// </summary>
        public static List<Type> customExTypes = new List<Type>()
        {
            typeof(List<LSEntity>),
        };

        /// <summary>
        /// Outer key is the entity Kind, inner key is BuddyID. Overwrite_LSEntity fills it, and a
        /// hit means that source entity already has its target for this pass.
        /// </summary>
        public static Dictionary<int, Dictionary<long, LSEntity>> entityCaches = new Dictionary<int, Dictionary<long, LSEntity>>(); // 根据buddyID

        /// <summary>
        /// Keyed by BuddyID only, without kind; VerifyOverwrite_LSEntity uses it so each entity is
        /// verified once.
        /// </summary>
        public static Dictionary<long, LSEntity> entityVerifyCaches = new Dictionary<long, LSEntity>(); // 根据buddyID

        /// <summary>
        /// Overwrite_LSPlayerTeam fills this; a hit returns the team already chosen for that
        /// PlayerGuid instead of overwriting it again.
        /// </summary>
        public static Dictionary<long, LSPlayerTeam> playerTeamCaches = new Dictionary<long, LSPlayerTeam>();  // 根据PlayerGuid
        /// <summary>
        /// VerifyOverwrite_LSPlayerTeam uses this so each PlayerGuid is verified once per pass.
        /// </summary>
        public static Dictionary<long, LSPlayerTeam> playerTeamVerifyCaches = new Dictionary<long, LSPlayerTeam>();  // 根据PlayerGuid

        /// <summary>
        /// Returns the target entity that stands for other: the cached one for its kind and
        /// BuddyID, else obj if it already has other's BuddyID, else one found in the prediction
        /// world, else a newly created one. A target that is not yet cached is registered, has Kind
        /// and BuddyID forced to other's, and is then overwritten from other. Callers must store
        /// the returned reference, because it may differ from obj.
        /// </summary>
        public static LSEntity Overwrite_LSEntity(LSEntity obj, LSEntity other)
        {
            // A null source yields a null target, whatever obj was.
            if (other == null)
            {
                obj = null;
                return obj;
            }

            // BuddyID 0 skips both cache and overwrite, and obj comes back untouched; negative ids
            // go on through the cache like positive ones.
            if (other.BuddyID == 0)
            {
                return obj;
            }

            long key = other.BuddyID;
            Dictionary<long, LSEntity> dicTemp;
            // The inner dictionary is created on first sight of a kind, so dicTemp is non-null for
            // every path below.
            if (entityCaches.TryGetValue(other.Kind, out dicTemp))
            {
                if (dicTemp.ContainsKey(key))
                {
                    // Since the inner dictionary is keyed by other.Kind, a mismatch means the
                    // cached entity's own Kind no longer matches. It is logged and removed, and a
                    // target is then resolved afresh.
                    if (dicTemp[key].Kind == other.Kind)
                    {
                        obj = dicTemp[key];
                        return obj;
                    }
                    LSLog.LogErrorFormat("[Overwrite] frame:{0} buddyID:{1} 类型不一致  other类型:{2} 缓存类型:{3}", other.game.Predict_EntityWorld.GetFrameIndex(), other.BuddyID, other.Kind, dicTemp[key].Kind);

                    dicTemp.Remove(key);
                }
            }
            else
            {
                dicTemp = new Dictionary<long, LSEntity>();
                entityCaches.Add(other.Kind, dicTemp);
            }

            // obj is kept as the target only when it already carries other's BuddyID. Otherwise an
            // existing prediction-world entity is preferred over creating one.
            if (obj == null || !(obj.BuddyID == other.BuddyID)) //target如果为null,创一个新的出来，用于overwrite
            {
                //如果当前已有，直接使用
                obj = FindEntity(other.game, other.BuddyID, (LSEntityKind)other.Kind);

                LSEntityKind Kind = (LSEntityKind)other.Kind;
                LSEntityWorld world = other.game.Predict_EntityWorld;
                ObjInfo oinfo = other.objInfo;
                if (obj == null)
                {
                    // Each kind has its own factory call with PredictCreateOption.NoCreate.
                    // Summoner, Missile and MissileLauncher first resolve the owner through
                    // FindEntity so the new entity gets its owner in this world.
                    if (Kind == LSEntityKind.Player)
                        obj = LSEntityFactory.CreatePlayerEntity(world, null);
                    else if (Kind == LSEntityKind.Monster)
                        obj = LSEntityFactory.CreateMonster(world, oinfo, PredictCreateOption.NoCreate);
                    else if (Kind == LSEntityKind.BrokenItem)
                        obj = LSEntityFactory.CreateBrokenItem(world, oinfo, PredictCreateOption.NoCreate);
                    else if (Kind == LSEntityKind.Pit)
                        obj = LSEntityFactory.CreatePitItem(world, oinfo, PredictCreateOption.NoCreate, "PitEntity");
                    else if (Kind == LSEntityKind.Ruder)
                        obj = LSEntityFactory.CreatePitItem(world, oinfo, PredictCreateOption.NoCreate, "RuderEntity");
                    else if (Kind == LSEntityKind.Commander)
                        obj = LSEntityFactory.CreateCommander(world, oinfo, PredictCreateOption.NoCreate);
                    else if (Kind == LSEntityKind.Summoner)
                        obj = LSEntityFactory.CreateSummon(world, oinfo, FindEntity(other.game, other.Owner.BuddyID, (LSEntityKind)other.Owner.Kind), PredictCreateOption.NoCreate);
                    else if (Kind == LSEntityKind.JumpPoint)
                        obj = LSEntityFactory.CreateJumpPoint(world, oinfo, 0, PredictCreateOption.NoCreate);
                    else if (Kind == LSEntityKind.Aura)
                    {
                        // Aura creation takes only the template id and position from the source;
                        // everything else arrives through obj.Overwrite below.
                        SAuraParam param = new SAuraParam();
                        param.auraId = other.TemplateID;
                        param.vecPos = other.objInfo.vecPos;
                        obj = LSEntityFactory.CreateAura(world, param, PredictCreateOption.NoCreate);
                    }
                    else if (Kind == LSEntityKind.NPC)
                        obj = LSEntityFactory.CreateNpc(world, oinfo, PredictCreateOption.NoCreate);
                    else if (Kind == LSEntityKind.Missile)
                    {
                        LSMissileBehavior behavior = other.Behavior as LSMissileBehavior;
                        LSMissileLaunchingParam param = new LSMissileLaunchingParam();
                        // The missile parameters are copied into a fresh object, so the new
                        // missile does not hold the source behaviour's parameter instance.
                        param.Overwrite(behavior.MissileParam);
                        obj = LSEntityFactory.CreateMissile(world, oinfo, behavior.MissileLaunch, param, FindEntity(other.game, other.Owner.BuddyID, (LSEntityKind)other.Owner.Kind), PredictCreateOption.NoCreate, "Missile");
                        // Both conditions are required: a debug logger must exist and rollback
                        // logging must be switched on.
                        if (other.game.DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                            other.game.gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("Overwrite_LSEntity  ---- CreateMissile other:{0}", other.BuddyID));
                    }
                    else if (Kind == LSEntityKind.MissileLauncher)
                    {
                        LSMissileLauncherBehavior behavior = other.Behavior as LSMissileLauncherBehavior;
                        LSMissileLaunchingParam param = new LSMissileLaunchingParam();
                        param.Overwrite(behavior.MissileParam);
                        obj = LSEntityFactory.CreateMissile(world, oinfo, behavior.MissileLaunch, param, FindEntity(other.game, other.Owner.BuddyID, (LSEntityKind)other.Owner.Kind), PredictCreateOption.NoCreate, "MissileLaunch");
                        if (other.game.DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                            other.game.gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("Overwrite_LSEntity  ---- CreateMissileLauncher other:{0}", other.BuddyID));
                    }
                    else if (Kind == LSEntityKind.DropItem)
                        obj = LSEntityFactory.CreateDropItemEntity(world, oinfo, PredictCreateOption.NoCreate);
                    else if (Kind == LSEntityKind.Vehicle)
                        obj = LSEntityFactory.CreateVehicle(world, oinfo, PredictCreateOption.NoCreate);

                    // Kinds without a factory branch, or a factory that returns null, fall back to
                    // a bare LSEntity.
                    if (obj == null)//还是null,就创一个
                        obj = new LSEntity();
                }
            }

            // The entity is added to the cache before obj.Overwrite runs. Any call made for the
            // same kind and BuddyID while it runs gets obj back instead of creating or overwriting
            // again.
            if (!dicTemp.ContainsKey(key))
            {
                dicTemp.Add(key, obj);

                // Logs a kind mismatch between the resolved entity and the source; the next step
                // still forces the values to match.
                if (other.Kind != obj.Kind)
                    LSLog.LogErrorFormat("Overwrite_LSEntity 类型不一致 obj Kind:{0} BuddyID:{1} other Kind:{2} BuddyID:{3}", (LSEntityKind)obj.Kind, obj.BuddyID, (LSEntityKind)other.Kind, other.BuddyID);

                if (other.Kind != obj.Kind || other.BuddyID != obj.BuddyID)
                {
                    obj.Kind = other.Kind;
                    obj.BuddyID = other.BuddyID;
                }

                // Runs only when this pass first registers the target; later requests for the same
                // source return at the cache check above.
                obj.Overwrite(other);
            }

            return obj;
        }

        /// <summary>
        /// Looks the id up in the prediction world's entity manager by id and kind. If nothing is
        /// found and the id is positive, it falls back to the player team manager, so negative ids
        /// never reach that second lookup.
        /// </summary>
        public static LSEntity FindEntity(LSGame game, long buddyID, LSEntityKind Kind)
        {
            LSEntity obj = game.Predict_EntityWorld.EntityManager.GetEntity(buddyID, Kind);
            if (obj == null && buddyID > 0)
            {
                obj = game.Predict_EntityWorld.PlayerTeamManager.GetEntity(buddyID);
            }
            return obj;
        }

        /// <summary>
        /// Counterpart of Overwrite_LSEntity for checking. A null target with a non-null source is
        /// reported as an error; otherwise each BuddyID is verified only the first time it is seen
        /// in this pass.
        /// </summary>
        public static void VerifyOverwrite_LSEntity(string path, LSEntity obj, LSEntity other)
        {
            if (obj == null)
            {
                if (other != null) OverwriteManager.PushErrorOverwrite(path, "null", "not null");
                return;
            }

            // Keyed by BuddyID alone, so two kinds sharing an id are verified only once, against
            // whichever comes first.
            if (!entityVerifyCaches.ContainsKey(other.BuddyID))
            {
                entityVerifyCaches.Add(other.BuddyID, obj);
                obj.VerifyOverwrite(path, other);
            }
        }

        /// <summary>
        /// Returns the team that stands for other: the cached one for its PlayerGuid, or obj, or
        /// the prediction world's team with that guid, or a new one. A team is overwritten from
        /// other only when it is first cached. A non-null obj is used as given, without checking
        /// its guid.
        /// </summary>
        public static LSPlayerTeam Overwrite_LSPlayerTeam(LSPlayerTeam obj, LSPlayerTeam other)
        { 
            if (other == null)
            {
                obj = null;
                return obj;
            }
		
            // A cache hit replaces obj even when the caller passed a different team, so every
            // reference to one PlayerGuid ends on one object.
            if (playerTeamCaches.ContainsKey(other.PlayerGuid))
                obj = playerTeamCaches[other.PlayerGuid];
            else
            {
                if (obj == null)
                {
                    obj = other.game.Predict_EntityWorld.PlayerTeamManager.GetPlayerTeam(other.PlayerGuid);
                    if (obj == null)
                    {
                        // A new team is built with the source's guid and seat index in the
                        // prediction world before being overwritten.
                        obj = new LSPlayerTeam(other.game.Predict_EntityWorld, other.PlayerGuid, other.SeatIndex);
                    }
                }

                // Cached before Overwrite, so a request for the same guid made during the
                // overwrite gets this object back.
                playerTeamCaches.Add(other.PlayerGuid, obj); 
                obj.Overwrite(other);
            }

            return obj;
        }

        /// <summary>
        /// A null target with a non-null source is reported; otherwise each PlayerGuid is verified
        /// once per pass.
        /// </summary>
        public static void VerifyOverwrite_LSPlayerTeam(string path, LSPlayerTeam obj, LSPlayerTeam other)
        {
            if (obj == null)
            {
                if (other != null) OverwriteManager.PushErrorOverwrite(path, "null", "not null");
                return;
            }

            // Repeat visits to the same team through other references are skipped after the first
            // verification.
            if (!playerTeamVerifyCaches.ContainsKey(other.PlayerGuid))
            {
                playerTeamVerifyCaches.Add(other.PlayerGuid, obj);
                obj.VerifyOverwrite(path, other);
            }
        }

        /// <summary>
        /// Resets all four identity caches. Without this, the next pass would return targets cached
        /// from the previous one and skip their Overwrite calls.
        /// </summary>
        public static void Clear()
        {
            entityCaches.Clear();
            entityVerifyCaches.Clear();
            playerTeamCaches.Clear();
            playerTeamVerifyCaches.Clear();
        }
    }

    /// <summary>
    /// Overwrite extensions that let lists take part in a state overwrite.
    /// </summary>
    public static class CustomExtension
    {
        /// <summary>
        /// Copies other's ids into obj in place, as GameData.GameDataExtension does for lists.
        /// </summary>
        public static List<long> Overwrite(this List<long> obj, List<long> other)
        {
            return GameData.GameDataExtension.Overwrite(obj, other);
        }

        /// <summary>
        /// Rebuilds obj so that it holds one target per element of other, in other's order, reusing
        /// obj's own entities where the ids match. Example: obj [A(id 5), B(id 7)] and other [id 7,
        /// id 9] gives [B overwritten from 7, new entity for 9]; A is dropped.
        /// </summary>
        public static List<LSEntity> Overwrite(this List<LSEntity> obj, List<LSEntity> other)
        {
            // The same list instance on both sides means there is nothing to copy.
            if (obj == other)
                return obj;

            // The results are gathered separately because obj is searched and grown during the
            // loop, and it is only replaced at the end.
            List<LSEntity> newlist = new List<LSEntity>();
            for (int i = 0; i < other.Count; i++)
            {
                bool foundflag = false;
                // Takes the first slot that is null or matches. Positive ids match on id and kind,
                // negative ids also need the same TemplateID. An earlier null slot therefore wins
                // over a later matching one.
                for (int k = 0; k < obj.Count; k++)
                {
                    //搜索唯一索引，唯一索引不变，类型也不会改变
                    if (obj[k] == null || ((other[i].BuddyID > 0 && other[i].BuddyID == obj[k].BuddyID && other[i].Kind == obj[k].Kind)
                        || (other[i].BuddyID < 0 && other[i].BuddyID == obj[k].BuddyID && other[i].Kind == obj[k].Kind && other[i].TemplateID == obj[k].TemplateID)))
                    {
                        // The slot is replaced with the resolved target, since Overwrite_LSEntity
                        // may return a different object than the one passed in.
                        obj[k] = SnapshotHelper.Overwrite_LSEntity(obj[k], other[i]);
                        newlist.Add(obj[k]);

                        foundflag = true;
                        break;
                    }
                }

                // An element with no matching slot gets a target resolved from null, through the
                // cache, the prediction world, or creation.
                if (!foundflag)
                {
                    LSEntity target = null;
                    target = SnapshotHelper.Overwrite_LSEntity(target, other[i]);
                    // Appended to obj as well, so later elements of other with the same id find it
                    // in the search above.
                    obj.Add(target); //列表容量不会受到影响,因为是引用类型
                    newlist.Add(target); //列表容量不会受到影响,因为是引用类型
                }
            }

            // Clearing and refilling the same list keeps the caller's list instance. Entities that
            // matched nothing in other are removed here.
            obj.Clear(); //保持列表容量不变
            for (int i = 0; i < newlist.Count; i++)
            {
                obj.Add(newlist[i]);
            }
            return obj;
        }
    }
}

namespace AbstractVisual
{
    /// <summary>
    /// Audio component base whose hooks all do nothing, so callers can call them whether or not a
    /// real implementation is attached.
    /// </summary>
    public class LSAudio : BattleLogic.LSVisualComponent
    {
        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
        }
        /// <summary>
        /// 通过资源预加载接口加载进来的资源后初始化（预先未加载进内存）
        /// </summary>
        public override void PreloadPostInit()
        {
        }
        /// <summary>
        /// 对象池实例化后初始化从对象池里获取时调用
        /// </summary>
        /// <param name="param">来自PULL动作的参数</param>
        public override void InitOnGetFromPool(object param)
        {
        }
        /// <summary>
        /// 被回收到对象池里时调用
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public virtual void OnAvatarChange()
        {
        }

        public virtual void OnAttackSuc(BattleLogic.LSHitContext context)
        {
        }

        public virtual void OnAttackSuc(int nHitType, int nRoleMat)
        {
        }

        public virtual void PlayHurtedVoc()
        {
        }

        public virtual void PlayDeadVoc()
        {
        }        
        public virtual void PlayDeadSFX()
        {
        }
        public virtual void DelayPlayActionAudio(GameData.DelayPlayActionSound delayTime)
        {
        }
        public virtual void PlayActionAudio(string strAudioID, bool bCanBreak = true)
        {
        }

        public virtual void StopActionAudio()
        {
        }

        public virtual void StopVoiceAudio()
        {
        }

        public virtual void SetActionVolumeRatio(float action_volume_ratio)
        {
        }

        public virtual void PlayVoiceAudio(string strAudioID, bool bCanBreak = true)
        {
        }

        public virtual void PlayAudioByID(string strSoundID, bool bCanBreak = true)
        {
        }

        public override void Update()
        {
        }
    }
	
    /// <summary>
    /// Aura visual with no-op lifecycle and effect hooks.
    /// </summary>
    public class LSAuraVisual : BattleLogic.LSVisualComponent
    {
        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
        }

        public override void InitOnGetFromPool(object param)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }

        public override void AttachToWorld()
        {
        }
        public override void DetachFromWorld()
        {
        }

        public override void PostInit()
        {
        }

        public virtual void CreateAuraEffect(string strEffectID)
        {
        }

        public virtual void SetEffectFllowOwner(object entityOwner, LSVector vecFllowPos)
        {
        }
    }
	
    /// <summary>
    /// Avatar visual. Its hooks do nothing or return fixed defaults, apart from keeping the current
    /// main texture name.
    /// </summary>
    public class LSAvatar : BattleLogic.LSVisualComponent
    {
        /// <summary>
        /// Static, so one value is shared by every avatar instance.
        /// </summary>
        public static bool AlwaysUseOriginaAvatar = false;

        /// <summary>
        /// Starts as an empty string and is only changed through CurMainTextureName here.
        /// </summary>
        protected string mainTextureName = "";

        public string CurMainTextureName { get { return this.mainTextureName; } set { this.mainTextureName = value; } }

        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
        }
        public override void PostInit()
        {
        }
        public override void PreloadPostInit()
        {
        }
        public override void Update()
        {
        }
        public override void Destroy()
        {            
            base.Destroy();
        }
        public override void AttachToWorld()
        {
        }

        public override void DetachFromWorld()
        {
        }

        public virtual void ChangeSetGodWeapon(Tableload.StrucCTblArtifactBuddy useItemData)
        {
        }

        public virtual void SetRender(bool bRender)
        {
        }

        public virtual void SkillChangeSkin(List<GameData.XplActTemplate.StructActTemplate.FrameData.ChangeSkin> changeSkin)
        {
        }

        /// <summary>
        /// The default chest position is the zero vector, so the base class gives callers the
        /// origin.
        /// </summary>
        public virtual LVector3 GetChestPos()
        {
            return LVector3.zero;
        }

        public override void InitOnGetFromPool(object param)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }

        public virtual void WeaponHandChange(int from, int to)
        {
        }

        public virtual void ChangeAllMainTextureExcept(string textureName, List<string> exclude = null)
        {
        }

        public virtual void ChangeMainTexture(string renderName, string textureName)
        {
        }

        public virtual void MakeWhite(bool bMakeWhite)
        {
        }

        public virtual void ChangeFashionAvatar(int _iAvatarId)
        {
        }

        /// <summary>
        /// Reports success by default even though no weapon change happens.
        /// </summary>
        public virtual bool ChangeWeaponIndex(int weaponIndex)
        {
            return true;
        }

        public virtual void ChangeGroundWeaponShader(bool isUse)
        {
        }

        /// <summary>
        /// Reports no colour change by default.
        /// </summary>
        public virtual bool IsColorChange()
        {
            return false;
        }
    }
	
    /// <summary>
    /// Commander visual whose overrides do nothing beyond the base Init and Destroy calls.
    /// </summary>
    public class LSCommanderVisual : BattleLogic.LSVisualComponent
    {
        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
        }
        public override void InitOnGetFromPool(object param)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }
        public override void PostInit()
        {
        }
        public override void Update()
        {
        }
        public override void Destroy()
        {            
            base.Destroy();
        }
        public override void AttachToWorld()
        {
        }

        public override void DetachFromWorld()
        {
        }
    }
	
    /// <summary>
    /// Effect visual. Its instance PlayEffect overloads return null, and PlaySceneEffect sends work
    /// to EffectManager.
    /// </summary>
    public class LSEffectVisual : BattleLogic.LSVisualComponent
    {
        public delegate void Delegate_OnEffectActived(GameData.LSEffect effect, GameData.EffectPlayParam effectParam);

        public Delegate_OnEffectActived OnEffectActived;

        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
        }
        public override void InitOnGetFromPool(object obj)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }
        /// <summary>
        /// All three instance overloads return null, so callers must handle a missing effect.
        /// </summary>
        public virtual GameData.LSEffect PlayEffect(ref GameData.SEffectPlay effectPlayer)
        {
            return null;
        }

        public virtual GameData.LSEffect PlayEffect(string nEffect, LVector3 vecPos, bool bFollow = false, object followTag = null, float fScale = 1.0f)
        {
            return null;
        }

        public virtual GameData.LSEffect PlayEffect(GameData.EffectPlayParam effectParam)
        {
            return null;
        }

        public override void Update()
        {
        }

        /// <summary>
        /// With isFollow the effect follows the owner's visual (its MainTrans) instead of staying where it started.
        /// </summary>
        public static GameData.LSEffect PlaySceneEffect(string effectID, BattleLogic.LSEntity owner, LSVector pos, bool bSelf = true, bool faceRight = true, bool isFollow = false)
        {
            // Converts the logic-side vector to the render-side LVector3 that both EffectManager
            // calls take.
            LVector3 _pos = GameData.LSDataHelper.LSVector2U3DVector(pos);
            if (isFollow && owner != null)
            {
                // Starts from sEffectInit.Clear so that only the fields set below differ from the
                // defaults.
                GameData.sEffectInit init = GameData.sEffectInit.Clear;
                init.vecPos = _pos;
                init.bFollow = true;
                // An owner without a Visual gives a null follow transform, though bFollow stays
                // true.
                init.transFollowTarg = owner.Visual != null ? owner.Visual.MainTrans : null;
                init.bFaceRight = faceRight;
                return EffectManager.Instance().ActiveEffect(effectID, owner, ref init);
            }

            // Used when isFollow is false or owner is null; only this call passes bSelf on.
            return EffectManager.Instance().ActiveEffect(effectID, owner, ref _pos , bSelf, faceRight);
        }

        public virtual void OnEntityDead()
        {
        }

        public virtual void OnAttackBeHit(BattleLogic.LSHitContext context)
        {
        }

        public virtual void OnEntityActionStateEnd()
        {
        }

        public virtual void PlayDeadEffect()
        {
        }
    }
	
    /// <summary>
    /// Warning-effect visual whose hooks do nothing.
    /// </summary>
    public class LSEffectWarning : BattleLogic.LSVisualComponent
    {
        public override void InitOnGetFromPool(object obj)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }
        public override void AttachToWorld()
        {
        }
        public override void DetachFromWorld()
        {
        }
        public virtual void AddLocalEffectWarning(List<GameData.effectWarningItem> lstItems)
        {
        }
        public virtual void AddSkillEffectWarning(List<GameData.effectWarningItem> lstItems)
        {
        }
    }

    /// <summary>
    /// Colour-twinkle visual; StartColorTwinkle does nothing here.
    /// </summary>
    public class LSEntityColorTwinkle : BattleLogic.LSVisualComponent
    {
        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
        }
        public override void InitOnGetFromPool(object obj)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }
        public virtual void StartColorTwinkle()
        {
        }
    }

    /// <summary>
    /// Ghosting visual whose hooks do nothing; IsEnabled always returns false in this class.
    /// </summary>
    public class LSGhostingComp : BattleLogic.LSVisualComponent
    {
        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
        }
        public override void InitOnGetFromPool(object obj)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }
       
        public override void PreloadPostInit()
        {
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public virtual void OnGhostPause(bool bPause)
        {
        }

        public virtual void OnGhostEnable(GameData.GhostingParam obj)
        {
        }

        public virtual void OnGhostDisable()
        {
        }

        public virtual void ChangeNoZhedangRender()
        {
        }

        public virtual void ClearGhostMaterial()
        {
        }

        public virtual void ChangeNormalRender()
        {
        }

        public virtual bool IsEnabled()
        {
            return false;
        }

        public virtual void SetEnabled(bool _enable)
        {
        }

        public virtual void StopAndFade()
        {
        }

        public virtual void SetType(GameData.GhostringType _type)
        {
        }

        public virtual void SetLifeTime(float _time)
        {
        }
        public override void Update()
        {
        }
        public override void LateUpdate()
        {
        }
        public virtual void DirectInput(LSVector dir, bool bIsRun)
        {
        }
    }
    
    /// <summary>
    /// Moves its parent entity toward a target entity once StartFly is called, in fixed integer
    /// steps from Update.
    /// </summary>
    public class LSFlyComp : BattleLogic.LSVisualComponent
    {
        /// <summary>
        /// Read every Update; a null target stops movement without ending the flight.
        /// </summary>
        protected BattleLogic.LSEntity m_Target = null;
        /// <summary>
        /// Speed before scaling; Update multiplies it by 10000 and divides by the frame rate to get
        /// the step per call.
        /// </summary>
        protected float m_Speed = 10f;
        /// <summary>
        /// True only between StartFly and arrival. Update does nothing while it is false.
        /// </summary>
        protected bool enable = false;

        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
            // Cleared on Init, so a reused component does not resume an earlier flight.
            enable = false;
        }

        public override void InitOnGetFromPool(object param)
        {
        }

        public override void ResetOnRecycleByPool()
        {
        }

        public virtual void SetTarget(BattleLogic.LSEntity entity)
        {
            m_Target = entity;
        }
        public void SetFlySpeed(float speed)
        {
            m_Speed = speed;
        }
        /// <summary>
        /// Writes straight to the parent's transform, so the setting remains after the flight ends.
        /// </summary>
        public void EnbaleGravity(bool enable)
        {
            Parent.Transform.EnableGravity = enable;
        }
        /// <summary>
        /// Does not check for a target; without one, Update returns early until SetTarget is
        /// called.
        /// </summary>
        public virtual void StartFly()
        {
            enable = true;
        }

        /// <summary>
        /// Flies the parent straight at the target, m_Speed metres (10000 units) a second; on
        /// arrival it stops and tells the parent's state EventMoveEnd.
        /// </summary>
        public override void Update()
        {
            // Both a started flight and a target are needed before the parent moves.
            if (!enable || m_Target == null)
                return;
            LSVector toTarget = m_Target.Transform.Pos - Parent.Transform.Pos;
            // Integer division truncates. With m_Speed 10 and a FRAME_RATE of 20, for example, the
            // step is 100000 / 20 = 5000 units per frame.
            long step = (long)(m_Speed * 10000) / libLockstep.Config.FRAME_RATE;
            long distance = toTarget.magnitude;
            // Using a strict greater-than means a distance of zero always goes to the snap branch,
            // so the division below never divides by zero.
            if (distance > step)
            {
                // Multiplying before dividing keeps integer precision. For example, toTarget
                // (30000, 40000) has magnitude 50000, and with a step of 5000 the parent moves by
                // (3000, 4000).
                Parent.Transform.SetPos(Parent.Transform.Pos + toTarget * step / distance, false);
                return;
            }
            // Within one step the parent snaps exactly onto the target instead of overshooting.
            // The flight then ends and the end message is sent once.
            Parent.Transform.SetPos(m_Target.Transform.Pos, false);
            enable = false;
            Parent.Behavior.StateMain.ProcessMsg((int)EventDef.EventMoveEnd);
        }
    }
	
    /// <summary>
    /// Hit-reaction visual with empty pooling hooks.
    /// </summary>
    public class LSHitReactor : BattleLogic.LSVisualComponent
    {
        public override void InitOnGetFromPool(object obj)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }
    }
	
    /// <summary>
    /// Head-up display component: name, health, buffs and similar hooks, all no-ops here apart from
    /// pooling reset and base calls.
    /// </summary>
    public class LSHudComp : BattleLogic.LSVisualComponent
    {
        public bool EnableBloodFadeOutEff = false;

        public virtual void RefreshHudHeightRatio(float ratio)
        {
        }

        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
        }
        public override void InitOnGetFromPool(object param)
        {
        }
        public override void ResetOnRecycleByPool()
        {
            // Reset on recycle, so an instance taken from the pool does not keep the previous
            // user's setting.
            EnableBloodFadeOutEff = false;
        }

        public override void PreloadPostInit()
        {

        }
        public override void Update()
        {
            
        }

        public override void LateUpdate()
        {
            
        }

        public override void AttachToWorld()
        {
        }

        /// <summary>
        /// Unlike most components here, it still passes DetachFromWorld on to the base class.
        /// </summary>
        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
        }

        public virtual void CloseBattleSelectMagicHud()
        {
        }

        public override void Destroy()
        {            
            base.Destroy();
        }

        public virtual void SetRender(bool bRender)
        {
        }

        public virtual void SetHpValue(float fValue)
        {
        }

        public virtual void SetHpSliderVisible(bool isShow)
        {
        }

        public virtual void SetMpValue(float fValue)
        {
        }

        public virtual void SetDesignation(bool bGet, string atlas, string iconName)
        {
        }

        public virtual void SetName(string strName)
        {
        }

        public virtual void SetNameColor(LColor color)
        {
        }

        protected virtual void InitName()
        {
        }

        public virtual void CheckCanPickShow(bool display)
        {
        }

        public virtual void OnSomeoneInMe(BattleLogic.LSEntity objEntity)
        {
        }

        public virtual void OnSomeoneOutMe(BattleLogic.LSEntity objEntity)
        {
        }

        public virtual void SetUse(bool bUseName, bool bUseHp, bool bUseTitle, string bloodName = null, bool alwaysShowBlood = false, bool bUseMp = false, bool bUseAnger = false)
        {
        }

        public virtual void SetNameScale(float scale)
        {
        }

        public virtual void ShowBuffView(string buffDes, int timeDown, int curTimeDown, int buffPriority)
        {
        }

        public virtual void ShowHeadBuffView(BattleLogic.LSBuffInstanceData buffInstance)
        {
        }

        public virtual void HideBuffView(string buffDes = "")
        {
        }

        public virtual void HideHeadBuffView(int buffID = 0)
        {
        }

        public virtual void ShowBuffIcon(int buffid, int buffAddCount, string icon)
        {
        }

        public virtual void HideBuffIcon(int buffid)
        {
        }

        public virtual void SetCurAnimName(string animName)
        {
        }

        public virtual void ShowProgressBar(float showFrameLenth)
        {
        }
        public virtual void OnChangeName(string obj)
        {
        }

        public virtual void OpenPlayerMark(string spriteName)
        {
        }

        public virtual void ShowMoba3v3Post(int exp, int level, int next_exp)
        {
        }

        public virtual void SetEffectNumCounter(int value)
        {
        }

        public virtual void ShowEffectNumCounter(bool open)
        {
        }

        public virtual void SetHudActive(bool active)
        {
        }

        public virtual void SetAngerValue(float fValue)
        {
        }

        public virtual void HideSliAnger()
        {
        }

        public virtual void SetCursorVisible(bool state)
        {
        }

        public virtual void OnProtectPointChange(int point)
        {
        }
    }

    /// <summary>
    /// Drop-item display that turns most LSHudComp hooks into no-ops. Its ResetOnRecycleByPool
    /// override does not call the base, so EnableBloodFadeOutEff is not reset for this subclass.
    /// </summary>
    public class LSHudDropItemComp : LSHudComp
    {
        public override void Init(BattleLogic.LSGame game, object obj)
        {
            base.Init(game, obj);
        }
        public override void InitOnGetFromPool(object param)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }
        public override void PreloadPostInit()
        {
        }


        public override void LateUpdate()
        {
            base.LateUpdate();
        }

        protected override void InitName()
        {
        }
    }
	
    /// <summary>
    /// Jump-point visual; PlayAnim does nothing here.
    /// </summary>
    public class LSJumpPointVisual : BattleLogic.LSVisualComponent
    {
        public override void InitOnGetFromPool(object param)
        {
        }

        public override void ResetOnRecycleByPool()
        {
        }

        public virtual void PlayAnim(string aniName, float normalizedTime = 0.0f)
        {
        }
    }
	
    /// <summary>
    /// Pick-up visual for the item in its name; CheckCanPickUp is the only hook that returns a
    /// value.
    /// </summary>
    public class LSPickUpGodWeapon : BattleLogic.LSVisualComponent
    {
        public override void InitOnGetFromPool(object obj)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }

        /// <summary>
        /// Returns false by default, so nothing can be picked up unless a subclass overrides this.
        /// </summary>
        public virtual bool CheckCanPickUp(string strCutom)
        {
            return false;
        }
    }
}
