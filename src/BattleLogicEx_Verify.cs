/*
 * Compares two copies of battle state, obj and other, and reports each difference it finds through
 * OverwriteManager.PushErrorOverwrite as a location path, the obj-side text and the other-side
 * text. Each overload handles one collection or record type. Lists and arrays are paired by index,
 * dictionaries by key, and records field by field, and nested values are passed to the overload
 * for their type, to SnapshotHelper, or to the value's own VerifyOverwrite. The path grows on the
 * way down, gaining "-[i]" for an index, "-Key:k" for a key and "-obj.name" for a field, so each
 * report names its spot. The class keeps no state, checks stop early only on a count or length
 * mismatch, and reports come out in visiting order.
 */
using System;
using System.Collections.Generic;
using GameData;
using System.Linq;

namespace BattleLogic
{
    /// <summary>
    /// Holds only static extension overloads and no fields. Which overload runs is fixed at compile
    /// time by the declared type of the first argument, not by the runtime type of the value passed
    /// in.
    /// </summary>
    public static class BattleLogicEx_Verify
    {
        /// <summary>
        /// Entity lists are paired by index, and each pair goes to
        /// SnapshotHelper.VerifyOverwrite_LSEntity. This level makes no null or type check before
        /// handing the pair over.
        /// </summary>
        public static void VerifyOverwrite(this List<LSEntity> obj, string path, List<LSEntity> other)
        {
            // A count mismatch is reported once and the method returns at once, so no element is
            // visited. For example, counts 5 and 4 give a single report at the list's own path
            // with "count:5" and "count:4".
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            // The bound is other.Count, and after the count check both lists have the same length,
            // so obj[i] is always in range here.
            for (int i = 0; i < other.Count; i++)
            {
                // The index is appended to the path, so the fourth entity of a list at "ents" is
                // reported under "ents-[3]" and anything below it extends that prefix.
                SnapshotHelper.VerifyOverwrite_LSEntity($"{path}-[{i}]", obj[i], other[i]);
            }
        }

