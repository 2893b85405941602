using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// What a request to add a buff carries: which buff, who caused it, from where, with which
    /// damage values. Filled by the caller and read once when the buff is created.
    /// </summary>
    public struct SBuffAddContext
    {
        public int nBuffID;
        public long nBuffUID;
        public long triggerNetID;
        public int nStartFrame;
        public eUseType eTypeUse;
        public List<eSrcPath> addPath;
        public bool bIsAddSelf;
        /// <summary>Starting layer count; 0 or less uses the template's default.</summary>
        public int defaultOverlayCount;
        public int nBufferDamage;
        public int nOrgAllDamage;
        public long nFinalDamage;

        /// <summary>A cleared context with an empty source path.</summary>
        public static SBuffAddContext New()
        {
            SBuffAddContext context = new SBuffAddContext();
            context.addPath = new List<eSrcPath>();
            return context;
        }
    }
}
