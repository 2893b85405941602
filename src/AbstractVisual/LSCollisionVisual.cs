/*
 * Collision visual whose ILSCollsionVisual members are all empty virtual methods, so registering,
 * showing and updating boxes does nothing unless a subclass overrides them.
 */
using GameData;
using BattleLogic;

namespace AbstractVisual
{
	 public class LSCollisionVisual : ILSCollsionVisual
	{
		public virtual void OnBoxRegisted(LSBox box, LSCollideBoxType type) {}
		public virtual void OnBoxUnregisterd(LSBox box) {}
		public virtual void OnShowOrHideBox(LSBox box, bool show) {}
        public virtual void SetBoxShowOrHideByLayer(LSBox box, bool show) { }
        public virtual void SetBoxShowOrHide(bool show) { }
		public virtual void Update() {}
	}
}
