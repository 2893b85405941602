/*
 * Copies one snapshot of battle state onto another in place, so an existing object graph is made
 * to match a source without being rebuilt. Each overload handles one container or record type.
 * Dictionaries are synced by key, lists by index, fixed arrays slot by slot, and a few records
 * field by field. Nested values are copied through the element's own Overwrite or through a
 * SnapshotHelper function, and several overloads here call each other: the condition map calls the
 * inner condition dictionary overload, and sPathData calls the DirMove list overload. Every
 * overload returns its first argument after updating it, and for single-record overloads the
 * caller stores that result back.
 */
using System;
using UnityEngine;
using GFramework;
using System.Collections.Generic;
using System.Linq;
using libLockstep;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Calls such as target.Field.Overwrite(source.Field) are resolved by the static type of the
    /// field. A Dictionary&lt;int, X&gt; field therefore binds to the overload written for exactly
    /// that type, and a snapshot type with no matching overload here cannot use this route.
    /// </summary>
    public static class BattleLogicExtension
    {
        /// <summary>
        /// Makes obj hold exactly the keys of other. Entries present on both sides are updated in
        /// place, missing keys are added as fresh copies, and leftover keys are deleted. Example:
        /// obj {1,2,3} against other {2,4}: key 2 is overwritten, key 4 is created and filled, and
        /// keys 1 and 3 are removed, leaving {2,4}. Neither argument may be null, because other is
        /// enumerated and obj is queried without any check.
        /// </summary>
        static public Dictionary<int, LSCollisionCamp> Overwrite(this Dictionary<int, LSCollisionCamp> obj, Dictionary<int, LSCollisionCamp> other)
        {
            // When both arguments are the same dictionary, every entry would only be copied onto
            // itself, so the whole pass is skipped and obj comes back unchanged.
            if (obj == other) return obj;
            // _keys records each source key so the removal pass can tell which keys of obj
            // survive. Because it is a List, each Contains below is a linear scan, and the sweep
            // costs roughly keys(obj) times keys(other) comparisons.
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    // A null source value is mirrored as a null entry, not as a removal, so the
                    // key stays present in obj with a null value.
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        // Copying is done by calling Overwrite on the target object itself. An
                        // existing null slot therefore needs a new LSCollisionCamp before anything
                        // can be copied into it.
                        if (obj[items.Key] == null) obj[items.Key] = new LSCollisionCamp();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    // For a key that obj lacks, the stored value is an LSCollisionCamp built here
                    // and filled from the source, not the source's own instance.
                    var addObj = new LSCollisionCamp();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            // Keys to delete are gathered first and removed afterwards, because changing a
            // Dictionary while a foreach walks it can invalidate the enumerator.
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            // Returns the same obj instance that was passed in, so callers may chain the call or
            // ignore the result.
            return obj;
        }

        /// <summary>
        /// Uses the same key sync, but each value goes through
        /// SnapshotHelper.Overwrite_LSPlayerTeam, and the helper's return value replaces the slot.
        /// This lets the helper hand back a different object than the one it was given.
        /// </summary>
        static public Dictionary<long, LSPlayerTeam> Overwrite(this Dictionary<long, LSPlayerTeam> obj, Dictionary<long, LSPlayerTeam> other)
        {
            if (obj == other) return obj;
            List<long> _keys = new List<long>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    // Unlike the LSCollisionCamp overload, there is no null test here. A null
                    // source value is passed to the helper as it is.
                    obj[items.Key] = SnapshotHelper.Overwrite_LSPlayerTeam(obj[items.Key], other[items.Key]);
                }
                else
                {
                    // For a key new to obj, the helper is given a null target and whatever it
                    // returns is stored. Producing the new entry is therefore left entirely to the
                    // helper.
                    LSPlayerTeam addObj = null;
                    addObj = SnapshotHelper.Overwrite_LSPlayerTeam(addObj, other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<long> temp = new List<long>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Aligns obj with other by position. Shared indices are copied through the team helper,
        /// extra source items are appended, and surplus tail items are dropped. Example: with obj
        /// at 5 items and other at 3, indices 0 to 2 are rewritten and two items are removed. With
        /// obj at 2 and other at 4, indices 0 and 1 are rewritten and two items are appended.
        /// </summary>
        static public List<LSPlayerTeam> Overwrite(this List<LSPlayerTeam> obj, List<LSPlayerTeam> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                // Index i exists in obj only while i < obj.Count. Past that point the loop
                // appends, and each append raises obj.Count, so the remaining source items are
                // added in order and indices stay aligned.
                if (i < obj.Count)
                {
                    obj[i] = SnapshotHelper.Overwrite_LSPlayerTeam(obj[i], other[i]);
                }
                else
                {
                    LSPlayerTeam addObj = null;
                    addObj = SnapshotHelper.Overwrite_LSPlayerTeam(addObj, other[i]);
                    obj.Add(addObj);
                }
            }
            // This trim runs only when obj started longer than other. For equal or shorter lists,
            // the loop above has already brought the counts level.
            if (obj.Count > other.Count)
            {
                // Each pass removes one element and then steps i back, so i stays at other.Count
                // while Count shrinks. For 5 items against 3, exactly two passes run, and the loop
                // stops once Count reaches 3.
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Index-aligned sync of LSPushEntityUnit items through the record overload further down,
        /// which returns the updated value. That value is written back into obj[i], so the change
        /// lands in the list itself rather than on a temporary read out of it.
        /// </summary>
        static public List<LSPushEntityUnit> Overwrite(this List<LSPushEntityUnit> obj, List<LSPushEntityUnit> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    obj[i] = obj[i].Overwrite(other[i]);
                }
                else
                {
                    // A new item starts from default(LSPushEntityUnit) and takes its entity and
                    // both flags from the source through the record overload before it is
                    // appended.
                    LSPushEntityUnit addObj;
                    addObj = default(LSPushEntityUnit);
                    addObj = addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    // RemoveAt drops the element at position i. The i-- keeps i at other.Count, so
                    // the next pass removes whatever has shifted into that slot until the counts
                    // match.
                    obj.RemoveAt(i);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Keyed sync of sPathData values. Each value goes through the sPathData overload below,
        /// which returns the updated record, and the result replaces the entry by assignment. No
        /// null test is made on the values.
        /// </summary>
        static public Dictionary<long, sPathData> Overwrite(this Dictionary<long, sPathData> obj, Dictionary<long, sPathData> other)
        {
            if (obj == other) return obj;
            List<long> _keys = new List<long>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    obj[items.Key] = obj[items.Key].Overwrite(other[items.Key]);
                }
                else
                {
                    // A missing key starts from default(sPathData). The record overload then
                    // creates path and moveList only when the source has them.
                    sPathData addObj;
                    addObj = default(sPathData);
                    addObj = addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<long> temp = new List<long>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Keyed sync of LSScoreParam values. A null source value becomes a null entry, existing
        /// objects are overwritten in place, and new keys get a new LSScoreParam. Keys that other
        /// lacks are removed only after every source key has been handled.
        /// </summary>
        static public Dictionary<long, LSScoreParam> Overwrite(this Dictionary<long, LSScoreParam> obj, Dictionary<long, LSScoreParam> other)
        {
            if (obj == other) return obj;
            List<long> _keys = new List<long>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        // A null target slot is replaced by a new LSScoreParam first, because the
                        // copy works by calling Overwrite on the target.
                        if (obj[items.Key] == null) obj[items.Key] = new LSScoreParam();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new LSScoreParam();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            // Deleting in a separate pass over temp keeps obj unchanged while it is being
            // enumerated.
            List<long> temp = new List<long>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Keeps obj's MagicItem entries keyed exactly like other. Example: obj {5: a} against
        /// other {5: null, 6: b} leaves 5 mapped to null and 6 mapped to a new MagicItem copied
        /// from b.
        /// </summary>
        static public Dictionary<int, MagicItem> Overwrite(this Dictionary<int, MagicItem> obj, Dictionary<int, MagicItem> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new MagicItem();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    // The new entry is a MagicItem created here, so the source dictionary's object
                    // is only read from and never stored in obj.
                    var addObj = new MagicItem();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Keyed sync of FightDamageRecord values. An entry present on both sides is updated inside
        /// its existing object, so any other holder of that same object sees the new values too.
        /// </summary>
        static public Dictionary<int, FightDamageRecord> Overwrite(this Dictionary<int, FightDamageRecord> obj, Dictionary<int, FightDamageRecord> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new FightDamageRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new FightDamageRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                // Every visited source key is recorded, even when its value is null, so null
                // entries also survive the removal pass.
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Index-aligned sync of HeroDeadRecord items. A null source item nulls the matching slot,
        /// a null target slot is first given a new HeroDeadRecord, and non-null pairs are copied in
        /// place.
        /// </summary>
        static public List<HeroDeadRecord> Overwrite(this List<HeroDeadRecord> obj, List<HeroDeadRecord> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new HeroDeadRecord();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    // Appended items are new HeroDeadRecord objects filled from the source, added
                    // in source order so that index i in obj keeps matching index i in other.
                    var addObj = new HeroDeadRecord();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Position-by-position sync of LocalMoba3v3Log items. Afterwards obj.Count equals
        /// other.Count, and each slot mirrors the same slot in other, null included.
        /// </summary>
        static public List<LocalMoba3v3Log> Overwrite(this List<LocalMoba3v3Log> obj, List<LocalMoba3v3Log> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new LocalMoba3v3Log();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new LocalMoba3v3Log();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            // Example: with obj at 4 items and other at 1, three passes each remove the element at
            // index 1 as the later items shift down, ending with Count at 1.
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Keyed sync of StageBattleRecord values in three steps: update shared keys in place, add
        /// new keys as fresh copies, then drop the keys other lacks.
        /// </summary>
        static public Dictionary<int, StageBattleRecord> Overwrite(this Dictionary<int, StageBattleRecord> obj, Dictionary<int, StageBattleRecord> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new StageBattleRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new StageBattleRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            // temp collects the keys of obj that are not in _keys. When other is empty, every key
            // of obj lands here and obj ends up empty.
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Keyed sync of long counters per HitType. Values are assigned directly with no nested
        /// copy, so afterwards obj equals other key for key. Example: obj {A:3, B:1} against other
        /// {A:7} ends as {A:7}.
        /// </summary>
        static public Dictionary<HitType, long> Overwrite(this Dictionary<HitType, long> obj, Dictionary<HitType, long> other)
        {
            if (obj == other) return obj;
            List<HitType> _keys = new List<HitType>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    obj[items.Key] = other[items.Key];
                }
                else
                {
                    // A new key takes the source value as it is; there is no object to create for
                    // a long.
                    var addObj = other[items.Key];
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<HitType> temp = new List<HitType>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Index-aligned sync of DelayPhysicalEffect items. Existing objects are reused and
        /// overwritten, so entries already held elsewhere keep their identity while taking the
        /// source's values.
        /// </summary>
        static public List<DelayPhysicalEffect> Overwrite(this List<DelayPhysicalEffect> obj, List<DelayPhysicalEffect> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    // A null source item clears the slot instead of copying into it. This keeps
                    // null placeholders at the same positions as in other.
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        // A null target paired with a non-null source needs a DelayPhysicalEffect
                        // to copy into, so one is created here.
                        if (obj[i] == null) obj[i] = new DelayPhysicalEffect();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new DelayPhysicalEffect();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            // Trims any tail beyond other.Count, so items that exist only in obj do not outlive
            // the sync.
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Dictionary keyed by Type whose values are polymorphic LSComponent objects. New values
        /// are created with Activator.CreateInstance from the source value's runtime type, so the
        /// concrete subclass is kept rather than the declared base. That creation needs a public
        /// parameterless constructor on the subclass, or Activator throws.
        /// </summary>
        static public Dictionary<Type, LSComponent> Overwrite(this Dictionary<Type, LSComponent> obj, Dictionary<Type, LSComponent> other)
        {
            if (obj == other) return obj;
            List<Type> _keys = new List<Type>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        // A null target slot is rebuilt from the source value's runtime type,
                        // which can be any subclass of LSComponent, before its fields are copied.
                        if (obj[items.Key] == null) obj[items.Key] = Activator.CreateInstance(other[items.Key].GetType()) as LSComponent;
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    // The instance type comes from the value, not from the key. The key and the
                    // value's type are separate, and nothing here compares them.
                    var addObj = Activator.CreateInstance(other[items.Key].GetType()) as LSComponent;
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<Type> temp = new List<Type>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Index-aligned sync of LSComponent items built by reflection, so each created slot takes
        /// the concrete component class of the source item at the same index.
        /// </summary>
        static public List<LSComponent> Overwrite(this List<LSComponent> obj, List<LSComponent> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        // The as cast cannot yield null here: the type comes from an LSComponent
                        // value, so the created instance is always an LSComponent.
                        if (obj[i] == null) obj[i] = Activator.CreateInstance(other[i].GetType()) as LSComponent;
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[i].GetType()) as LSComponent;
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Slot-by-slot copy into a fixed array. Nothing is resized, so obj must be at least as
        /// long as other, otherwise obj[i] throws IndexOutOfRangeException. Slots of obj beyond
        /// other.Length keep whatever they held.
        /// </summary>
        static public EntityComponentData[] Overwrite(this EntityComponentData[] obj, EntityComponentData[] other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Length; i++)
            {
                if (other[i] == null)
                    obj[i] = null;
                else
                {
                    // An empty target slot gets an instance of the source element's runtime type
                    // through Activator, so each slot keeps its concrete EntityComponentData
                    // subclass.
                    if (obj[i] == null) obj[i] = Activator.CreateInstance(other[i].GetType()) as EntityComponentData;
                    obj[i].Overwrite(other[i]);
                }
            }
            return obj;
        }

        /// <summary>
        /// Keyed sync of PVPPlayerRecord values by long key. Shared keys are copied in place, new
        /// keys get a new PVPPlayerRecord, and stale keys are removed in the final pass.
        /// </summary>
        static public Dictionary<long, PVPPlayerRecord> Overwrite(this Dictionary<long, PVPPlayerRecord> obj, Dictionary<long, PVPPlayerRecord> other)
        {
            if (obj == other) return obj;
            List<long> _keys = new List<long>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new PVPPlayerRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    // The new record is built and filled before Add is called, so the entry
                    // appears in obj already holding the source's values.
                    var addObj = new PVPPlayerRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<long> temp = new List<long>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Index-aligned sync of Memento items, with the same null rule as the other list
        /// overloads: a null source item nulls the slot, and a null target slot is given a new
        /// Memento before copying.
        /// </summary>
        static public List<Memento> Overwrite(this List<Memento> obj, List<Memento> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new Memento();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new Memento();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            // Drops the items past other.Count so that obj ends with exactly as many Memento
            // entries as the source.
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Field-by-field copy of a damage record. Plain fields are assigned directly. Each
        /// reference field follows one rule: a null source nulls the target, otherwise the target
        /// container is created if missing and then filled by its own Overwrite. No identity check
        /// is made before copying.
        /// </summary>
        static public LSDamageData Overwrite(this LSDamageData obj, LSDamageData other)
        {
            // sPhysData is assigned directly, with no nested Overwrite call.
            obj.sPhysData = other.sPhysData;
            if (other.dict_sPhysData == null)
                obj.dict_sPhysData = null;
            else
            {
                // A missing dictionary is created before the int-to-AttackPhysEffect overload
                // runs, because that overload fills its target in place.
                if (obj.dict_sPhysData == null) obj.dict_sPhysData = new Dictionary<int, GameData.XplCommon.AttackPhysEffect>();
                obj.dict_sPhysData.Overwrite(other.dict_sPhysData);
            }
            if (other.sAttackPower == null)
                obj.sAttackPower = null;
            else
            {
                // SAttackPower is copied into obj's own instance, which is created here when obj
                // has none.
                if (obj.sAttackPower == null) obj.sAttackPower = new GameData.SAttackPower();
                obj.sAttackPower.Overwrite(other.sAttackPower);
            }
            obj.skillClass = other.skillClass;
            obj.nCurIndex = other.nCurIndex;
            obj.sAttackIndex = other.sAttackIndex;
            obj.nHurtBodyPercent = other.nHurtBodyPercent;
            obj.HitMaxCount = other.HitMaxCount;
            if (other.damageActives == null)
                obj.damageActives = null;
            else
            {
                // The byte array is reallocated when it is missing or has a different length, so
                // the array Overwrite that follows always copies between arrays of equal length.
                // Example: for a 4-byte source and a 6-byte target, a new 4-byte array replaces
                // the target first.
                if (obj.damageActives == null || obj.damageActives.Length != other.damageActives.Length) obj.damageActives = new byte[other.damageActives.Length];
                obj.damageActives.Overwrite(other.damageActives);
            }
            obj.nBuffID = other.nBuffID;
            obj.nSkillID = other.nSkillID;
            obj.nNoSkillAttackPower = other.nNoSkillAttackPower;
            obj.nNoSkillAttackWeight = other.nNoSkillAttackWeight;
            obj.nEntitySkillUid = other.nEntitySkillUid;
            obj.nSkillLevel = other.nSkillLevel;
            obj.nSkillSort = other.nSkillSort;
            obj.nHitAddCount = other.nHitAddCount;
            obj.nMultipleAttack = other.nMultipleAttack;
            obj.IsForbidEscape = other.IsForbidEscape;
            obj.forbidEscapeTime = other.forbidEscapeTime;
            if (other.PhysEffectDamageIndex == null)
                obj.PhysEffectDamageIndex = null;
            else
            {
                // PhysEffectDamageIndex goes through a List<int> overload. An empty list is
                // created first when obj lacks one, since the overload writes into its target.
                if (obj.PhysEffectDamageIndex == null) obj.PhysEffectDamageIndex = new List<int>();
                obj.PhysEffectDamageIndex.Overwrite(other.PhysEffectDamageIndex);
            }
            if (other.listCountInter == null)
                obj.listCountInter = null;
            else
            {
                if (obj.listCountInter == null) obj.listCountInter = new List<LSHitCountInter>();
                // Uses the List<LSHitCountInter> overload in this class, which syncs items by
                // index and trims any surplus.
                obj.listCountInter.Overwrite(other.listCountInter);
            }
            if (other.listCounHitDelaytInter == null)
                obj.listCounHitDelaytInter = null;
            else
            {
                if (obj.listCounHitDelaytInter == null) obj.listCounHitDelaytInter = new List<LSHitDelayInter>();
                // Uses the List<LSHitDelayInter> overload in this class. A fresh empty list lets
                // every source item be appended as a new copy.
                obj.listCounHitDelaytInter.Overwrite(other.listCounHitDelaytInter);
            }
            obj.skillKind = other.skillKind;
            obj.bAutoClear = other.bAutoClear;
            obj.nHurtInterval = other.nHurtInterval;
            obj.nHitDelayFrame = other.nHitDelayFrame;
            obj.nAttackerPosX = other.nAttackerPosX;
            obj.bUniqueAttMaxThrow = other.bUniqueAttMaxThrow;
            obj.bGroundAttack = other.bGroundAttack;
            if (other.comboAdd_executed == null)
                obj.comboAdd_executed = null;
            else
            {
                // Follows the same length-matching rule as damageActives: a missing or differently
                // sized array is replaced by a new one of the source's length before the bytes are
                // copied.
                if (obj.comboAdd_executed == null || obj.comboAdd_executed.Length != other.comboAdd_executed.Length) obj.comboAdd_executed = new byte[other.comboAdd_executed.Length];
                obj.comboAdd_executed.Overwrite(other.comboAdd_executed);
            }
            if (other.dicHitAddEnergy == null)
                obj.dicHitAddEnergy = null;
            else
            {
                if (obj.dicHitAddEnergy == null) obj.dicHitAddEnergy = new Dictionary<long, int>();
                // Per-key energy is synced through the Dictionary<long, int> overload.
                // HitAddEngergyTotal is then assigned separately, so the total is whatever the
                // source held and is not recomputed from the map.
                obj.dicHitAddEnergy.Overwrite(other.dicHitAddEnergy);
            }
            obj.HitAddEngergyTotal = other.HitAddEngergyTotal;
            if (other.dicHitAddBlueEnergy == null)
                obj.dicHitAddBlueEnergy = null;
            else
            {
                if (obj.dicHitAddBlueEnergy == null) obj.dicHitAddBlueEnergy = new Dictionary<long, int>();
                // The blue-energy map and its total are handled like the energy pair above: the
                // map is synced first, then the stored total is copied as it is.
                obj.dicHitAddBlueEnergy.Overwrite(other.dicHitAddBlueEnergy);
            }
            obj.HitAddBlueEngergyTotal = other.HitAddBlueEngergyTotal;
            if (other.twinkleData == null)
                obj.twinkleData = null;
            else
            {
                if (obj.twinkleData == null) obj.twinkleData = new GameData.STwinkleData();
                // STwinkleData is copied into obj's own instance, which is created when missing. A
                // null source clears it instead.
                obj.twinkleData.Overwrite(other.twinkleData);
            }
            return obj;
        }

        /// <summary>
        /// Keyed sync of LSSkillLogicBase values created by reflection. A new entry takes the
        /// concrete class of the source value, which needs a parameterless constructor on that
        /// class.
        /// </summary>
        static public Dictionary<int, LSSkillLogicBase> Overwrite(this Dictionary<int, LSSkillLogicBase> obj, Dictionary<int, LSSkillLogicBase> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        // Rebuilding a null slot from the source's runtime type means the slot can
                        // come back as a different subclass than any object it held before.
                        if (obj[items.Key] == null) obj[items.Key] = Activator.CreateInstance(other[items.Key].GetType()) as LSSkillLogicBase;
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[items.Key].GetType()) as LSSkillLogicBase;
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }

        /// <summary>
        /// Index-aligned sync of LSSkillAbility items. Newly created items take the source item's
        /// runtime type through Activator, and existing items are copied in place.
        /// </summary>
        static public List<LSSkillAbility> Overwrite(this List<LSSkillAbility> obj, List<LSSkillAbility> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = Activator.CreateInstance(other[i].GetType()) as LSSkillAbility;
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[i].GetType()) as LSSkillAbility;
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            // Trimming to other.Count runs last, after every shared index has been copied.
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of LSBuffInstanceData values. Entries are updated in place, new keys get a
        /// new LSBuffInstanceData, and keys absent from other are removed.
        /// </summary>
        static public Dictionary<int, LSBuffInstanceData> Overwrite(this Dictionary<int, LSBuffInstanceData> obj, Dictionary<int, LSBuffInstanceData> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new LSBuffInstanceData();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new LSBuffInstanceData();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of BuffResistInfo values. The BuffResistInfo overload in this class returns
        /// the updated record, and the result is assigned back to the entry. No null handling is
        /// applied to the values.
        /// </summary>
        static public Dictionary<int, BuffResistInfo> Overwrite(this Dictionary<int, BuffResistInfo> obj, Dictionary<int, BuffResistInfo> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    obj[items.Key] = obj[items.Key].Overwrite(other[items.Key]);
                }
                else
                {
                    // A missing key starts from default(BuffResistInfo) and takes all five fields
                    // from the source before it is added.
                    BuffResistInfo addObj;
                    addObj = default(BuffResistInfo);
                    addObj = addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Two-level sync. For each condition define, the inner int-keyed dictionary is created
        /// when missing and synced with the Dictionary&lt;int, RunTimeBattleCondition&gt; overload,
        /// which also removes inner keys the source lacks. Example: obj {D: {1,2}} against other
        /// {D: {2,3}} leaves D mapped to {2,3}, with 2 updated in place and 1 dropped.
        /// </summary>
        static public Dictionary<LSBattleConditionDefine, Dictionary<int, RunTimeBattleCondition>> Overwrite(this Dictionary<LSBattleConditionDefine, Dictionary<int, RunTimeBattleCondition>> obj, Dictionary<LSBattleConditionDefine, Dictionary<int, RunTimeBattleCondition>> other)
        {
            if (obj == other) return obj;
            List<LSBattleConditionDefine> _keys = new List<LSBattleConditionDefine>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new Dictionary<int, RunTimeBattleCondition>();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    // A define new to obj gets an empty inner dictionary, and the inner overload
                    // fills it entry by entry with new RunTimeBattleCondition copies.
                    var addObj = new Dictionary<int, RunTimeBattleCondition>();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<LSBattleConditionDefine> temp = new List<LSBattleConditionDefine>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of RunTimeConditionActionContainer values by int key. Each container is
        /// overwritten through its own Overwrite, and stale keys are removed at the end.
        /// </summary>
        static public Dictionary<int, RunTimeConditionActionContainer> Overwrite(this Dictionary<int, RunTimeConditionActionContainer> obj, Dictionary<int, RunTimeConditionActionContainer> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new RunTimeConditionActionContainer();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new RunTimeConditionActionContainer();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Record copy. entity goes through SnapshotHelper.Overwrite_LSEntity and the helper's
        /// result is stored, while the two flags are assigned directly. The updated value is
        /// returned, and the LSPushEntityUnit list overload writes it back into the slot.
        /// </summary>
        static public LSPushEntityUnit Overwrite(this LSPushEntityUnit obj, LSPushEntityUnit other)
        {
            obj.entity = SnapshotHelper.Overwrite_LSEntity(obj.entity, other.entity);
            obj.bInPath = other.bInPath;
            obj.bPathOK = other.bPathOK;
             return obj;
        }
        
        /// <summary>
        /// path and moveList follow the null rule: a null in the source clears the target,
        /// otherwise the target is created if missing and then filled. The updated record is
        /// returned for the caller to store.
        /// </summary>
        static public sPathData Overwrite(this sPathData obj, sPathData other)
        {
            if (other.path == null)
                obj.path = null;
            else
            {
                // A PathResult is created only when the target has none, and the existing one is
                // reused otherwise.
                if (obj.path == null) obj.path = new PathResult();
                obj.path.Overwrite(other.path);
            }
            if (other.moveList == null)
                obj.moveList = null;
            else
            {
                // moveList goes through the List<DirMove> overload in this class, which stores
                // each returned DirMove back into its slot.
                if (obj.moveList == null) obj.moveList = new List<DirMove>();
                obj.moveList.Overwrite(other.moveList);
            }
             return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of LSHitCountInter items, reached from the damage record copy. Null
        /// items are mirrored, and non-null items are copied into existing or newly created
        /// objects.
        /// </summary>
        static public List<LSHitCountInter> Overwrite(this List<LSHitCountInter> obj, List<LSHitCountInter> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new LSHitCountInter();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new LSHitCountInter();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            // Trims obj down to other.Count, so the hit-count list ends the same length as the
            // source.
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of LSHitDelayInter items, reached from the damage record copy. It
        /// grows or shrinks obj to match, which the array overload for the same type does not do.
        /// </summary>
        static public List<LSHitDelayInter> Overwrite(this List<LSHitDelayInter> obj, List<LSHitDelayInter> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new LSHitDelayInter();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new LSHitDelayInter();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Copies five plain fields, including resistTimes and resistTimesMax. A synced entry
        /// therefore continues from the source's resist count, not from its own. The result is
        /// returned for the caller to store.
        /// </summary>
        static public BuffResistInfo Overwrite(this BuffResistInfo obj, BuffResistInfo other)
        {
            obj.buffID = other.buffID;
            obj.type = other.type;
            obj.resistOKAddBuff = other.resistOKAddBuff;
            obj.resistTimesMax = other.resistTimesMax;
            obj.resistTimes = other.resistTimes;
             return obj;
        }
        
        /// <summary>
        /// Keyed sync of RunTimeBattleCondition values, also used by the two-level condition
        /// overload for each inner map. Shared keys are copied in place, and keys missing from
        /// other are removed.
        /// </summary>
        static public Dictionary<int, RunTimeBattleCondition> Overwrite(this Dictionary<int, RunTimeBattleCondition> obj, Dictionary<int, RunTimeBattleCondition> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new RunTimeBattleCondition();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new RunTimeBattleCondition();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of DirMove items. Each slot is overwritten through the DirMove
        /// overload and the returned value is assigned back, so the change lands in the list
        /// itself.
        /// </summary>
        static public List<DirMove> Overwrite(this List<DirMove> obj, List<DirMove> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    obj[i] = obj[i].Overwrite(other[i]);
                }
                else
                {
                    // A new item starts from default(DirMove) and takes its direction, position,
                    // timing and velocity from the source before it is appended.
                    DirMove addObj;
                    addObj = default(DirMove);
                    addObj = addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    // RemoveAt with the i-- keeps removing at index other.Count until the list is
                    // no longer longer than the source.
                    obj.RemoveAt(i);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// vecDir and vecPos are passed to their own Overwrite, and the results are assigned back,
        /// matching the store-back pattern used for the records here. The timing and velocity
        /// fields are plain assignments.
        /// </summary>
        static public DirMove Overwrite(this DirMove obj, DirMove other)
        {
            obj.vecDir = obj.vecDir.Overwrite(other.vecDir);
            obj.timeX = other.timeX;
            obj.timeZ = other.timeZ;
            obj.vecPos = obj.vecPos.Overwrite(other.vecPos);
            obj.velX = other.velX;
            obj.velY = other.velY;
             return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of LSCollisionBox items. Existing boxes are reused and overwritten,
        /// new ones are created for extra source items, and the tail is trimmed.
        /// </summary>
        static public List<LSCollisionBox> Overwrite(this List<LSCollisionBox> obj, List<LSCollisionBox> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new LSCollisionBox();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new LSCollisionBox();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of PlayerBattleRecord values by long key. Records shared by both sides keep
        /// their object identity in obj, while their contents come from other.
        /// </summary>
        static public Dictionary<long, PlayerBattleRecord> Overwrite(this Dictionary<long, PlayerBattleRecord> obj, Dictionary<long, PlayerBattleRecord> other)
        {
            if (obj == other) return obj;
            List<long> _keys = new List<long>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new PlayerBattleRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new PlayerBattleRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<long> temp = new List<long>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of MonsterBattleRecord values by int key, with null source values kept as
        /// null entries and absent keys removed.
        /// </summary>
        static public Dictionary<int, MonsterBattleRecord> Overwrite(this Dictionary<int, MonsterBattleRecord> obj, Dictionary<int, MonsterBattleRecord> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new MonsterBattleRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new MonsterBattleRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of LSBuffBaseSystem items created through Activator from the source's
        /// runtime type, so each new slot holds the same buff system subclass as the source.
        /// </summary>
        static public List<LSBuffBaseSystem> Overwrite(this List<LSBuffBaseSystem> obj, List<LSBuffBaseSystem> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = Activator.CreateInstance(other[i].GetType()) as LSBuffBaseSystem;
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[i].GetType()) as LSBuffBaseSystem;
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of LSHitContext items. After it, obj has one entry per source entry,
        /// each either null or an object holding the source's values.
        /// </summary>
        static public List<LSHitContext> Overwrite(this List<LSHitContext> obj, List<LSHitContext> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new LSHitContext();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new LSHitContext();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of PassiveSkill items. A null target slot is given a new PassiveSkill
        /// before copying, so no source object is placed into obj.
        /// </summary>
        static public List<PassiveSkill> Overwrite(this List<PassiveSkill> obj, List<PassiveSkill> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new PassiveSkill();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new PassiveSkill();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of BeHitInfo records. The BeHitInfo overload returns the updated
        /// value, which is written back into obj[i]. Items are never null-tested here.
        /// </summary>
        static public List<BeHitInfo> Overwrite(this List<BeHitInfo> obj, List<BeHitInfo> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    obj[i] = obj[i].Overwrite(other[i]);
                }
                else
                {
                    // A new item starts from default(BeHitInfo) and takes its four fields from the
                    // source.
                    BeHitInfo addObj;
                    addObj = default(BeHitInfo);
                    addObj = addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.RemoveAt(i);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of BuffInstance values by int key. Entries present on both sides are
        /// overwritten in place, and entries only in obj are deleted after the copy.
        /// </summary>
        static public Dictionary<int, BuffInstance> Overwrite(this Dictionary<int, BuffInstance> obj, Dictionary<int, BuffInstance> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new BuffInstance();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new BuffInstance();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// List form of the BuffInstance sync, aligned by index. Null items are mirrored, and the
        /// list is trimmed to the source's length.
        /// </summary>
        static public List<BuffInstance> Overwrite(this List<BuffInstance> obj, List<BuffInstance> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new BuffInstance();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new BuffInstance();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of ComboState values by plain assignment. There is no nested Overwrite call
        /// and no object creation; each entry just takes the source value.
        /// </summary>
        static public Dictionary<int, ComboState> Overwrite(this Dictionary<int, ComboState> obj, Dictionary<int, ComboState> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    obj[items.Key] = other[items.Key];
                }
                else
                {
                    var addObj = other[items.Key];
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of ChangeSkillInfo items. Each target item is filled through its own
        /// Overwrite, and items past the source length are removed.
        /// </summary>
        static public List<ChangeSkillInfo> Overwrite(this List<ChangeSkillInfo> obj, List<ChangeSkillInfo> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new ChangeSkillInfo();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new ChangeSkillInfo();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of sLSChildMissileHurtMember items, using the same create-if-null
        /// then copy-in-place steps as the other list overloads.
        /// </summary>
        static public List<sLSChildMissileHurtMember> Overwrite(this List<sLSChildMissileHurtMember> obj, List<sLSChildMissileHurtMember> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new sLSChildMissileHurtMember();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new sLSChildMissileHurtMember();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of LSAbilityList items. A new LSAbilityList is created for each slot
        /// obj lacks, and the surplus tail is dropped.
        /// </summary>
        static public List<LSAbilityList> Overwrite(this List<LSAbilityList> obj, List<LSAbilityList> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new LSAbilityList();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new LSAbilityList();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of LSAnimator values by string key. _keys.Contains compares strings with
        /// their default equality, and the removal pass uses that comparison to pick the stale
        /// keys.
        /// </summary>
        static public Dictionary<string, LSAnimator> Overwrite(this Dictionary<string, LSAnimator> obj, Dictionary<string, LSAnimator> other)
        {
            if (obj == other) return obj;
            List<string> _keys = new List<string>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new LSAnimator();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new LSAnimator();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<string> temp = new List<string>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of LSEntity values through SnapshotHelper.Overwrite_LSEntity. The helper's
        /// result always replaces the slot, and null values get no special handling here.
        /// </summary>
        static public Dictionary<int, LSEntity> Overwrite(this Dictionary<int, LSEntity> obj, Dictionary<int, LSEntity> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    obj[items.Key] = SnapshotHelper.Overwrite_LSEntity(obj[items.Key], other[items.Key]);
                }
                else
                {
                    // For a key new to obj, the helper receives a null target, and the entity it
                    // returns is what gets added.
                    LSEntity addObj = null;
                    addObj = SnapshotHelper.Overwrite_LSEntity(addObj, other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of lists of StandBeHitInfo. Each inner list is created when missing and then
        /// synced by the List&lt;StandBeHitInfo&gt; overload in this class, which matches its
        /// length to the source list.
        /// </summary>
        static public Dictionary<long, List<StandBeHitInfo>> Overwrite(this Dictionary<long, List<StandBeHitInfo>> obj, Dictionary<long, List<StandBeHitInfo>> other)
        {
            if (obj == other) return obj;
            List<long> _keys = new List<long>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new List<StandBeHitInfo>();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new List<StandBeHitInfo>();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<long> temp = new List<long>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of BehaviorDataBase values by Type. New values are created from the source
        /// value's runtime type, so derived behavior data keeps its concrete class.
        /// </summary>
        static public Dictionary<Type, BehaviorDataBase> Overwrite(this Dictionary<Type, BehaviorDataBase> obj, Dictionary<Type, BehaviorDataBase> other)
        {
            if (obj == other) return obj;
            List<Type> _keys = new List<Type>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = Activator.CreateInstance(other[items.Key].GetType()) as BehaviorDataBase;
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[items.Key].GetType()) as BehaviorDataBase;
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<Type> temp = new List<Type>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Fixed-length array copy of BehaviorDataBase items. obj must be at least other.Length
        /// long, and its extra slots are left untouched.
        /// </summary>
        static public BehaviorDataBase[] Overwrite(this BehaviorDataBase[] obj, BehaviorDataBase[] other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Length; i++)
            {
                if (other[i] == null)
                    obj[i] = null;
                else
                {
                    // An empty slot is filled with a new instance of the source item's runtime
                    // type before the copy, so Overwrite always has a target object to call on.
                    if (obj[i] == null) obj[i] = Activator.CreateInstance(other[i].GetType()) as BehaviorDataBase;
                    obj[i].Overwrite(other[i]);
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of LSState values by int key. New states take the concrete class of the
        /// source state through Activator, and existing states are overwritten in place.
        /// </summary>
        static public Dictionary<int, LSState> Overwrite(this Dictionary<int, LSState> obj, Dictionary<int, LSState> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = Activator.CreateInstance(other[items.Key].GetType()) as LSState;
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[items.Key].GetType()) as LSState;
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of LSSkillAbilityData values by Type. The created instance type comes from
        /// the source value, so the entry keeps the same subclass as the source.
        /// </summary>
        static public Dictionary<Type, LSSkillAbilityData> Overwrite(this Dictionary<Type, LSSkillAbilityData> obj, Dictionary<Type, LSSkillAbilityData> other)
        {
            if (obj == other) return obj;
            List<Type> _keys = new List<Type>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = Activator.CreateInstance(other[items.Key].GetType()) as LSSkillAbilityData;
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[items.Key].GetType()) as LSSkillAbilityData;
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<Type> temp = new List<Type>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of LSBaseSkill values by int key. Skills are created through Activator from
        /// the source skill's runtime type when obj lacks them.
        /// </summary>
        static public Dictionary<int, LSBaseSkill> Overwrite(this Dictionary<int, LSBaseSkill> obj, Dictionary<int, LSBaseSkill> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = Activator.CreateInstance(other[items.Key].GetType()) as LSBaseSkill;
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[items.Key].GetType()) as LSBaseSkill;
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of PVPHeroRecord values by int key. Null sources become null entries, and
        /// keys missing from other are removed at the end.
        /// </summary>
        static public Dictionary<int, PVPHeroRecord> Overwrite(this Dictionary<int, PVPHeroRecord> obj, Dictionary<int, PVPHeroRecord> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new PVPHeroRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new PVPHeroRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Copies a fight result. winner, loser and replacer each go through
        /// SnapshotHelper.Overwrite_LSEntity with the result stored, so their null handling is left
        /// to the helper. The remaining flags and counts are plain assignments.
        /// </summary>
        static public sFightResult Overwrite(this sFightResult obj, sFightResult other)
        {
            obj.winner = SnapshotHelper.Overwrite_LSEntity(obj.winner, other.winner);
            obj.loser = SnapshotHelper.Overwrite_LSEntity(obj.loser, other.loser);
            obj.replacer = SnapshotHelper.Overwrite_LSEntity(obj.replacer, other.replacer);
            obj.allyWin = other.allyWin;
            obj.allOver = other.allOver;
            obj.reson = other.reson;
            obj.allyAliveHeroNum = other.allyAliveHeroNum;
            obj.enemyAliveHeroNum = other.enemyAliveHeroNum;
             return obj;
        }
        
        /// <summary>
        /// Keyed sync of BuffUseEff values by string key. Each shared entry is overwritten through
        /// its own Overwrite, and new keys get a new BuffUseEff.
        /// </summary>
        static public Dictionary<string, BuffUseEff> Overwrite(this Dictionary<string, BuffUseEff> obj, Dictionary<string, BuffUseEff> other)
        {
            if (obj == other) return obj;
            List<string> _keys = new List<string>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new BuffUseEff();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new BuffUseEff();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<string> temp = new List<string>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of RunTimeConditionActionCell items. After it, the action list has
        /// the source's length and holds its own copies at each index.
        /// </summary>
        static public List<RunTimeConditionActionCell> Overwrite(this List<RunTimeConditionActionCell> obj, List<RunTimeConditionActionCell> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new RunTimeConditionActionCell();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new RunTimeConditionActionCell();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Fixed-length copy of PathPos values. Each returned PathPos is assigned back into obj[i],
        /// and obj must be at least as long as other because the array is never resized.
        /// </summary>
        static public PathPos[] Overwrite(this PathPos[] obj, PathPos[] other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Length; i++)
            {
                obj[i] = obj[i].Overwrite(other[i]);
            }
             return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of ComboSkillRecord items, with null items mirrored and the list
        /// trimmed to the source count.
        /// </summary>
        static public List<ComboSkillRecord> Overwrite(this List<ComboSkillRecord> obj, List<ComboSkillRecord> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new ComboSkillRecord();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new ComboSkillRecord();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of wayPoint items. A new wayPoint is created for each null target
        /// slot or extra source item before copying.
        /// </summary>
        static public List<wayPoint> Overwrite(this List<wayPoint> obj, List<wayPoint> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new wayPoint();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new wayPoint();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of BehaviorSystemBase items created through Activator from each
        /// source item's runtime type, so the concrete system class is kept.
        /// </summary>
        static public List<BehaviorSystemBase> Overwrite(this List<BehaviorSystemBase> obj, List<BehaviorSystemBase> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = Activator.CreateInstance(other[i].GetType()) as BehaviorSystemBase;
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[i].GetType()) as BehaviorSystemBase;
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Fixed-length copy of an LSHitDelayInter array. Unlike the list overload, it neither
        /// grows nor trims obj, so obj must be at least as long as other.
        /// </summary>
        static public LSHitDelayInter[] Overwrite(this LSHitDelayInter[] obj, LSHitDelayInter[] other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Length; i++)
            {
                if (other[i] == null)
                    obj[i] = null;
                else
                {
                    // Empty slots get a new LSHitDelayInter before copying, and existing objects
                    // are reused in place.
                    if (obj[i] == null) obj[i] = new LSHitDelayInter();
                    obj[i].Overwrite(other[i]);
                }
            }
            return obj;
        }

        /// <summary>
        /// Copies the four recovery fields as plain assignments and returns the updated value for
        /// the caller to store.
        /// </summary>
        static public BackRecover Overwrite(this BackRecover obj, BackRecover other)
        {
            obj.isRecover = other.isRecover;
            obj.slowDownMut = other.slowDownMut;
            obj.slowDownTime = other.slowDownTime;
            obj.frequency = other.frequency;
             return obj;
        }

        /// <summary>
        /// Index-aligned sync of DelayEnterStruct items. Items are created with new, filled through
        /// their own Overwrite, and trimmed to the source length.
        /// </summary>
        static public List<DelayEnterStruct> Overwrite(this List<DelayEnterStruct> obj, List<DelayEnterStruct> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new DelayEnterStruct();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new DelayEnterStruct();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Index-aligned sync of ActingAttackBoxLayer items, reusing existing layer objects and
        /// creating new ones only for null slots or extra source items.
        /// </summary>
        static public List<ActingAttackBoxLayer> Overwrite(this List<ActingAttackBoxLayer> obj, List<ActingAttackBoxLayer> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new ActingAttackBoxLayer();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new ActingAttackBoxLayer();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Index-aligned sync of ActingAnimation items. The tail beyond other.Count is removed so
        /// the animation list matches the source exactly.
        /// </summary>
        static public List<ActingAnimation> Overwrite(this List<ActingAnimation> obj, List<ActingAnimation> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new ActingAnimation();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new ActingAnimation();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Copies the four BeHitInfo fields as plain assignments. The list overload for BeHitInfo
        /// stores the returned value back into each slot.
        /// </summary>
        static public BeHitInfo Overwrite(this BeHitInfo obj, BeHitInfo other)
        {
            obj.nAttackerId = other.nAttackerId;
            obj.nTemplateId = other.nTemplateId;
            obj.nTypeId = other.nTypeId;
            obj.nNum = other.nNum;
             return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of StandBeHitInfo items, also called for each inner list of the
        /// long-keyed StandBeHitInfo map.
        /// </summary>
        static public List<StandBeHitInfo> Overwrite(this List<StandBeHitInfo> obj, List<StandBeHitInfo> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new StandBeHitInfo();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new StandBeHitInfo();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Copies nX and nY and returns the updated position. The PathPos array overload assigns
        /// that result back into the array.
        /// </summary>
        static public PathPos Overwrite(this PathPos obj, PathPos other)
        {
            obj.nX = other.nX;
            obj.nY = other.nY;
             return obj;
        }
        
        /// <summary>
        /// Keyed sync of HeroBattleRecord values by int key. Shared records are overwritten in
        /// place, and keys absent from other are removed after the copy.
        /// </summary>
        static public Dictionary<int, HeroBattleRecord> Overwrite(this Dictionary<int, HeroBattleRecord> obj, Dictionary<int, HeroBattleRecord> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new HeroBattleRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new HeroBattleRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of SkillBattleRecord values by int key, keeping null source values as null
        /// entries.
        /// </summary>
        static public Dictionary<int, SkillBattleRecord> Overwrite(this Dictionary<int, SkillBattleRecord> obj, Dictionary<int, SkillBattleRecord> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new SkillBattleRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new SkillBattleRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of BeAttackRecord values by int key. A long-keyed overload for the same
        /// record type follows, and the static key type of the dictionary decides which one runs.
        /// </summary>
        static public Dictionary<int, BeAttackRecord> Overwrite(this Dictionary<int, BeAttackRecord> obj, Dictionary<int, BeAttackRecord> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new BeAttackRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new BeAttackRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Long-keyed form of the BeAttackRecord sync. Every entry in obj not keyed in other is
        /// deleted in the final pass.
        /// </summary>
        static public Dictionary<long, BeAttackRecord> Overwrite(this Dictionary<long, BeAttackRecord> obj, Dictionary<long, BeAttackRecord> other)
        {
            if (obj == other) return obj;
            List<long> _keys = new List<long>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new BeAttackRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new BeAttackRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<long> temp = new List<long>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of BeAttackBuffRecord values by int key, creating a new record for each key
        /// obj lacks.
        /// </summary>
        static public Dictionary<int, BeAttackBuffRecord> Overwrite(this Dictionary<int, BeAttackBuffRecord> obj, Dictionary<int, BeAttackBuffRecord> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new BeAttackBuffRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new BeAttackBuffRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of LSAnimationLayer items. Layers at shared indices are overwritten
        /// in place, so their object identity in obj is kept.
        /// </summary>
        static public List<LSAnimationLayer> Overwrite(this List<LSAnimationLayer> obj, List<LSAnimationLayer> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new LSAnimationLayer();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new LSAnimationLayer();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// List form of the RunTimeBattleCondition sync, aligned by index rather than by key, with
        /// the surplus tail trimmed.
        /// </summary>
        static public List<RunTimeBattleCondition> Overwrite(this List<RunTimeBattleCondition> obj, List<RunTimeBattleCondition> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new RunTimeBattleCondition();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new RunTimeBattleCondition();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of IPCondition items. New items are created through Activator from
        /// the source item's runtime type, which needs a parameterless constructor.
        /// </summary>
        static public List<IPCondition> Overwrite(this List<IPCondition> obj, List<IPCondition> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = Activator.CreateInstance(other[i].GetType()) as IPCondition;
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[i].GetType()) as IPCondition;
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

        /// <summary>
        /// Index-aligned sync of IPEffect items, created by reflection so that each slot keeps the
        /// concrete effect class of the source.
        /// </summary>
        static public List<IPEffect> Overwrite(this List<IPEffect> obj, List<IPEffect> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = Activator.CreateInstance(other[i].GetType()) as IPEffect;
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[i].GetType()) as IPEffect;
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of LSBuffComponent values by Type. New components take the runtime type of
        /// the source value, not the key.
        /// </summary>
        static public Dictionary<Type, LSBuffComponent> Overwrite(this Dictionary<Type, LSBuffComponent> obj, Dictionary<Type, LSBuffComponent> other)
        {
            if (obj == other) return obj;
            List<Type> _keys = new List<Type>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = Activator.CreateInstance(other[items.Key].GetType()) as LSBuffComponent;
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = Activator.CreateInstance(other[items.Key].GetType()) as LSBuffComponent;
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<Type> temp = new List<Type>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Keyed sync of BeAttackSkillRecord values by int key. Stale keys are gathered into temp
        /// and removed after the copy loop finishes.
        /// </summary>
        static public Dictionary<int, BeAttackSkillRecord> Overwrite(this Dictionary<int, BeAttackSkillRecord> obj, Dictionary<int, BeAttackSkillRecord> other)
        {
            if (obj == other) return obj;
            List<int> _keys = new List<int>();
            foreach (var items in other)
            {
                if (obj.ContainsKey(items.Key))
                {
                    if (other[items.Key] == null)
                        obj[items.Key] = null;
                    else
                    {
                        if (obj[items.Key] == null) obj[items.Key] = new BeAttackSkillRecord();
                        obj[items.Key].Overwrite(other[items.Key]);
                    }
                }
                else
                {
                    var addObj = new BeAttackSkillRecord();
                    addObj.Overwrite(other[items.Key]);
                    obj.Add(items.Key, addObj);
                }
                _keys.Add(items.Key);
            }
            List<int> temp = new List<int>();
            foreach (var items in obj)
            {
                if (!_keys.Contains(items.Key))
                {
                    temp.Add(items.Key);
                }
            }
            foreach (var items in temp)
            {
                obj.Remove(items);
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of DecreaseData items. Null items are mirrored, and the list ends
        /// with the source's length.
        /// </summary>
        static public List<DecreaseData> Overwrite(this List<DecreaseData> obj, List<DecreaseData> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new DecreaseData();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new DecreaseData();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }
        
        /// <summary>
        /// Index-aligned sync of AttrExchange items. Existing items are reused, new ones are
        /// created with new for extra source items, and surplus items are trimmed from the tail.
        /// </summary>
        static public List<AttrExchange> Overwrite(this List<AttrExchange> obj, List<AttrExchange> other)
        {
            if (obj == other) return obj;
            for (int i = 0; i < other.Count; i++)
            {
                if (i < obj.Count)
                {
                    if (other[i] == null)
                        obj[i] = null;
                    else
                    {
                        if (obj[i] == null) obj[i] = new AttrExchange();
                        obj[i].Overwrite(other[i]);
                    }
                }
                else
                {
                    var addObj = new AttrExchange();
                    addObj.Overwrite(other[i]);
                    obj.Add(addObj);
                }
            }
            if (obj.Count > other.Count)
            {
                for (int i = other.Count; i < obj.Count; i++)
                {
                    obj.Remove(obj[i]);
                    i--;
                }
            }
            return obj;
        }

    }
}
