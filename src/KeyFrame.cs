namespace BattleLogic
{
    /// <summary>
    /// One key of an animation layer (LSAnimationLayerData): at frameIndex the layer's box or
    /// point has this center, rotation, size and axes. Layers interpolate between keys.
    /// </summary>
    public class KeyFrame
    {
        public int frameIndex;
        public LSVector _center;
        public LSVector rotation;
        public LSVector _realScale;
        public LSVector _extents;
        public LSVector _xAxis;
        public LSVector _yAxis;

        /// <summary>Box layers: center, rotation, axes and size blended between a and b (extents are half the size).</summary>
        public static void LerpForBox(KeyFrame a, KeyFrame b, int frameIndex, ref KeyFrame kf)
        {
            if (kf == null) kf = new KeyFrame();
            long delta = frameIndex - a.frameIndex;
            long total = b.frameIndex - a.frameIndex;
            kf.frameIndex = frameIndex;
            if (delta <= 0 || total <= 0)
            {
                kf.CopyFrom(a);
                kf.frameIndex = frameIndex;
                return;
            }
            if (delta >= total)
            {
                kf.CopyFrom(b);
                kf.frameIndex = frameIndex;
                return;
            }
            kf._center = LSVector.Lerp(ref a._center, ref b._center, delta, total);
            kf.rotation = LSVector.Lerp(ref a.rotation, ref b.rotation, delta, total);
            kf._xAxis = LSVector.Lerp(ref a._xAxis, ref b._xAxis, delta, total);
            kf._yAxis = LSVector.Lerp(ref a._yAxis, ref b._yAxis, delta, total);
            kf._realScale = LSVector.Lerp(ref a._realScale, ref b._realScale, delta, total);
            kf._extents = kf._realScale / 2;
        }

        /// <summary>Point layers (bones, sockets): only the center and rotation move; the rest is a's.</summary>
        public static void LerpForPoint(KeyFrame a, KeyFrame b, int frameIndex, ref KeyFrame kf)
        {
            if (kf == null) kf = new KeyFrame();
            long delta = frameIndex - a.frameIndex;
            long total = b.frameIndex - a.frameIndex;
            kf.CopyFrom(delta >= total && total > 0 ? b : a);
            kf.frameIndex = frameIndex;
            if (delta > 0 && total > 0 && delta < total)
            {
                kf._center = LSVector.Lerp(ref a._center, ref b._center, delta, total);
                kf.rotation = LSVector.Lerp(ref a.rotation, ref b.rotation, delta, total);
            }
        }

        public void CopyFrom(KeyFrame other)
        {
            frameIndex = other.frameIndex;
            _center = other._center;
            rotation = other.rotation;
            _realScale = other._realScale;
            _extents = other._extents;
            _xAxis = other._xAxis;
            _yAxis = other._yAxis;
        }

        public string KeyFrameToString()
        {
            return string.Format("frame:{0} center:{1} rotation:{2} realScale:{3} extents:{4} xAxis:{5} yAxis:{6}",
                frameIndex, _center, rotation, _realScale, _extents, _xAxis, _yAxis);
        }
    }
}
