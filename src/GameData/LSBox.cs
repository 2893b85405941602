/*
 * Keeps two copies of the box geometry: the raw inputs (initPosition, boxScale) and those values
 * multiplied by the entity scale through ApplyRatio (position, realScale, usually _extents).
 * Setters store the raw value and derive the scaled one from the current ratio. ChangeRealScale
 * swaps the ratio and derives size, half size and center offset again from the stored raw values,
 * so both copies must stay in step. _center is only copied here, never computed. OverrideData
 * copies every field, including the private ratio, and Overwrite restores a snapshot through it.
 */
namespace GameData
{
    /// <summary>
    /// 定点有向包围盒（OBB），用于受击盒和攻击盒的碰撞检测。向量单位同 LSVector（1 个引擎单位 = 10000）。
    /// initPosition / boxScale 是模型空间的原始值（来自模型导出或当前关键帧）；position / realScale
    /// 是乘上实体缩放后的值。_center 是世界坐标中心，_extents 是半尺寸，_xAxis / _yAxis 是长度 10000 的轴，
    /// z 轴由碰撞检测时叉乘得到。
    /// </summary>
    public class LSBox
    {
        public string boxName = string.Empty;
        /// <summary>注册碰撞时记下的名字</summary>
        public string ownerName = string.Empty;

        /// <summary>模型空间中心（未缩放），SetPosition 的输入</summary>
        public LSVector initPosition;
        /// <summary>相对实体位置的中心（已缩放）</summary>
        public LSVector position;
        /// <summary>实体模板给的额外偏移</summary>
        public LSVector offsetPos;
        /// <summary>欧拉角</summary>
        public LSVector rotation;
        /// <summary>全尺寸（未缩放）</summary>
        public LSVector boxScale;
        /// <summary>全尺寸（已缩放）；为零表示盒子被收起，不参与碰撞</summary>
        public LSVector realScale;

        /// <summary>世界坐标中心</summary>
        public LSVector _center;
        /// <summary>半尺寸</summary>
        public LSVector _extents;
        /// <summary>
        /// Unit-length axes along x and y; together they give an unrotated box until a caller or a
        /// copy sets other axes.
        /// </summary>
        public LSVector _xAxis = new LSVector(LSVector.UNIT, 0, 0);
        public LSVector _yAxis = new LSVector(0, LSVector.UNIT, 0);

        /// <summary>实体缩放（每轴 10000 = 1 倍），由 ChangeRealScale 设置</summary>
        private LSVector m_scaleRatio = LSVector.One;

        public LSBox()
        {
        }

        /// <summary>复制另一个盒子的全部数据（模型导出的盒子作模板）</summary>
        public LSBox(LSBox other)
        {
            // Takes other's private scale ratio too, so later scale calls on the copy scale the
            // same way as the template.
            OverrideData(other);
        }

        /// <summary>用实体模板的尺寸替换模型导出的尺寸</summary>
        public void ResetSize(LSVector size)
        {
            // SetRealScale stores size as boxScale and the scaled value as realScale. For example,
            // size (20000, 10000, 10000) at a ratio of 10000 per axis gives extents (10000, 5000,
            // 5000).
            SetRealScale(size);
            _extents = realScale / 2;
        }

        public void ResetOffset(LSVector offset)
        {
            offsetPos = offset;
        }

        /// <summary>导弹发射器没有身体盒时，临时用第一个攻击盒的数据作身体盒</summary>
        public void InitByAttackColliderTemporary(LSVector position, LSVector rotation, LSVector realScale, LSVector xAxis, LSVector yAxis)
        {
            // Both boxScale and realScale take the given size, and m_scaleRatio is left as it is.
            // The size is treated as already scaled, and a later ChangeRealScale multiplies it
            // again. _center and offsetPos keep their old values.
            this.initPosition = position;
            this.position = position;
            this.rotation = rotation;
            this.boxScale = realScale;
            this.realScale = realScale;
            this._extents = realScale / 2;
            this._xAxis = xAxis;
            this._yAxis = yAxis;
        }

        /// <summary>实体缩放变化：按新比例重算尺寸、半尺寸和中心</summary>
        public void ChangeRealScale(LSVector scaleRatio)
        {
            // The ratio must be stored first, because ApplyRatio reads it. _extents is reset to
            // half of realScale, which drops any value SetExtentsScale gave.
            m_scaleRatio = scaleRatio;
            realScale = ApplyRatio(boxScale);
            _extents = realScale / 2;
            position = ApplyRatio(initPosition);
        }

        /// <summary>设置当前帧的全尺寸（乘实体缩放）</summary>
        public void SetRealScale(LSVector scale)
        {
            boxScale = scale;
            realScale = ApplyRatio(scale);
        }

        /// <summary>设置当前帧的半尺寸（乘实体缩放）</summary>
        public void SetExtentsScale(LSVector extents)
        {
            // Sets the half size on its own, so _extents need not equal realScale / 2 until the
            // next ResetSize or ChangeRealScale.
            _extents = ApplyRatio(extents);
        }

        /// <summary>设置模型空间中心，position 为乘实体缩放后的值</summary>
        public void SetPosition(LSVector center)
        {
            initPosition = center;
            position = ApplyRatio(center);
        }

        private LSVector ApplyRatio(LSVector v)
        {
            // Per axis, v times ratio divided by 10000. For example, a center x of 5000 at a ratio
            // of 20000 gives 10000.
            return LSVector.Scale(v, m_scaleRatio, LSVector.UNIT);
        }

        /// <summary>原地复制另一个盒子的全部数据</summary>
        public void OverrideData(LSBox other)
        {
            boxName = other.boxName;
            ownerName = other.ownerName;
            initPosition = other.initPosition;
            position = other.position;
            offsetPos = other.offsetPos;
            rotation = other.rotation;
            boxScale = other.boxScale;
            realScale = other.realScale;
            _center = other._center;
            _extents = other._extents;
            _xAxis = other._xAxis;
            _yAxis = other._yAxis;
            // This private field must be copied too. Without it, a restored box would rescale with
            // its own old ratio.
            m_scaleRatio = other.m_scaleRatio;
        }

        /// <summary>快照回滚</summary>
        public void Overwrite(LSBox other)
        {
            OverrideData(other);
        }

        public override string ToString()
        {
            // The output leaves out ownerName, initPosition and boxScale.
            return string.Format("name:{0} center:{1} extents:{2} xAxis:{3} yAxis:{4} realScale:{5} rotation:{6} position:{7} offsetPos:{8}",
                boxName, _center.GetPrintString(), _extents.GetPrintString(), _xAxis.GetPrintString(), _yAxis.GetPrintString(),
                realScale.GetPrintString(), rotation.GetPrintString(), position.GetPrintString(), offsetPos.GetPrintString());
        }
    }
}
