using System;
using AbstractVisual;
using BattleLogic;
using GameData;

namespace Host
{
    /// <summary>
    /// An entity's effect visual: a skill effect of an acting is asked of the effect manager at
    /// the entity's position plus the effect's offset, given as the model faces when FaceRight is
    /// set and mirrored on x for the other facing, as LSModel does with its boxes.
    /// </summary>
    public class ClientEffectVisual : LSEffectVisual
    {
        public override LSEffect PlayEffect(EffectPlayParam effectParam)
        {
            if (EffectManager.Instance() == null || effectParam == null)
                return null;
            sEffectInit init = sEffectInit.Clear;
            LVector3 offset = effectParam.RelatePos;
            if (!Parent.Transform.FaceRight)
                offset.x = -offset.x;
            init.vecPos = LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos) + offset;
            init.bFollow = effectParam.bFollow;
            init.bFaceRight = Parent.Transform.FaceRight;
            return EffectManager.Instance().ActiveEffect(effectParam.strEffectID, Parent, ref init);
        }

        /// <summary>
        /// An effect the logic puts on the entity itself (a parasitic launcher's on its host), played
        /// the same way.
        /// </summary>
        public override LSEffect PlayEffect(ref SEffectPlay effectPlay)
        {
            return PlayEffect(new EffectPlayParam { strEffectID = effectPlay.strEffectID, RelatePos = effectPlay.RelatePos, bFollow = effectPlay.bFollow });
        }
    }

    /// <summary>
    /// The client's effect manager: draws nothing; it prints each effect asked for and hands back
    /// a blank effect player.
    /// </summary>
    public class ClientEffectManager : EffectManager
    {
        public override EffectPlayer ActiveEffect(string nEffectID, LSEntity owner, ref sEffectInit effectInit)
        {
            Console.WriteLine("[frame {0}] effect {1} for entity {2} at ({3:0.##},{4:0.##},{5:0.##}){6}",
                owner != null ? owner.EntityWorld.GetFrameIndex() : 0, nEffectID, owner != null ? owner.BuddyID : 0,
                effectInit.vecPos.x, effectInit.vecPos.y, effectInit.vecPos.z, effectInit.bFollow ? " following" : "");
            EffectPlayer player = new EffectPlayer();
            player.CreateEffect(nEffectID, ref effectInit, this);
            return player;
        }

        public override EffectPlayer ActiveEffect(string nEffectID, LSEntity owner, ref LVector3 vecPos, bool bSelf = true, bool mfaceright = true)
        {
            sEffectInit init = sEffectInit.Clear;
            init.vecPos = vecPos;
            init.bFaceRight = mfaceright;
            return ActiveEffect(nEffectID, owner, ref init);
        }
    }
}
