/*
 * Evaluates a keyframed movement path in fixed-point arithmetic, using cubic Hermite interpolation
 * on the segment that contains the requested time. SetLastFramePos can redirect the final segment
 * to end at a chosen position. Overwrite copies all curve state from another instance for snapshot
 * handling.
 */
using System.Collections.Generic;
using GameData;
using static GameData.XplCommon;
using GFramework;



namespace BattleLogic
{
  public partial class LSCurve : ISnapshotData
  {
    public MoveCurve curMoveCurve;
    LSVector startPoint;
    LSVector endPoint;
    LSVector startTangent;
    LSVector endTangent;
    LSVector targetPos;
    bool bSetTarget = false;
    /// <summary>
    /// The length is the time of the last keyframe, or 0 without a curve or keyframe list.
    /// </summary>
    public int CurveLength
    {
      get
      {

        if (curMoveCurve == null || curMoveCurve.m_oCurveKeyFrames == null)
        {
          return 0;
        }
        return curMoveCurve.m_oCurveKeyFrames[curMoveCurve.m_oCurveKeyFrames.Count - 1].m_nTime;
      }
    }

    public eTraceType GetCurveTraceType()
    {
      if (curMoveCurve == null)
        return eTraceType.TRACE_XPL_FIRSTKEY_BASE;

      return curMoveCurve.m_emTraceType;
    }

    public LSCurve()
    {
    }

    public LSCurve(MoveCurve xplMoveCurve)
    {
      this.curMoveCurve = xplMoveCurve;
      bSetTarget = false;
    }

    /// <summary>
    /// After this call, Evaluate ends the last segment at v3 instead of the final keyframe.
    /// </summary>
    public void SetLastFramePos(LSVector v3)
    {
      targetPos = v3;
      bSetTarget = true;
    }

    public LSVector Evaluate(int time)
    {
      if (time > CurveLength || curMoveCurve == null)
      {
        return LSVector.Zero;
      }

      List<MoveCurve.CurveKeyFrame> keyFrameList = curMoveCurve.m_oCurveKeyFrames;
      for (int j = 0; j < keyFrameList.Count; j++)
      {
        if (j < keyFrameList.Count - 1)
        {
          // Boundaries are inclusive on both sides, so a time equal to a shared keyframe matches
          // the earlier segment, at its end. A negative time matches no segment and yields Zero.
          if (keyFrameList[j].m_nTime <= time && keyFrameList[j + 1].m_nTime >= time)
          {
            if (j == keyFrameList.Count - 2 && bSetTarget)
            {
              startPoint = keyFrameList[j].m_vecPos;
              endPoint = targetPos;
              // On a redirected final segment, both tangents are forced to a non-positive x while
              // y and z are kept.
              startTangent = new LSVector(-LSMathUtil.Abs(keyFrameList[j].m_vecOutTangent.x), keyFrameList[j].m_vecOutTangent.y, keyFrameList[j].m_vecOutTangent.z);
              endTangent = new LSVector(-LSMathUtil.Abs(keyFrameList[j + 1].m_vecInTangent.x), keyFrameList[j + 1].m_vecInTangent.y, keyFrameList[j + 1].m_vecInTangent.z);
            }
            else
            {
              startPoint = keyFrameList[j].m_vecPos;
              endPoint = keyFrameList[j + 1].m_vecPos;
              startTangent = keyFrameList[j].m_vecOutTangent;
              endTangent = keyFrameList[j + 1].m_vecInTangent;
            }

            //在某子区间的时间比例，这里是为了从时间线上确定运动速度
            int curTime = time - keyFrameList[j].m_nTime;
            int intervalTime = keyFrameList[j + 1].m_nTime - keyFrameList[j].m_nTime;
            // The segment fraction is scaled to 0–10000; for keys at 0 and 400 with time 100, t is
            // 2500.
            return CalPointPosition(10000 * curTime / intervalTime);
          }
        }
      }

      return LSVector.Zero;
    }

    private LSVector CalPointPosition(int t)
    {
      // These are the Hermite basis weights, scaled by 10000. At t 5000, h1 = 2500 − 7500 + 10000
      // = 5000 and h2 = 5000.
      long h1 = 2 * t * t / 10000 * t / 10000 - 3 * t * t / 10000 + 10000;
      long h2 = -2 * t * t / 10000 * t / 10000 + 3 * t * t / 10000;
      long h3 = t * t / 10000 * t / 10000 - 2 * t * t / 10000 + t;
      long h4 = t * t / 10000 * t / 10000 - t * t / 10000;

      //取point
      LSVector point = startPoint * h1 / 10000 + endPoint * h2 / 10000 + startTangent * h3 / 10000 + endTangent * h4 / 10000;
      return point;
    }

    public virtual void Overwrite(LSCurve other)
    { 
      // An instance already overwritten in the current pass is skipped. The curve reference is
      // shared with other, not duplicated.
      if(OverwriteManager.HasOverwrite(this)) return;
      
      this.curMoveCurve = other.curMoveCurve;
      this.startPoint = startPoint.Overwrite(other.startPoint);
      this.endPoint = endPoint.Overwrite(other.endPoint);
      this.startTangent = startTangent.Overwrite(other.startTangent);
      this.endTangent = endTangent.Overwrite(other.endTangent);
      this.targetPos = targetPos.Overwrite(other.targetPos);
      this.bSetTarget = other.bSetTarget;

      Overwrite_Custom(other);
    }
  }
}
