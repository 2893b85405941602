/*
 * Plays a visual effect on a character each time it levels up in the Moba mode. The single
 * parameter is parsed into a BuffEffect that supplies the effect ID, the follow target name and a
 * vertical offset. Upgrade events come only when the game delegate is an LSDelegate_Moba.
 */
using GameData;
using System.Collections.Generic;
using Tableload;

namespace BattleLogic
{
    class LSGameEvent_BuddysUpgrade : LSGameEvent
    {
        private BuffEffect effect;
        public LSGameEvent_BuddysUpgrade(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            // With any count other than exactly one parameter, nothing is parsed or subscribed and
            // no exception is thrown, so the event stays inactive.
            if(events != null && events.Count == 1)
            {
                effect = new BuffEffect();
                effect.ParseField(events[0]);
                var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
                if (mobaDelegate != null)
                {
                    mobaDelegate.OnMobaBuddyUpgradeEvent += OnBuddyUpgrade;
                }
            }
        }

        protected override void OnStop()
        {
            var  mobaDelegate = game.GameDelegate as LSDelegate_Moba;
            if(mobaDelegate != null)
            {
                mobaDelegate.OnMobaBuddyUpgradeEvent -= OnBuddyUpgrade;
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        private void OnBuddyUpgrade(LSEntity e)
        {
            // Entities without an EffectVisual are skipped. The effect follows the named object
            // and is raised by nDeltaY.
            if(e.EffectVisual != null)
            {
                if (effect == null) return;

                EffectPlayParam p = new EffectPlayParam();
                p.bFollow = true;
                p.strEffectID = effect.strEffectID;
                p.strFollowObj = effect.strFollowName;
                p.RelatePos.y = effect.nDeltaY;
                e.EffectVisual.PlayEffect(p);
            }
        }
    }
}
