/*
 * Holds the shape of one attack box relative to the character: center, rotation, real scale,
 * extent and two axes. ResetData takes every field from a template box by plain assignment, while
 * Overwrite copies another box's fields through each vector's Overwrite.
 */
using GameData;
using DeepCopy;
using GFramework;

namespace BattleLogic
{
    /// <summary>攻击框</summary>
    public partial class LSActingAttackBox : ISnapshotData
    {
        public string m_strBoxName;      //与动作表的 m_strBoxName 对应
        public LSVector m_vecCenter;    //坐标，角色为中心
        public LSVector m_vecRotation;  //方向
        public LSVector m_vecRealScale;  //真实缩放
        public LSVector m_vecExtent;  //缩放
        public LSVector m_vecXAxis;   //X轴
        public LSVector m_vecYAxis;   //Y轴

        public void ResetData(XplActTemplate.StructActTemplate.FrameData.ActingAttackBox data)
        {
            // The box name is copied too, so afterwards this box carries the template's name.
            m_strBoxName = data.m_strBoxName;
            m_vecCenter = data.m_vecCenter;
            m_vecRotation = data.m_vecRotation;
            m_vecRealScale = data.m_vecRealScale;
            m_vecExtent = data.m_vecExtent;
            m_vecXAxis = data.m_vecXAxis;
            m_vecYAxis = data.m_vecYAxis;
        }

        public virtual void Overwrite(LSActingAttackBox other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            this.m_strBoxName = other.m_strBoxName;
            // Each vector is replaced by the result of its own Overwrite call instead of being
            // assigned from other directly.
            this.m_vecCenter = this.m_vecCenter.Overwrite(other.m_vecCenter);
            this.m_vecRotation = this.m_vecRotation.Overwrite(other.m_vecRotation);
            this.m_vecRealScale = this.m_vecRealScale.Overwrite(other.m_vecRealScale);
            this.m_vecExtent = this.m_vecExtent.Overwrite(other.m_vecExtent);
            this.m_vecXAxis = this.m_vecXAxis.Overwrite(other.m_vecXAxis);
            this.m_vecYAxis = this.m_vecYAxis.Overwrite(other.m_vecYAxis);
            this.Overwrite_Custom(other);
        }
    }
}
