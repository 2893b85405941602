/*
 * Holds the hit-reaction data for an attacked entity in four states: a normal hit, a throw, lying
 * on the ground and a ground bounce. Each state is a subclass of BeAttackDataBase marked
 * [Snapshot]. Every subclass moves its state in the same three ways. Reset puts its own fields
 * back to their starting values, OverrideData copies them from another instance of the same class,
 * and Overwrite copies them while respecting OverwriteManager before handing on to the base class
 * and Overwrite_Custom. BackRecover is a small value type held inside BeAttackNormal.
 */
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class BeAttackNormal: BeAttackDataBase
    {
        public bool isAmimateEnd = false;
        public bool m_bSlowDown = false;
        public bool m_bIsNeedSlowDown;
        public int m_nMaxBounceCount = 0;

        public BackRecover backRecover;

        /// <summary>
        /// Restores the starting values. m_bIsNeedSlowDown becomes true here, although its field
        /// default is false. backRecover is left as it was, so its recover settings survive a
        /// Reset.
        /// </summary>
        public override void Reset()
        {
            isAmimateEnd = false;
            m_bSlowDown = false;
            m_bIsNeedSlowDown = true;
            m_nMaxBounceCount = 0;
        }
        /// <summary>
        /// The source is cast with as, so passing any other BeAttackDataBase subclass yields null
        /// and the first field read throws NullReferenceException. Unlike Overwrite, there is no
        /// HasOverwrite check and no call to the base class. backRecover is a struct, so it is
        /// copied by value.
        /// </summary>
        public override void OverrideData(BeAttackDataBase overridedata)
        {
            var _beAttackData = overridedata as BeAttackNormal;
            isAmimateEnd = _beAttackData.isAmimateEnd;
            m_bSlowDown = _beAttackData.m_bSlowDown;
            m_bIsNeedSlowDown = _beAttackData.m_bIsNeedSlowDown;
            backRecover = _beAttackData.backRecover;
            m_nMaxBounceCount = _beAttackData.m_nMaxBounceCount;
        }
        /// <summary>
        /// Order matters: the HasOverwrite guard runs first, then this class's fields are copied
        /// only when other is also a BeAttackNormal, then base.Overwrite and Overwrite_Custom run.
        /// A source of another type still updates the base fields, while these five fields keep
        /// their values.
        /// </summary>
        public override void Overwrite(BeAttackDataBase other)
        {
            // Returns before touching anything, including the base fields, when OverwriteManager
            // already reports this instance as overwritten.
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other is BeAttackNormal)
            {
                BeAttackNormal o = other as BeAttackNormal;
                this.isAmimateEnd = o.isAmimateEnd;
                this.m_bSlowDown = o.m_bSlowDown;
                this.m_bIsNeedSlowDown = o.m_bIsNeedSlowDown;
                this.m_nMaxBounceCount = o.m_nMaxBounceCount;
                // backRecover goes through BattleLogicExtension.Overwrite and takes the value it
                // returns, rather than the plain assignment used in OverrideData.
                this.backRecover = BattleLogicExtension.Overwrite(this.backRecover, o.backRecover);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Being a struct, BackRecover is copied on assignment. Calling getValues on normal.backRecover
    /// edits the field in place, but calling it on a local copy leaves the stored value unchanged.
    /// </summary>
    [Snapshot]
    public struct BackRecover
    {
        public bool isRecover;
        public int slowDownMut;
        public int slowDownTime;
        public int frequency;

        /// <summary>
        /// Parameter order differs from field order: getValues(true, 30, 2, 5) sets isRecover to
        /// true, slowDownTime to 30, slowDownMut to 2 and frequency to 5.
        /// </summary>
        public void getValues(bool recover, int time, int mut, int f)
        {
            this.isRecover = recover;
            this.slowDownMut = mut;
            this.slowDownTime = time;
            this.frequency = f;
        }
    }

    /// <summary>
    /// State for a thrown entity. m_lastVel starts at LSVector.Zero and, like every field here, is
    /// cleared again by Reset.
    /// </summary>
    [Snapshot]
    public class BeAttackThrow: BeAttackDataBase
    {
        public int m_nMaxBounceCount = 0;
        public int m_fFirstHigh = 0;
        public LSVector m_lastVel = LSVector.Zero;
        public bool isActiveThrowSlow = false;
        public int curFrameIndex = 0;

        public override void Reset()
        {
            m_nMaxBounceCount = 0;
            m_fFirstHigh = 0;
            m_lastVel = LSVector.Zero;
            isActiveThrowSlow = false;
            curFrameIndex = 0;
        }

        public override void OverrideData(BeAttackDataBase overridedata)
        {
            var _beAttackData = overridedata as BeAttackThrow;
            m_nMaxBounceCount = _beAttackData.m_nMaxBounceCount;
            m_fFirstHigh = _beAttackData.m_fFirstHigh;
            m_lastVel = _beAttackData.m_lastVel;
            isActiveThrowSlow = _beAttackData.isActiveThrowSlow;
            curFrameIndex = _beAttackData.curFrameIndex;
        }

        /// <summary>
        /// Follows the same pattern as BeAttackNormal.Overwrite. m_lastVel goes through
        /// GameDataExtension.Overwrite, while the other four fields are assigned directly.
        /// </summary>
        public override void Overwrite(BeAttackDataBase other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other is BeAttackThrow)
            {
                BeAttackThrow o = other as BeAttackThrow;
                this.m_nMaxBounceCount = o.m_nMaxBounceCount;
                this.m_fFirstHigh = o.m_fFirstHigh;
                this.m_lastVel = GameDataExtension.Overwrite(this.m_lastVel, o.m_lastVel);
                this.isActiveThrowSlow = o.isActiveThrowSlow;
                this.curFrameIndex = o.curFrameIndex;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    [Snapshot]
    public class BeAttackLay:BeAttackDataBase
    {
        public int layTime;
        public int freedomTime;
        public bool bFreedom;
        public bool animationEnd;

        public override void Reset()
        {
            layTime = 0;
            freedomTime = 0;
            bFreedom = false;
            animationEnd = false;
        }

        /// <summary>
        /// Copies all four fields without a type or null check. A source that is not a BeAttackLay
        /// becomes null after the as cast, and the first read throws.
        /// </summary>
        public override void OverrideData(BeAttackDataBase overridedata)
        {
            var _beAttackData = overridedata as BeAttackLay;
            layTime = _beAttackData.layTime;
            freedomTime = _beAttackData.freedomTime;
            bFreedom = _beAttackData.bFreedom;
            animationEnd = _beAttackData.animationEnd;
        }

        public override void Overwrite(BeAttackDataBase other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other is BeAttackLay)
            {
                BeAttackLay o = other as BeAttackLay;
                this.layTime = o.layTime;
                this.freedomTime = o.freedomTime;
                this.bFreedom = o.bFreedom;
                this.animationEnd = o.animationEnd;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Ground-bounce state. m_fAutoFixTime is the one field whose starting value is not zero, false
    /// or LSVector.Zero.
    /// </summary>
    [Snapshot]
    public class BeAttackGroundBounce:BeAttackDataBase
    {
        public int m_nReboundCount = 0;
        public int m_nMaxBounceCount = 0;
        public int m_fAutoFixTime = 2;
        public int m_fFixBegin = 0;
        public LSVector m_lastVel = LSVector.Zero;
        public bool m_bCheckTop = false;
        public bool m_bFix = false;

        public bool m_bIsLayProtect = false;
        public int m_nKeepSlowDownTime = 0;
        public bool m_bSlowDown = false;
        public int m_nLastTime = 0;

        public override void Reset()
        {
            m_nReboundCount = 0;
            m_nMaxBounceCount = 0;
            // Restores m_fAutoFixTime to 2, matching its initializer, rather than to 0 like the
            // other integers.
            m_fAutoFixTime = 2;
            m_fFixBegin = 0;
            m_lastVel = LSVector.Zero;
            m_bCheckTop = false;
            m_bFix = false;

            m_bIsLayProtect = false;
            m_nKeepSlowDownTime = 0;
            m_bSlowDown = false;
            m_nLastTime = 0;
        }

        public override void OverrideData(BeAttackDataBase overridedata)
        {
            var _beAttackData = overridedata as BeAttackGroundBounce;
            m_nReboundCount = _beAttackData.m_nReboundCount;
            m_nMaxBounceCount = _beAttackData.m_nMaxBounceCount;
            m_fAutoFixTime = _beAttackData.m_fAutoFixTime;
            m_fFixBegin = _beAttackData.m_fFixBegin;
            m_lastVel = _beAttackData.m_lastVel;
            m_bCheckTop = _beAttackData.m_bCheckTop;
            m_bFix = _beAttackData.m_bFix;

            m_bIsLayProtect = _beAttackData.m_bIsLayProtect;
            m_nKeepSlowDownTime = _beAttackData.m_nKeepSlowDownTime;
            m_bSlowDown = _beAttackData.m_bSlowDown;
            m_nLastTime = _beAttackData.m_nLastTime;
        }

        /// <summary>
        /// Copies all eleven fields when other is a BeAttackGroundBounce. m_lastVel goes through
        /// GameDataExtension.Overwrite and the rest are assigned directly; then the base class and
        /// Overwrite_Custom run.
        /// </summary>
        public override void Overwrite(BeAttackDataBase other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other is BeAttackGroundBounce)
            {
                BeAttackGroundBounce o = other as BeAttackGroundBounce;
                this.m_nReboundCount = o.m_nReboundCount;
                this.m_nMaxBounceCount = o.m_nMaxBounceCount;
                this.m_fAutoFixTime = o.m_fAutoFixTime;
                this.m_fFixBegin = o.m_fFixBegin;
                this.m_lastVel = GameDataExtension.Overwrite(this.m_lastVel, o.m_lastVel);
                this.m_bCheckTop = o.m_bCheckTop;
                this.m_bFix = o.m_bFix;

                this.m_bIsLayProtect = o.m_bIsLayProtect;
                this.m_nKeepSlowDownTime = o.m_nKeepSlowDownTime;
                this.m_bSlowDown = o.m_bSlowDown;
                this.m_nLastTime = o.m_nLastTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
