// Stand-in for the game client's battle-end panel controller (UIBattleEndCtrl). The battle logic
// only names it: its type name is the panel the client opens with DgMsgID.ShowPanel.
public class UIBattleEndCtrl
{
}
