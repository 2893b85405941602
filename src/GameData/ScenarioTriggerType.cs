/*
 * Numbers the events a stage scenario trigger listens for; Stage_TriggerUnit keeps them as plain
 * ints, so each number must stay fixed.
 */
namespace GameData
{
    /// <summary>
    /// What makes a scenario (stage story) trigger fire.
    /// </summary>
    public enum ScenarioTriggerType
    {
        /// <summary>
        /// 0 is an int field's default, so an unset trigger type reads as unknown.
        /// </summary>
        UNKOWN_TYPE = 0,
        ONSTAGEENTER = 1,
        ONSTAGELEAVE = 2,
        ONSTAGEWAVE = 3,
        ONENTITYENTER = 4,
        ONENTITYDEAD = 5,
        ONHPLOW_HPLOOP = 6,
        ONHEALTHLOOP = 7,
        ONHEALTH = 8,
        ONHEALTHBEHAVIOR = 9,
        ONENTITY_SATATE_TRIGGER = 10,
        ONROUNDCHANGE = 11,
        ONPRESS = 12,
        ONNEWLIFE_HPLOW = 13,
        ONRECYCLE = 14,
        ONCATCHSUCCESS = 15,
        ONTURNROUND = 16,
        ONWIN = 17,
    }
}
