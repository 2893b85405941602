/*
 * Fixed-size circular buffers built from preallocated slots linked by Next and Last. WriteData
 * points at the next slot to fill, which after a wrap is also the oldest. Reads start there and
 * walk forward with ReadNext. EntityRingBuffer records one entity snapshot per frame and can look
 * one up or shift stored positions, while PredictCommandRingBuffer records commands and returns
 * all entries for a frame.
 */
using GameData;
using System.Collections.Generic;

namespace BattleLogic
{
    public class TransformBufferData : RingBufferData<TransformBufferData>
    {
        public LSTransformData transformData;
        public PredictCompareData predictCompareData;
        public int frameIndex;
        public TransformBufferData()
        {
            transformData = new LSTransformData();
            predictCompareData = new PredictCompareData();
        }

        public void OverrideData(LSEntity entity)
        {
            transformData.OverrideData(entity.Transform.lsTransformData);
            if(entity.BehaviorData.CurActing!=null)
                predictCompareData.OverrideData(entity.BehaviorData.CurActing.ActingName, entity.BehaviorData.CurActing.CurTimeIndex,entity.BehaviorData.CurActing.LastActingName,entity.OtherPredictTime);
            PredictCompareData.GetCompareData(predictCompareData, entity);
        }
    }

    public class EntityRingBuffer : RingBuffer<TransformBufferData>
    {
        public EntityRingBuffer(int count) : base(count) {}
        public void WriteBuffer(LSEntity entity,int frameIndex)
        {
            // A write for the same frame as the previous slot overwrites that slot instead of
            // advancing, so one frame keeps one slot; frame 0 always advances.
            if(frameIndex > 0 && WriteData.Last.frameIndex == frameIndex)
            {
                WriteData.Last.OverrideData(entity);
            }
            else
            {
                WriteData.frameIndex = frameIndex;
                WriteData.OverrideData(entity);
                WriteData = WriteData.Next;
            }
        }
        /// <summary>
        /// Walks forward from the oldest slot while frames are below the target, for at most
        /// Count+1 steps, and returns the slot only on an exact match. Example: four slots hold
        /// frames 5, 6, 7 and 8, with WriteData back at 5. ReadBuffer(7) steps through 5 and 6 to 7
        /// and returns it; ReadBuffer(9) passes 8, wraps round, and ends with null.
        /// </summary>
        public TransformBufferData ReadBuffer(int frameIndex)
        {
            ReadData = WriteData;
            int whileLoop = 0;
            while (ReadData.frameIndex != frameIndex && ReadData.frameIndex < frameIndex)
            {
                whileLoop += 1;
                ReadNext();

                if(whileLoop > RingBufferList.Count)
                {
                    break;
                }
            }
            if (ReadData.frameIndex == frameIndex)
            {
                return ReadData;
            }
            else
                return null;
        }

        /// <summary>
        /// Zeroed frame indices mark the slots as empty, and both pointers return to the first
        /// slot.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < RingBufferList.Count; i++)
            {
                RingBufferList[i].frameIndex = 0;
            }
            WriteData = RingBufferList[0];
            ReadData = RingBufferList[0];
        }

        /// <summary>
        /// Finds the slot for fromIndex the same way ReadBuffer does. It adds offset to that slot
        /// and to each following one until the walk reaches WriteData or a frame not above
        /// fromIndex. If fromIndex is not stored, it returns without changes.
        /// </summary>
        public void FixBuffer(int fromIndex,LSVector offset)
        {
            ReadData = WriteData;
            int whileLoop = 0;
            while (ReadData.frameIndex != fromIndex && ReadData.frameIndex < fromIndex)
            {
                whileLoop += 1;
                ReadNext();

                if (whileLoop > RingBufferList.Count)
                {
                    return;
                }
            }
            if (ReadData.frameIndex == fromIndex)
            {
                do
                {
                    ReadData.transformData.SetPosByPredict(ReadData.transformData.Pos + offset);
                    LSLog.Log(LSLogTag.LogDefault, "fix buffer " + ReadData.frameIndex.ToString());
                    ReadNext();
                } while (ReadData != WriteData && ReadData.frameIndex > fromIndex);
            }
        }

    }

    public class PredictCommand: RingBufferData<PredictCommand>
    {
        public long frameIndex;
        public Command data;
        public Command highPrioityData;
        public bool highPrioity;
        public PredictCommand()
        {
        }
    }

    public class PredictCommandRingBuffer : RingBuffer<PredictCommand>
    {
        List<PredictCommand> commandList = null;
        public PredictCommandRingBuffer(int count) : base(count)
        {
            commandList = new List<PredictCommand>();
        }
        /// <summary>
        /// Always advances, so several commands can share one frame index.
        /// </summary>
        public void WriteBuffer(Command data, Command highPrioityData, int frameIndex, bool highPrioity)
        {
            WriteData.data = data;
            WriteData.frameIndex = frameIndex;
            WriteData.highPrioity = highPrioity;
            WriteData.highPrioityData = highPrioityData;
            WriteData = WriteData.Next;
        }
        /// <summary>
        /// Collects every slot equal to frameIndex, walking from the oldest slot until a later
        /// frame is met or Count steps pass. The same list instance is cleared and reused on each
        /// call, so a caller holding the result sees it change on the next read.
        /// </summary>
        public List<PredictCommand> ReadBuffer(int frameIndex)
        {
            commandList.Clear();
            ReadData = WriteData;
            int whileLoop = 0;
            while (ReadData.frameIndex <= frameIndex)
            {
                whileLoop += 1;
                if(ReadData.frameIndex == frameIndex)
                {
                    commandList.Add(ReadData);
                }
                ReadNext();
                if (whileLoop >= RingBufferList.Count)
                {
                    break;
                }
            }
            return commandList;
        }
    }

    public class RingBuffer<T> where T : RingBufferData<T>, new()
    {
        protected List<T> RingBufferList;

        protected T WriteData;
        protected T ReadData;
        /// <summary>
        /// count must be at least 1, because with 0 RingBufferList[0] throws
        /// ArgumentOutOfRangeException. Slot i links Next to i+1 and Last to i-1, wrapping at both
        /// ends; with one slot, the slot links to itself.
        /// </summary>
        public RingBuffer(int count)
        {
            RingBufferList = new List<T>(count);
            for (int i = 0; i < count; i++)
            {
                T bufferData = new T();
                RingBufferList.Add(bufferData);
            }
            for (int i = 0; i < count; i++)
            {
                if (i == count - 1)
                {
                    RingBufferList[i].Next = RingBufferList[0];
                }
                else
                {
                    RingBufferList[i].Next = RingBufferList[i + 1];
                }
                if (i == 0)
                {
                    RingBufferList[i].Last = RingBufferList[count-1];
                }
                else
                {
                    RingBufferList[i].Last = RingBufferList[i - 1];
                }

            }

            WriteData = RingBufferList[0];
            ReadData = RingBufferList[0];
        }

        public T ReadNext()
        {
            ReadData = ReadData.Next;
            return ReadData;
        }
    }

    public class RingBufferData<T> where T : new()
    {
        public T Next;
        public T Last;
    }
}
