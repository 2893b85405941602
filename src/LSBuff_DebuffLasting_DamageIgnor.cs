/*
 * Applies a set of attribute values to the parent buff under its buffAttrID while the buff is
 * active. OnInit parses each config entry "id&value" into an AttrCube. OnEnter and OnBuffEnter or
 * OnBuffExit for a Debuff-kind buff all rebuild the shared attr dictionary through ParseBuffAttr
 * and register it with AddAttrReason. OnExit removes that attribute reason. Overwrite copies both
 * the dictionary and the cube list.
 */
using GFramework;
using System;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    // DEBUFF持续时间内,减伤
    // Param1: 2710&1000_2712&1000   2710:MagicDefRate 2712:DamageReduceRate
    // Param2: 2710&1000                  *
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_DebuffLasting_DamageIgnor : LSBuffComponent
    {
        /// <summary>
        /// Shared dictionary that ParseBuffAttr clears and refills each time before handing it to
        /// AddAttrReason.
        /// </summary>
        AttrDict attr = new AttrDict();
        /// <summary>
        /// Parsed once in OnInit; ParseBuffAttr reads it again for every rebuild.
        /// </summary>
        List<AttrCube> lstAttrCubes = new List<AttrCube>();
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                for (int i = 0; i < param.Length; i++)
                {
                    // Split keeps empty parts, so "5&" gives two parts, and Int32.Parse("") then
                    // throws.
                    string[] attrCube = param[i].Split(new char[] { '&' });
                    // Entries with no '&' or with more than one, such as "5" or "5&30&1", are
                    // skipped without an error.
                    if (attrCube.Length == 2)
                    {
                        AttrCube parsedAttrCube = AttrCube.Zero();
                        // The first part is cast to AttrID and the second is the raw value: "5&30"
                        // gives id 5 with value 30.
                        parsedAttrCube.nAttrID = (AttrID)Int32.Parse(attrCube[0]);      // 属性ID
                        parsedAttrCube.nAttrValue = Int32.Parse(attrCube[1]);           // 属性值
                        lstAttrCubes.Add(parsedAttrCube);
                    }
                }
            }
            else
            {
                // A null config throws, and an empty array leaves no cubes, so only an empty
                // dictionary is registered.
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
            // Builds and registers the attributes as soon as the buff enters.
            ParseBuffAttr();
        }

        /// <summary>
        /// 移除增益
        /// </summary>
        public override void OnExit()
        {
            // Removes everything registered under buffAttrID; the dictionary itself is not cleared
            // here.
            Parent.RemoveAttr(buffAttrID);
        }

        /// <summary>
        /// This takes the old attributes off and rebuilds the attribute dictionary from scratch,
        /// and a later cube with the same ID replaces an earlier one.
        /// </summary>
        private void ParseBuffAttr()
        {
            // The old attributes go before the dictionary they share with the reason is refilled.
            Parent.RemoveAttr(buffAttrID);
            attr.Clear();
            AttrCube attrCube;
            for (int i = 0; i < lstAttrCubes.Count; i++)
            {
                attrCube = lstAttrCubes[i];
                attr.OverwriteAttr(attrCube.nAttrID, attrCube.nAttrValue);
            }
            // Registers the rebuilt dictionary under the same id that the removal step used.
            Parent.AddAttrReason(buffAttrID, attr);
        }

        // 因为目标的组件是随着BUFF的进入和退出时被添加和移除的,因此这个BUFF不能直接监听目标身上的BUFF事件
        // 因为这些事件是在BUFF进入之后才触发, BUFF本身不能被自己的事件监听到
        // 响应目标BUFF进入
        private void OnBuffEnter(BuffInstance buff)
        {
            // Only buffs whose template kind is Debuff lead to a rebuild.
            if (buff.buffTempData.ebuffKind == eBuffKind.Debuff)
            {
                ParseBuffAttr();
            }
        }

        // 响应目标BUFF退出
        private void OnBuffExit(BuffInstance buff)
        {
            if (buff.buffTempData.ebuffKind == eBuffKind.Debuff)
            {
                ParseBuffAttr();
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_DebuffLasting_DamageIgnor)
            {
                LSBuff_DebuffLasting_DamageIgnor otherT = other as LSBuff_DebuffLasting_DamageIgnor;
                if (otherT.attr == null)
                {
                    this.attr = null;
                }
                else
                {
                    // Creates a dictionary when this side is null, then copies the entries.
                    if (this.attr == null)
                        this.attr = new AttrDict();
                    this.attr.Overwrite(otherT.attr);
                }
                if (otherT.lstAttrCubes == null)
                {
                    this.lstAttrCubes = null;
                }
                else
                {
                    // Same null handling as attr: null propagates, otherwise elements are copied
                    // into an existing or new list.
                    if (this.lstAttrCubes == null)
                        this.lstAttrCubes = new List<AttrCube>();
                    this.lstAttrCubes.Overwrite(otherT.lstAttrCubes);
                }
            }
            // Base state is copied after both collections, and Overwrite_Custom runs last.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
