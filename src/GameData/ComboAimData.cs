using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// Combo aims (Table/ComboAimData.xml): for an aim id (EntityTplData.nComboAimId), the team
    /// energy a hero gains when its combo count reaches a listed number.
    /// </summary>
    public class ComboAimData
    {
        /// <summary>Aim id → combo count → energy added on reaching it.</summary>
        public Dictionary<int, Dictionary<int, int>> dictComboAim = new Dictionary<int, Dictionary<int, int>>();

        /// <summary>
        /// The energy gained on reaching comboTimes under aim aimId; 0 when the aim or the count
        /// is not listed.
        /// </summary>
        public static int CheckComboTimesAimAddMp(int aimId, int comboTimes)
        {
            ComboAimData data = DataLayer.Instance.comboAimData;
            Dictionary<int, int> aims;
            int mp;
            if (data == null || data.dictComboAim == null || !data.dictComboAim.TryGetValue(aimId, out aims) || aims == null)
                return 0;
            return aims.TryGetValue(comboTimes, out mp) ? mp : 0;
        }
    }
}
