/*
 * Gives one entity a fixed list of skill ability objects and forwards both the logic tick and the
 * visual tick to each of them in list order. The constructor taking a game and entity creates the
 * list and initializes every ability with the game and parent entity. The parameterless
 * constructor leaves the list null for Overwrite to fill from another instance.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;
using UnityEngine;

namespace BattleLogic
{
    [Snapshot]
    public class LSSkillAbilitySystem : EntitySystemBase
    {
        /// <summary>
        /// Order is the order of Init, and Update and UpdateVisual walk it in that order.
        /// </summary>
        private List<LSSkillAbility> SkillAbilityList;

        /// <summary>
        /// Reports an error only when this list is null and the other is not. With a non-null list,
        /// the list-level VerifyOverwrite does the element comparison.
        /// </summary>
        public override void VerifyOverwrite(string path, EntitySystemBase other)
        {
            if (other is LSSkillAbilitySystem)
            {
                var   o = other as LSSkillAbilitySystem;
                if (SkillAbilityList == null)
                {
                    if (o.SkillAbilityList != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-SkillAbilityList", "null", "not null");
                }
                else
                {
                    SkillAbilityList.VerifyOverwrite($"{path}-SkillAbilityList", o.SkillAbilityList);
                }
            }
            base.VerifyOverwrite(path, other);
        }

        public LSSkillAbilitySystem()
        {
        }

        public LSSkillAbilitySystem(LSGame game,LSEntity entity) : base(game,entity)
        {
            SkillAbilityList = new List<LSSkillAbility>();
            Init();
        }

        /// <summary>
        /// Public and not guarded: a second call appends another full set of nine abilities, since
        /// AddAbilityToList never checks for duplicates.
        /// </summary>
        public void Init()
        {
            AddAbilityToList(new SkillAbility_ControlInput());
            AddAbilityToList(new SkillAbility_FastMove());
            AddAbilityToList(new SkillAbility_Flash());
            AddAbilityToList(new SkillAbility_ScreenEffects());
            AddAbilityToList(new SkillAbility_SprintToTarget());
            AddAbilityToList(new SkillAbility_WarningEffect());
            AddAbilityToList(new SkillAbility_TrackTarget());
            AddAbilityToList(new SkillAbility_PerfectDodge());
            AddAbilityToList(new SkillAbility_Invisible());
        }

        private void AddAbilityToList(LSSkillAbility ability)
        {
            // Each ability is initialized with the game and parent entity before it joins the
            // list, so Update never sees an uninitialized ability.
            ability.Init(game, Parent);
            SkillAbilityList.Add(ability);  
        }

        public override void Update()
        {
            for (int i = 0; i < SkillAbilityList.Count; i++)
            {
                SkillAbilityList[i].Update();
            }
        }

        public override void UpdateVisual()
        {
            for (int i = 0; i < SkillAbilityList.Count; i++)
            {
                SkillAbilityList[i].UpdateVisual();
            }
        }
        /// <summary>
        /// A null source list nulls ours; otherwise the existing list is reused, or created, and
        /// overwritten element-wise before the base and custom overwrite steps run.
        /// </summary>
        public override void Overwrite(EntitySystemBase other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSSkillAbilitySystem)
            {
                var o = other as LSSkillAbilitySystem;
                if (o.SkillAbilityList == null)
                {
                    SkillAbilityList = null;
                }
                else
                {
                    if (SkillAbilityList == null) SkillAbilityList = new List<LSSkillAbility>();
                    SkillAbilityList.Overwrite(o.SkillAbilityList);
                }
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
