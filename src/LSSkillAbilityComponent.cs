/*
 * Owns one instance of each skill ability data type for an entity, keyed by its Type. Init creates
 * them all and initializes each with the component's game and parent, and GetSkillAbilityData
 * fetches one by type. Reset, OnSkillEnd and OverrideData visit every entry, while Overwrite and
 * VerifyOverwrite hand the whole dictionary to its own Overwrite and VerifyOverwrite. Pool
 * recycling goes through Reset.
 */
using System;
using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    public class LSSkillAbilityComponent : EntityComponentData
    {
        public Dictionary<Type, LSSkillAbilityData> SkillAbilityDataDic = null;
        public override void Init(LSGame game, LSEntity parent)
        {
            base.Init(game, parent);

            // Twelve types are registered. Asking for a type not listed here makes
            // GetSkillAbilityData throw, and adding a type twice makes Dictionary.Add throw.
            SkillAbilityDataDic = new Dictionary<Type, LSSkillAbilityData>();
            AddAbilityDic<AbilityData_ControlInput>();
            AddAbilityDic<AbilityData_FastMove>();
            AddAbilityDic<AbilityData_ScreenEffects>();
            AddAbilityDic<AbilityData_SprintToTarget>();
            AddAbilityDic<AbilityData_WaitForMissileHit>();
            AddAbilityDic<AbilityData_WaitNextAct>();
            AddAbilityDic<AbilityData_WarningEffect>();
            AddAbilityDic<AbilityData_Flash>();
            AddAbilityDic<LSSkillAbility_Render>();
            AddAbilityDic<AbilityData_TrackTarget>();
            AddAbilityDic<AbilityData_PerfectDodge>();
            AddAbilityDic<AbilityData_Invisible>();

            
        }
        /// <summary>
        /// Each entry is initialized with this component's game and Parent, so all abilities share
        /// the owner entity.
        /// </summary>
        private void AddAbilityDic<T>() where T : LSSkillAbilityData, new()
        {
            T newData = new T();
            newData.Init(game, Parent);
            SkillAbilityDataDic.Add(typeof(T), newData);
        }

        public void Reset()
        {
            var enumerator = SkillAbilityDataDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Reset();
            }
        }

        public void OnSkillEnd()
        {
            var enumerator = SkillAbilityDataDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.OnSkillEnd();
            }
        }

        /// <summary>
        /// Looks up by exact type. The key typeof(T) was stored with an instance of T, so the cast
        /// succeeds; asking for a base type or an unregistered type throws KeyNotFoundException.
        /// </summary>
        public T GetSkillAbilityData<T>() where T : LSSkillAbilityData
        {
            return SkillAbilityDataDic[typeof(T)] as T;
        }
              
        public override void InitOnGetFromPool(object param)
        {
            
        }
        
        /// <summary>
        /// Recycling clears every ability's state and keeps the dictionary itself;
        /// InitOnGetFromPool does nothing.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            
            Reset();
            
        }

        public override void OverrideData(EntityComponentData data)
        {
            base.OverrideData(data);

            LSSkillAbilityComponent componentData = data as LSSkillAbilityComponent;
            // Walks this dictionary's keys and indexes the source by each, so the source must hold
            // every key this one does; extra keys in the source are ignored.
            foreach (var item in SkillAbilityDataDic)
            {
                var comparer = componentData.SkillAbilityDataDic[item.Key];
                item.Value.OverrideData(comparer);
            }

        }

        public override void Destroy()
        {
            // Entries are dropped before base.Destroy; the dictionary object remains, empty.
            SkillAbilityDataDic.Clear();

            base.Destroy();
        }

        public override void VerifyOverwrite(string path, EntityComponentData other)
        {
            if (other is LSSkillAbilityComponent)
            {
                LSSkillAbilityComponent lsSkillAbility = other as LSSkillAbilityComponent;
                // Only a null here against a non-null source is reported directly. When both are
                // null nothing is pushed, and a null source against a non-null dictionary is left
                // to the dictionary's VerifyOverwrite.
                if (this.SkillAbilityDataDic == null)
                {
                    if (lsSkillAbility.SkillAbilityDataDic != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-SkillAbilityDataDic", "null", "not null");
                }
                else
                {
                    this.SkillAbilityDataDic.VerifyOverwrite($"{path}-SkillAbilityDataDic", lsSkillAbility.SkillAbilityDataDic);
                }
            }
            base.VerifyOverwrite(path, other);
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSSkillAbilityComponent)
            {
                LSSkillAbilityComponent lsSkillAbility = other as LSSkillAbilityComponent;
                // A null source dictionary makes this one null too; otherwise a missing dictionary
                // is created before the entries are overwritten into it.
                if (lsSkillAbility.SkillAbilityDataDic == null)
                {
                    SkillAbilityDataDic = null;
                }
                else
                {
                    if (this.SkillAbilityDataDic == null)
                        this.SkillAbilityDataDic = new Dictionary<Type, LSSkillAbilityData>();
                    this.SkillAbilityDataDic.Overwrite(lsSkillAbility.SkillAbilityDataDic);
                }
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