        /// <summary>
        /// Camps are matched by key while iterating other. With equal counts, a key found only in
        /// obj is never named; its counterpart, a key found only in other, is reported instead. For
        /// example, obj keys {1,2} and other keys {1,3} compare key 1, report key 3, and leave key
        /// 2 unmentioned.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<int, LSCollisionCamp> obj, string path, Dictionary<int, LSCollisionCamp> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    // The value is read once into a local for the null test. A null in obj matched
                    // by a null in other is silent, and a null against a non-null value reports
                    // "null" and "not null".
                    var typeNull = obj[kv.Key];
                    if (typeNull == null)
                    {
                        if (other[kv.Key] != null)
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"null", $"not null");
                    }
                    else
                    {
                        // When obj's value is non-null but other's is null,
                        // other[kv.Key]?.GetType() yields null, which never equals a Type. That
                        // case therefore lands in this type report, with an empty type on the
                        // other side.
                        if (obj[kv.Key].GetType() != other[kv.Key]?.GetType())
                        {
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"type:{obj[kv.Key].GetType()}", $"type:{other[kv.Key]?.GetType()}");
                        }
                        else
                        {
                            // Descent into the camp's own VerifyOverwrite happens only after the
                            // runtime types agree. A type mismatch produces one report for the key
                            // and nothing beneath it.
                            obj[kv.Key].VerifyOverwrite($"{path}-Key:{kv.Key}", other[kv.Key]);
                        }
                    }
                }
                else
                {
                    // This branch handles a key that is in other but not in obj. Its path is
                    // "path-key" without the "Key:" prefix that compared entries get.
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// Teams keyed by long go per key to SnapshotHelper.VerifyOverwrite_LSPlayerTeam, with no
        /// null or type check at this level. The count rule and key matching are the same as in the
        /// other dictionary overloads.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<long, LSPlayerTeam> obj, string path, Dictionary<long, LSPlayerTeam> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            // Only keys from other are visited, so the count check above is the only place where
            // obj's extra keys can show up.
            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    SnapshotHelper.VerifyOverwrite_LSPlayerTeam($"{path}-Key:{kv.Key}", obj[kv.Key], other[kv.Key]);
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// Team lists use the same index pairing, handing each pair to
        /// SnapshotHelper.VerifyOverwrite_LSPlayerTeam under "path-[i]".
        /// </summary>
        public static void VerifyOverwrite(this List<LSPlayerTeam> obj, string path, List<LSPlayerTeam> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                SnapshotHelper.VerifyOverwrite_LSPlayerTeam($"{path}-[{i}]", obj[i], other[i]);
            }
        }

        /// <summary>
        /// Push units go to the LSPushEntityUnit overload further down in this class. No null check
        /// comes first, and that overload reads fields of obj, so each obj slot must hold a unit.
        /// </summary>
        public static void VerifyOverwrite(this List<LSPushEntityUnit> obj, string path, List<LSPushEntityUnit> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                // With path "units" and index 2, the unit's flags report under
                // "units-[2]-obj.bInPath" and "units-[2]-obj.bPathOK".
                VerifyOverwrite(obj[i], $"{path}-[{i}]", other[i]);
            }
        }

        /// <summary>
        /// Path records keyed by long are compared by the sPathData overload in this class. The key
        /// enters the path as "-Key:k" before the record's own field names are added.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<long, sPathData> obj, string path, Dictionary<long, sPathData> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    VerifyOverwrite(obj[kv.Key], $"{path}-Key:{kv.Key}", other[kv.Key]);
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// Values here are plain longs, compared directly and printed as numbers. A key holding 30
        /// in obj and 25 in other gives one report at "path-Key:&lt;key&gt;" with "30" and "25".
        /// Keys print through their ToString.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<HitType, long> obj, string path, Dictionary<HitType, long> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    // Equal values produce nothing, so a matching dictionary adds no reports at
                    // all.
                    if (obj[kv.Key] != other[kv.Key])
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"{obj[kv.Key]}", $"{other[kv.Key]}");
                    }
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// Delayed effects use the three-way guard found throughout this class. Null against null
        /// is silent, null against a value reports once, and values whose runtime types differ
        /// report once without descending.
        /// </summary>
        public static void VerifyOverwrite(this List<DelayPhysicalEffect> obj, string path, List<DelayPhysicalEffect> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                // The slot is read into a local only for the null test. Later steps index obj[i]
                // again and get the same reference.
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    // Only when the runtime types match exactly is the element's own
                    // VerifyOverwrite called, so a subclass and its base in the same slot count as
                    // a mismatch.
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Components are keyed by Type, and interpolating a Type prints its full type name. Paths
        /// therefore read like "path-Key:Some.Namespace.TypeName".
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<Type, LSComponent> obj, string path, Dictionary<Type, LSComponent> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    var typeNull = obj[kv.Key];
                    if (typeNull == null)
                    {
                        if (other[kv.Key] != null)
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"null", $"not null");
                    }
                    else
                    {
                        // A non-null obj component against a null other component falls into this
                        // type report, not the null report above.
                        if (obj[kv.Key].GetType() != other[kv.Key]?.GetType())
                        {
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"type:{obj[kv.Key].GetType()}", $"type:{other[kv.Key]?.GetType()}");
                        }
                        else
                        {
                            obj[kv.Key].VerifyOverwrite($"{path}-Key:{kv.Key}", other[kv.Key]);
                        }
                    }
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// Slot i in obj is paired with slot i in other. The same components in a different order
        /// show up as type or value mismatches at each moved slot, not as a move.
        /// </summary>
        public static void VerifyOverwrite(this List<LSComponent> obj, string path, List<LSComponent> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }

        /// <summary>
        /// A length mismatch produces one report and skips all slot checks, as in the list forms.
        /// Slots are paired by index. A null in obj matching a null in other is silent.
        /// </summary>
        public static void VerifyOverwrite(this EntityComponentData[] obj, string path, EntityComponentData[] other)
        {
            // Reports here say "length" rather than "count", which tells array mismatches apart
            // from list mismatches in the output.
            if (obj.Length != other.Length)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"length:{obj.Length}", $"length:{other.Length}");
                return;
            }

            // After the length check both arrays have the same length, so indexing obj by other's
            // bound stays in range.
            for (int i = 0; i < other.Length; i++)
            {
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Damage records are compared field by field in a fixed order, and reports for one record
        /// arrive in that order. Scalar fields use != and print both values. Reference members get
        /// a null check first, and the polymorphic ones also get a runtime type check before
        /// descent.
        /// </summary>
        public static void VerifyOverwrite(this LSDamageData obj, string path, LSDamageData other)
        {
            // sPhysData and dict_sPhysData are compared with != on their declared types and
            // printed by interpolation. That type's own equality therefore decides whether a
            // mismatch is reported.
            if (obj.sPhysData != other.sPhysData)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.sPhysData", $"{obj.sPhysData}", $"{other.sPhysData}");
            }
            if (obj.dict_sPhysData != other.dict_sPhysData)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.dict_sPhysData", $"{obj.dict_sPhysData}", $"{other.dict_sPhysData}");
            }

            // sAttackPower passes through the full null and runtime-type guard before its own
            // VerifyOverwrite runs, the same split used for polymorphic collection elements.
            var typeNull = obj.sAttackPower;
            if (typeNull == null)
            {
                if (other.sAttackPower != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.sAttackPower", $"null", $"not null");
            }
            else
            {
                if (obj.sAttackPower.GetType() != other.sAttackPower?.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.sAttackPower", $"type:{obj.sAttackPower.GetType()}", $"type:{other.sAttackPower?.GetType()}");
                }
                else
                {
                    obj.sAttackPower.VerifyOverwrite($"{path}-obj.sAttackPower", other.sAttackPower);
                }
            }
            // From here each scalar field produces its own report. A mismatch in one field never
            // stops the checks that follow, so one record can yield many reports.
            if (obj.skillClass != other.skillClass)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.skillClass", $"{obj.skillClass}", $"{other.skillClass}");
            }
            if (obj.nCurIndex != other.nCurIndex)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nCurIndex", $"{obj.nCurIndex}", $"{other.nCurIndex}");
            }
            if (obj.sAttackIndex != other.sAttackIndex)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.sAttackIndex", $"{obj.sAttackIndex}", $"{other.sAttackIndex}");
            }
            if (obj.nHurtBodyPercent != other.nHurtBodyPercent)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nHurtBodyPercent", $"{obj.nHurtBodyPercent}", $"{other.nHurtBodyPercent}");
            }
            if (obj.HitMaxCount != other.HitMaxCount)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.HitMaxCount", $"{obj.HitMaxCount}", $"{other.HitMaxCount}");
            }

            // A null damageActives in obj is silent when other's is null too, and is reported as
            // null against not null otherwise. A non-null value goes to the overload that matches
            // the field's declared type, chosen at compile time.
            if (obj.damageActives == null)
            {
                if (other.damageActives != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.damageActives", $"null", $"not null");
            }
            else
            {
                obj.damageActives.VerifyOverwrite($"{path}-obj.damageActives", other.damageActives);
            }
            if (obj.nBuffID != other.nBuffID)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nBuffID", $"{obj.nBuffID}", $"{other.nBuffID}");
            }
            if (obj.nSkillID != other.nSkillID)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nSkillID", $"{obj.nSkillID}", $"{other.nSkillID}");
            }
            if (obj.nNoSkillAttackPower != other.nNoSkillAttackPower)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nNoSkillAttackPower", $"{obj.nNoSkillAttackPower}", $"{other.nNoSkillAttackPower}");
            }
            if (obj.nNoSkillAttackWeight != other.nNoSkillAttackWeight)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nNoSkillAttackWeight", $"{obj.nNoSkillAttackWeight}", $"{other.nNoSkillAttackWeight}");
            }
            if (obj.nEntitySkillUid != other.nEntitySkillUid)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nEntitySkillUid", $"{obj.nEntitySkillUid}", $"{other.nEntitySkillUid}");
            }
            if (obj.nSkillLevel != other.nSkillLevel)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nSkillLevel", $"{obj.nSkillLevel}", $"{other.nSkillLevel}");
            }
            if (obj.nSkillSort != other.nSkillSort)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nSkillSort", $"{obj.nSkillSort}", $"{other.nSkillSort}");
            }
            if (obj.nHitAddCount != other.nHitAddCount)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nHitAddCount", $"{obj.nHitAddCount}", $"{other.nHitAddCount}");
            }
            if (obj.nMultipleAttack != other.nMultipleAttack)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nMultipleAttack", $"{obj.nMultipleAttack}", $"{other.nMultipleAttack}");
            }
            if (obj.IsForbidEscape != other.IsForbidEscape)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.IsForbidEscape", $"{obj.IsForbidEscape}", $"{other.IsForbidEscape}");
            }
            if (obj.forbidEscapeTime != other.forbidEscapeTime)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.forbidEscapeTime", $"{obj.forbidEscapeTime}", $"{other.forbidEscapeTime}");
            }

            // PhysEffectDamageIndex follows the same pattern as damageActives: null check on obj's
            // side, then descent into the overload for its declared type.
            if (obj.PhysEffectDamageIndex == null)
            {
                if (other.PhysEffectDamageIndex != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.PhysEffectDamageIndex", $"null", $"not null");
            }
            else
            {
                obj.PhysEffectDamageIndex.VerifyOverwrite($"{path}-obj.PhysEffectDamageIndex", other.PhysEffectDamageIndex);
            }

            if (obj.listCountInter == null)
            {
                if (other.listCountInter != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.listCountInter", $"null", $"not null");
            }
            else
            {
                obj.listCountInter.VerifyOverwrite($"{path}-obj.listCountInter", other.listCountInter);
            }

            // The two interval collections are handled one after the other, each with its own null
            // check, so one can report while the other descends.
            if (obj.listCounHitDelaytInter == null)
            {
                if (other.listCounHitDelaytInter != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.listCounHitDelaytInter", $"null", $"not null");
            }
            else
            {
                obj.listCounHitDelaytInter.VerifyOverwrite($"{path}-obj.listCounHitDelaytInter", other.listCounHitDelaytInter);
            }
            if (obj.skillKind != other.skillKind)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.skillKind", $"{obj.skillKind}", $"{other.skillKind}");
            }
            if (obj.bAutoClear != other.bAutoClear)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.bAutoClear", $"{obj.bAutoClear}", $"{other.bAutoClear}");
            }
            if (obj.nHurtInterval != other.nHurtInterval)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nHurtInterval", $"{obj.nHurtInterval}", $"{other.nHurtInterval}");
            }
            if (obj.nHitDelayFrame != other.nHitDelayFrame)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nHitDelayFrame", $"{obj.nHitDelayFrame}", $"{other.nHitDelayFrame}");
            }
            if (obj.nAttackerPosX != other.nAttackerPosX)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nAttackerPosX", $"{obj.nAttackerPosX}", $"{other.nAttackerPosX}");
            }
            if (obj.bUniqueAttMaxThrow != other.bUniqueAttMaxThrow)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.bUniqueAttMaxThrow", $"{obj.bUniqueAttMaxThrow}", $"{other.bUniqueAttMaxThrow}");
            }
            if (obj.bGroundAttack != other.bGroundAttack)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.bGroundAttack", $"{obj.bGroundAttack}", $"{other.bGroundAttack}");
            }

            // comboAdd_executed, dicHitAddEnergy and dicHitAddBlueEnergy each use the
            // null-then-descend pattern. The two totals after the energy dictionaries are compared
            // as separate scalars.
            if (obj.comboAdd_executed == null)
            {
                if (other.comboAdd_executed != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.comboAdd_executed", $"null", $"not null");
            }
            else
            {
                obj.comboAdd_executed.VerifyOverwrite($"{path}-obj.comboAdd_executed", other.comboAdd_executed);
            }

            if (obj.dicHitAddEnergy == null)
            {
                if (other.dicHitAddEnergy != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.dicHitAddEnergy", $"null", $"not null");
            }
            else
            {
                obj.dicHitAddEnergy.VerifyOverwrite($"{path}-obj.dicHitAddEnergy", other.dicHitAddEnergy);
            }
            // The total is compared on its own, even when entries of the dictionary above already
            // differed, so both can produce reports for the same record.
            if (obj.HitAddEngergyTotal != other.HitAddEngergyTotal)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.HitAddEngergyTotal", $"{obj.HitAddEngergyTotal}", $"{other.HitAddEngergyTotal}");
            }

            if (obj.dicHitAddBlueEnergy == null)
            {
                if (other.dicHitAddBlueEnergy != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.dicHitAddBlueEnergy", $"null", $"not null");
            }
            else
            {
                obj.dicHitAddBlueEnergy.VerifyOverwrite($"{path}-obj.dicHitAddBlueEnergy", other.dicHitAddBlueEnergy);
            }
            if (obj.HitAddBlueEngergyTotal != other.HitAddBlueEngergyTotal)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.HitAddBlueEngergyTotal", $"{obj.HitAddBlueEngergyTotal}", $"{other.HitAddBlueEngergyTotal}");
            }

            // twinkleData comes last and gets the full null and runtime-type guard. A non-null obj
            // value against a null other value is reported as a type mismatch, not a null
            // mismatch.
            var twinkleDataNull = obj.twinkleData;
            if (twinkleDataNull == null)
            {
                if (other.twinkleData != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.twinkleData", $"null", $"not null");
            }
            else
            {
                if (obj.twinkleData.GetType() != other.twinkleData?.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.twinkleData", $"type:{obj.twinkleData.GetType()}", $"type:{other.twinkleData?.GetType()}");
                }
                else
                {
                    obj.twinkleData.VerifyOverwrite($"{path}-obj.twinkleData", other.twinkleData);
                }
            }
        }

        /// <summary>
        /// Skill logic values are polymorphic, so each gets the null and runtime-type guard before
        /// its own VerifyOverwrite runs under "path-Key:k".
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<int, LSSkillLogicBase> obj, string path, Dictionary<int, LSSkillLogicBase> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    var typeNull = obj[kv.Key];
                    if (typeNull == null)
                    {
                        if (other[kv.Key] != null)
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"null", $"not null");
                    }
                    else
                    {
                        if (obj[kv.Key].GetType() != other[kv.Key]?.GetType())
                        {
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"type:{obj[kv.Key].GetType()}", $"type:{other[kv.Key]?.GetType()}");
                        }
                        else
                        {
                            obj[kv.Key].VerifyOverwrite($"{path}-Key:{kv.Key}", other[kv.Key]);
                        }
                    }
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// Skill abilities are compared by index with the same guard. Only slots whose runtime
        /// types agree are examined further.
        /// </summary>
        public static void VerifyOverwrite(this List<LSSkillAbility> obj, string path, List<LSSkillAbility> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Buff instances keyed by int get the guarded comparison. As elsewhere, the key set is
        /// checked only from other's side once the counts match.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<int, LSBuffInstanceData> obj, string path, Dictionary<int, LSBuffInstanceData> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    var typeNull = obj[kv.Key];
                    if (typeNull == null)
                    {
                        if (other[kv.Key] != null)
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"null", $"not null");
                    }
                    else
                    {
                        if (obj[kv.Key].GetType() != other[kv.Key]?.GetType())
                        {
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"type:{obj[kv.Key].GetType()}", $"type:{other[kv.Key]?.GetType()}");
                        }
                        else
                        {
                            obj[kv.Key].VerifyOverwrite($"{path}-Key:{kv.Key}", other[kv.Key]);
                        }
                    }
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// List form of the buff instance comparison. Pairing by index means the same buffs in a
        /// different order report at each shifted slot.
        /// </summary>
        public static void VerifyOverwrite(this List<LSBuffInstanceData> obj, string path, List<LSBuffInstanceData> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Resistance records are compared per key by the BuffResistInfo overload in this class,
        /// with no null or type guard before the call.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<int, BuffResistInfo> obj, string path, Dictionary<int, BuffResistInfo> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    VerifyOverwrite(obj[kv.Key], $"{path}-Key:{kv.Key}", other[kv.Key]);
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// The values here are themselves dictionaries. A null inner dictionary in obj is checked
        /// against other's, and a non-null one goes to the Dictionary&lt;int,
        /// RunTimeBattleCondition&gt; overload below. That overload extends the path again, for
        /// example "path-Key:D-Key:3".
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<LSBattleConditionDefine, Dictionary<int, RunTimeBattleCondition>> obj, string path, Dictionary<LSBattleConditionDefine, Dictionary<int, RunTimeBattleCondition>> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    if (obj[kv.Key] == null)
                    {
                        if (other[kv.Key] != null)
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"null", $"not null");
                    }
                    else
                    {
                        // The nested overload applies its own count check. A size difference
                        // inside one group is therefore reported at that group's path and does not
                        // affect the other groups.
                        obj[kv.Key].VerifyOverwrite($"{path}-Key:{kv.Key}", other[kv.Key]);
                    }
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// Condition action containers keyed by int get the null and runtime-type guard before
        /// their own VerifyOverwrite runs.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<int, RunTimeConditionActionContainer> obj, string path, Dictionary<int, RunTimeConditionActionContainer> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    var typeNull = obj[kv.Key];
                    if (typeNull == null)
                    {
                        if (other[kv.Key] != null)
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"null", $"not null");
                    }
                    else
                    {
                        if (obj[kv.Key].GetType() != other[kv.Key]?.GetType())
                        {
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"type:{obj[kv.Key].GetType()}", $"type:{other[kv.Key]?.GetType()}");
                        }
                        else
                        {
                            obj[kv.Key].VerifyOverwrite($"{path}-Key:{kv.Key}", other[kv.Key]);
                        }
                    }
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// One push unit is compared in this order: the entity through
        /// SnapshotHelper.VerifyOverwrite_LSEntity under "-obj.entity", then the bool flags bInPath
        /// and bPathOK, each reported separately.
        /// </summary>
        public static void VerifyOverwrite(this LSPushEntityUnit obj, string path, LSPushEntityUnit other)
        {
            SnapshotHelper.VerifyOverwrite_LSEntity($"{path}-obj.entity", obj.entity, other.entity);
            if (obj.bInPath != other.bInPath)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.bInPath", $"{obj.bInPath}", $"{other.bInPath}");
            }
            if (obj.bPathOK != other.bPathOK)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.bPathOK", $"{obj.bPathOK}", $"{other.bPathOK}");
            }
        }

        /// <summary>
        /// One path record is compared: first its path member with the null and runtime-type guard,
        /// then moveList with a null check before descent. The parameter named path is the report
        /// prefix, while obj.path is the record's field, and the interpolations use the parameter.
        /// </summary>
        public static void VerifyOverwrite(this sPathData obj, string path, sPathData other)
        {
            var typeNull = obj.path;
            if (typeNull == null)
            {
                if (other.path != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.path", $"null", $"not null");
            }
            else
            {
                if (obj.path.GetType() != other.path?.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.path", $"type:{obj.path.GetType()}", $"type:{other.path?.GetType()}");
                }
                else
                {
                    obj.path.VerifyOverwrite($"{path}-obj.path", other.path);
                }
            }

            // A non-null moveList goes to the overload matching its declared type. Its reports are
            // nested under "-obj.moveList".
            if (obj.moveList == null)
            {
                if (other.moveList != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-obj.moveList", $"null", $"not null");
            }
            else
            {
                obj.moveList.VerifyOverwrite($"{path}-obj.moveList", other.moveList);
            }
        }
        /// <summary>
        /// Hit count intervals are compared by index with the three-way guard, under "path-[i]".
        /// </summary>
        public static void VerifyOverwrite(this List<LSHitCountInter> obj, string path, List<LSHitCountInter> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Hit delay intervals use the same index pairing and guard as the hit count list above.
        /// </summary>
        public static void VerifyOverwrite(this List<LSHitDelayInter> obj, string path, List<LSHitDelayInter> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Five scalar fields are compared in order. For example, resistTimes of 2 in obj and 3 in
        /// other reports at "path-obj.resistTimes" with "2" and "3", and the other fields stay
        /// silent when equal.
        /// </summary>
        public static void VerifyOverwrite(this BuffResistInfo obj, string path, BuffResistInfo other)
        {
            if (obj.buffID != other.buffID)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.buffID", $"{obj.buffID}", $"{other.buffID}");
            }
            if (obj.type != other.type)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.type", $"{obj.type}", $"{other.type}");
            }
            if (obj.resistOKAddBuff != other.resistOKAddBuff)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.resistOKAddBuff", $"{obj.resistOKAddBuff}", $"{other.resistOKAddBuff}");
            }
            if (obj.resistTimesMax != other.resistTimesMax)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.resistTimesMax", $"{obj.resistTimesMax}", $"{other.resistTimesMax}");
            }
            if (obj.resistTimes != other.resistTimes)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.resistTimes", $"{obj.resistTimes}", $"{other.resistTimes}");
            }
        }

        /// <summary>
        /// Conditions keyed by int get the guarded comparison. When reached from the nested
        /// dictionary overload, the incoming path already carries the outer key.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<int, RunTimeBattleCondition> obj, string path, Dictionary<int, RunTimeBattleCondition> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    var typeNull = obj[kv.Key];
                    if (typeNull == null)
                    {
                        if (other[kv.Key] != null)
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"null", $"not null");

                    }
                    else
                    {
                        if (obj[kv.Key].GetType() != other[kv.Key]?.GetType())
                        {
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"type:{obj[kv.Key].GetType()}", $"type:{other[kv.Key]?.GetType()}");
                        }
                        else
                        {
                            obj[kv.Key].VerifyOverwrite($"{path}-Key:{kv.Key}", other[kv.Key]);
                        }
                    }
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// Moves are paired by index and compared by the DirMove overload below, with no null or
        /// type guard first.
        /// </summary>
        public static void VerifyOverwrite(this List<DirMove> obj, string path, List<DirMove> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                VerifyOverwrite(obj[i], $"{path}-[{i}]", other[i]);
            }
        }
        /// <summary>
        /// vecDir and vecPos descend through their own VerifyOverwrite, interleaved with the scalar
        /// timeX, timeZ, velX and velY checks. Reports therefore follow the order direction, times,
        /// position, velocities.
        /// </summary>
        public static void VerifyOverwrite(this DirMove obj, string path, DirMove other)
        {
            obj.vecDir.VerifyOverwrite($"{path}-obj.vecDir", other.vecDir);
            if (obj.timeX != other.timeX)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.timeX", $"{obj.timeX}", $"{other.timeX}");
            }
            if (obj.timeZ != other.timeZ)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.timeZ", $"{obj.timeZ}", $"{other.timeZ}");
            }
            obj.vecPos.VerifyOverwrite($"{path}-obj.vecPos", other.vecPos);
            if (obj.velX != other.velX)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.velX", $"{obj.velX}", $"{other.velX}");
            }
            if (obj.velY != other.velY)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.velY", $"{obj.velY}", $"{other.velY}");
            }
        }

        /// <summary>
        /// Collision boxes are compared by index with the three-way guard. A null slot facing a
        /// null slot adds nothing.
        /// </summary>
        public static void VerifyOverwrite(this List<LSCollisionBox> obj, string path, List<LSCollisionBox> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }

        /// <summary>
        /// String keys appear verbatim in the path, for example "path-Key:stun". Values get the
        /// null and runtime-type guard before descent.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<string, BuffUseEff> obj, string path, Dictionary<string, BuffUseEff> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    var typeNull = obj[kv.Key];
                    if (typeNull == null)
                    {
                        if (other[kv.Key] != null)
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"null", $"not null");
                    }
                    else
                    {
                        if (obj[kv.Key].GetType() != other[kv.Key]?.GetType())
                        {
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"type:{obj[kv.Key].GetType()}", $"type:{other[kv.Key]?.GetType()}");
                        }
                        else
                        {
                            obj[kv.Key].VerifyOverwrite($"{path}-Key:{kv.Key}", other[kv.Key]);
                        }
                    }
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// Condition action cells are compared by index with the three-way guard, under "path-[i]".
        /// </summary>
        public static void VerifyOverwrite(this List<RunTimeConditionActionCell> obj, string path, List<RunTimeConditionActionCell> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Slots are paired by index over other.Length, and each pair goes to the PathPos overload.
        /// No length comparison comes first, so obj must hold at least other.Length slots or
        /// indexing throws, and slots of obj beyond that are never visited.
        /// </summary>
        public static void VerifyOverwrite(this PathPos[] obj, string path, PathPos[] other)
        {
            for (int i = 0; i < other.Length; i++)
            {
                VerifyOverwrite(obj[i], $"{path}-[{i}]", other[i]);
            }
        }

        /// <summary>
        /// Ability data is keyed by Type, so keys print as full type names in the path. Values get
        /// the null and runtime-type guard.
        /// </summary>
        public static void VerifyOverwrite(this Dictionary<Type, LSSkillAbilityData> obj, string path, Dictionary<Type, LSSkillAbilityData> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            foreach (var kv in other)
            {
                if (obj.ContainsKey(kv.Key))
                {
                    var typeNull = obj[kv.Key];
                    if (typeNull == null)
                    {
                        if (other[kv.Key] != null)
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"null", $"not null");
                    }
                    else
                    {
                        if (obj[kv.Key].GetType() != other[kv.Key]?.GetType())
                        {
                            OverwriteManager.PushErrorOverwrite($"{path}-Key:{kv.Key}", $"type:{obj[kv.Key].GetType()}", $"type:{other[kv.Key]?.GetType()}");
                        }
                        else
                        {
                            obj[kv.Key].VerifyOverwrite($"{path}-Key:{kv.Key}", other[kv.Key]);
                        }
                    }
                }
                else
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", "exist", "not exist:");
                }
            }
        }

        /// <summary>
        /// The two coordinates are compared independently. For example, (4,7) against (4,9) gives
        /// one report at "path-obj.nY" with "7" and "9".
        /// </summary>
        public static void VerifyOverwrite(this PathPos obj, string path, PathPos other)
        {
            if (obj.nX != other.nX)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nX", $"{obj.nX}", $"{other.nX}");
            }
            if (obj.nY != other.nY)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-obj.nY", $"{obj.nY}", $"{other.nY}");
            }
        }

        /// <summary>
        /// Conditions held in a list are compared by index with the three-way guard. The count
        /// check comes first, so a size difference hides all element differences.
        /// </summary>
        public static void VerifyOverwrite(this List<RunTimeBattleCondition> obj, string path, List<RunTimeBattleCondition> other)
        {
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite($"{path}", $"count:{obj.Count}", $"count:{other.Count}");
                return;
            }

            for (int i = 0; i < other.Count; i++)
            {
                var typeNull = obj[i];
                if (typeNull == null)
                {
                    if (other[i] != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"null", $"not null");
                }
                else
                {
                    if (obj[i].GetType() != other[i]?.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-[{i}]", $"type:{obj[i].GetType()}", $"type:{other[i]?.GetType()}");
                    }
                    else
                    {
                        obj[i].VerifyOverwrite($"{path}-[{i}]", other[i]);
                    }
                }
            }
        }
    }
}
