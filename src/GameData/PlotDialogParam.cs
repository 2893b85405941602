using System;

namespace GameData
{
    /// <summary>
    /// Opens a story dialog: which dialog, and what to call when it is closed.
    /// </summary>
    public class PlotDialogParam
    {
        public int nDialogID;
        public Action<PlotDialogParam> endCallBack;
    }
}
