/*
 * Death state for a breakable item. On entry it triggers the dead visual and tells subordinates
 * that the target died. It then marks the item dead, plays the "baozha_01" animation, removes
 * blocking, plays the broken sound and asks for item drops. When that animation ends, the
 * template's bBrokenDeadFlashing flag decides the next step: either death flashing, driven each
 * frame from OnUpdate, or hiding and disabling the entity.
 */
using GameData;
namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBrokenItemState_Destory : LSEntityState_Death
    {
        /// <summary>
        /// Becomes true only after "baozha_01" finishes with flashing enabled, and gates
        /// UpdateBoyDeadFlash in OnUpdate. Overwrite copies it, so a restored snapshot keeps
        /// flashing.
        /// </summary>
        bool checkAnimEnd = false;
        public LSBrokenItemState_Destory() : base()
        {
        }

        public LSBrokenItemState_Destory(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        override protected void OnStateInit()
        {
            base.OnStateInit();
        }

        override protected void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            if (Parent.EffectVisual != null)
                Parent.EffectVisual.OnEntityDead();
            Parent.ProcessMsg((uint)GameFramework.GameEntityMsgDef.TargetDie, MsgDispatchDir.ToSubordinate);
            Parent.Attribute.DeathORAliveFlag = eDeathORAlive.Dead;
            // This name must match the string tested in OnAnimateEnd, or the follow-up never runs.
            Parent.Behavior.PlayAnim("baozha_01", 1000, false,"");
            Parent.Attribute.RemoveBlockAttr();

            EntityTplData _entityTplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
            BrokenTplData brokenItemData = _entityTplData as BrokenTplData;
            GetEntity().Audio.PlayAudioByID(brokenItemData.strBrokenSound, true);


            // The drop request goes out on the game-wide messenger, not to the entity.
            game.GameMessenger.Broadcast(DgMsgID.requestDropItem);
        }

        override protected void OnStateEnd()
        {
            base.OnStateEnd();
        }

        override protected void OnUpdate()
        { 
            base.OnUpdate();
            if (checkAnimEnd)
            {
                UpdateBoyDeadFlash(); 
            }

        }

        public override void OnAnimateEnd(string strName)
        {
            if (strName.Equals("baozha_01"))
            {
                EntityTplData _entityTplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
                BrokenTplData brokenItemData = _entityTplData as BrokenTplData;
                // If the template is not a BrokenTplData or has flashing off, the entity is hidden
                // and disabled at once.
                if (brokenItemData!=null&&brokenItemData.bBrokenDeadFlashing)
                {
                    checkAnimEnd = true;
                    bodyDeadflashing = true;
                }
                else
                { 
                    Parent.SetRender(false);
                    Parent.Enable = false;
                }
            }
        }
        /// <summary>
        /// HasOverwrite stops repeated copying when states reference each other during snapshot
        /// restore.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSBrokenItemState_Destory)
            {
                LSBrokenItemState_Destory overValue = other as LSBrokenItemState_Destory;
                checkAnimEnd = overValue.checkAnimEnd;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
