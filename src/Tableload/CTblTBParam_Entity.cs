using System.Collections.Generic;

namespace Tableload
{
    /// <summary>
    /// Behaviour-tree parameters of entities: one row per parameter set; keyList names every
    /// parameter the table defines.
    /// </summary>
    public class CTblTBParam_Entity : CTable<StrucCTblTBParam_Entity>
    {
        public List<string> keyList = new List<string>();
    }
}
