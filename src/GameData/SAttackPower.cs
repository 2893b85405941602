/*
 * Holds the values of one damage entry of a skill. Overwrite makes this object match another. It
 * copies the scalars, builds its own refDamage, buff list and magic weapon attributes, and shares
 * dictItemDamageData. VerifyOverwrite then compares a subset of fields with another instance and
 * reports each difference to OverwriteManager. Clear returns a new zeroed object each time.
 */
using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// The attack power of one damage entry of a skill: energy gains, weights, hit count and the
    /// damage values it deals.
    /// </summary>
    public class SAttackPower
    {
        public string strName;
        /// <summary>Damage in thousandths of the attacker's max HP; 0 for none.</summary>
        public int PercentDamage_MaxHp;
        public int nAddHitEnergy;
        public int nAddHitEnergyMax;
        public int nAddBeHitEnergy;
        public int nAddBeHitEnergyMax;
        public int nAddHitBlueEnergy;
        public int nAddHitBlueEnergyMax;
        public int nHurtBodyValue;
        public int nHurtProtectPoint;
        /// <summary>Number of hits.</summary>
        public byte nDataCount;
        public int nDamageWeight;
        public int nHealWeight;
        public int nHitScore;
        public int nComboGravValue;
        public eSkillDamageType skillDamageType;
        public DamageEx refDamage;
        /// <summary>Buffs the hit adds; empty, never null (LSAttribute.MakeAttackData copies it).</summary>
        public List<int> buffIDList = new List<int>();
        public Dictionary<int, int> dictItemDamageData;
        public int copyItemFiveElement;
        public int nMagicItemId;
        public Dictionary<AttrID, int> magicWeaponAttrDic;

        /// <summary>A new attack power with every value 0 (a fresh object each time).</summary>
        public static SAttackPower Clear
        {
            // Because the object is new each time, a caller may change the result without touching
            // any instance held elsewhere.
            get { return new SAttackPower(); }
        }

        public void Overwrite(SAttackPower other)
        {
            strName = other.strName;
            PercentDamage_MaxHp = other.PercentDamage_MaxHp;
            nAddHitEnergy = other.nAddHitEnergy;
            nAddHitEnergyMax = other.nAddHitEnergyMax;
            nAddBeHitEnergy = other.nAddBeHitEnergy;
            nAddBeHitEnergyMax = other.nAddBeHitEnergyMax;
            nAddHitBlueEnergy = other.nAddHitBlueEnergy;
            nAddHitBlueEnergyMax = other.nAddHitBlueEnergyMax;
            nHurtBodyValue = other.nHurtBodyValue;
            nHurtProtectPoint = other.nHurtProtectPoint;
            nDataCount = other.nDataCount;
            nDamageWeight = other.nDamageWeight;
            nHealWeight = other.nHealWeight;
            nHitScore = other.nHitScore;
            nComboGravValue = other.nComboGravValue;
            skillDamageType = other.skillDamageType;
            copyItemFiveElement = other.copyItemFiveElement;
            nMagicItemId = other.nMagicItemId;
            // This dictionary is shared by reference, so an edit through either object is seen by
            // both.
            dictItemDamageData = other.dictItemDamageData;
            // A null source clears refDamage; otherwise a new DamageEx is built, so the two
            // objects never share one damage object or its dictionary.
            if (other.refDamage == null)
                refDamage = null;
            else
            {
                refDamage = new DamageEx();
                refDamage.eEleType = other.refDamage.eEleType;
                // Each entry is rebuilt as a new SectionAttrValue from nValue and nSection, so
                // later changes to the source entries do not reach this copy. The indexer
                // assignment replaces a key that is already present rather than adding it twice.
                foreach (KeyValuePair<int, SectionAttrValue> kv in other.refDamage.dictAttr)
                    refDamage.dictAttr[kv.Key] = new SectionAttrValue { nValue = kv.Value.nValue, nSection = kv.Value.nSection };
            }
            // A null source list stays null here; otherwise the copy is a new list with the same
            // ids in the same order.
            buffIDList = other.buffIDList == null ? null : new List<int>(other.buffIDList);
            magicWeaponAttrDic = other.magicWeaponAttrDic == null ? null : new Dictionary<AttrID, int>(other.magicWeaponAttrDic);
        }

        /// <summary>
        /// Only strName, PercentDamage_MaxHp, nDataCount, the damage and heal weights, the damage
        /// type, element, magic item id and refDamage are compared. Energy gains, hurt values,
        /// score, combo value, buff list and both dictionaries are not compared. Each mismatch is
        /// pushed with key path + "-" + field name, this object's value first and then the other's.
        /// For example, path "atk" with nDataCount 3 against 2 pushes "atk-nDataCount", "3", "2".
        /// </summary>
        public void VerifyOverwrite(string path, SAttackPower other)
        {
            if (strName != other.strName) OverwriteManager.PushErrorOverwrite($"{path}-strName", strName, other.strName);
            if (PercentDamage_MaxHp != other.PercentDamage_MaxHp) OverwriteManager.PushErrorOverwrite($"{path}-PercentDamage_MaxHp", PercentDamage_MaxHp.ToString(), other.PercentDamage_MaxHp.ToString());
            if (nDataCount != other.nDataCount) OverwriteManager.PushErrorOverwrite($"{path}-nDataCount", nDataCount.ToString(), other.nDataCount.ToString());
            if (nDamageWeight != other.nDamageWeight) OverwriteManager.PushErrorOverwrite($"{path}-nDamageWeight", nDamageWeight.ToString(), other.nDamageWeight.ToString());
            if (nHealWeight != other.nHealWeight) OverwriteManager.PushErrorOverwrite($"{path}-nHealWeight", nHealWeight.ToString(), other.nHealWeight.ToString());
            if (skillDamageType != other.skillDamageType) OverwriteManager.PushErrorOverwrite($"{path}-skillDamageType", skillDamageType.ToString(), other.skillDamageType.ToString());
            if (copyItemFiveElement != other.copyItemFiveElement) OverwriteManager.PushErrorOverwrite($"{path}-copyItemFiveElement", copyItemFiveElement.ToString(), other.copyItemFiveElement.ToString());
            if (nMagicItemId != other.nMagicItemId) OverwriteManager.PushErrorOverwrite($"{path}-nMagicItemId", nMagicItemId.ToString(), other.nMagicItemId.ToString());
            // When only one side is null, the difference is reported as the text "null" or "not
            // null". The inner fields are read only when both sides are non-null, so neither null
            // side is dereferenced.
            if ((refDamage == null) != (other.refDamage == null))
                OverwriteManager.PushErrorOverwrite($"{path}-refDamage", refDamage == null ? "null" : "not null", other.refDamage == null ? "null" : "not null");
            else if (refDamage != null)
            {
                if (refDamage.eEleType != other.refDamage.eEleType) OverwriteManager.PushErrorOverwrite($"{path}-refDamage.eEleType", refDamage.eEleType.ToString(), other.refDamage.eEleType.ToString());
                // dictAttr is checked by entry count only, so two dictionaries of the same size
                // with different keys or values pass unreported.
                if (refDamage.dictAttr.Count != other.refDamage.dictAttr.Count) OverwriteManager.PushErrorOverwrite($"{path}-refDamage.dictAttr", refDamage.dictAttr.Count.ToString(), other.refDamage.dictAttr.Count.ToString());
            }
        }
    }
}
