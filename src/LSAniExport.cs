using System.Collections.Generic;
using System.IO;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// A model's exported animation data ("Model/{modelName}.bytes"): its body box, its attack
    /// boxes by name and its animations by name.
    /// </summary>
    /// <remarks>
    /// Binary layout (BinaryReader, little endian; a vector is three Int64 x, y, z; a string is
    /// BinaryWriter's length-prefixed UTF-8):
    /// body box: name, offset, size;
    /// Int32 attack box count, then per box: name, offset, size;
    /// Int32 animation count, then per animation: name, Boolean loop, Int32 length (1000 a frame),
    /// Int32 layer count, then per layer: box name, Int32 key count, then per key: Int32 frame
    /// index, center, rotation, real scale, extents, x axis, y axis.
    /// </remarks>
    public class LSAniExport
    {
        public LSBox bodyBox = new LSBox();
        public Dictionary<string, LSBox> dictAttackBoxes = new Dictionary<string, LSBox>();
        public Dictionary<string, LSAnimationData> dictAnims = new Dictionary<string, LSAnimationData>();

        public LSAnimationData GetAnim(string animName)
        {
            LSAnimationData data;
            if (animName != null && dictAnims.TryGetValue(animName, out data))
                return data;
            return null;
        }

        /// <summary>Length of the animation in frames; 0 when the model has no such animation.</summary>
        public float GetAnimLengthFrame(string animName)
        {
            LSAnimationData data = GetAnim(animName);
            return data == null ? 0 : data.length / 1000f;
        }

        public void Deserialize(BinaryReader reader)
        {
            bodyBox = ReadBox(reader);

            dictAttackBoxes.Clear();
            int boxCount = reader.ReadInt32();
            for (int i = 0; i < boxCount; i++)
            {
                LSBox box = ReadBox(reader);
                dictAttackBoxes[box.boxName] = box;
            }

            dictAnims.Clear();
            int animCount = reader.ReadInt32();
            for (int i = 0; i < animCount; i++)
            {
                LSAnimationData anim = new LSAnimationData();
                anim.AnimName = reader.ReadString();
                anim.loop = reader.ReadBoolean();
                anim.length = reader.ReadInt32();
                int layerCount = reader.ReadInt32();
                for (int j = 0; j < layerCount; j++)
                {
                    LSAnimationLayerData layer = new LSAnimationLayerData();
                    layer.boxName = reader.ReadString();
                    int keyCount = reader.ReadInt32();
                    for (int k = 0; k < keyCount; k++)
                    {
                        KeyFrame key = new KeyFrame();
                        key.frameIndex = reader.ReadInt32();
                        key._center = ReadVector(reader);
                        key.rotation = ReadVector(reader);
                        key._realScale = ReadVector(reader);
                        key._extents = ReadVector(reader);
                        key._xAxis = ReadVector(reader);
                        key._yAxis = ReadVector(reader);
                        layer.frameList.Add(key);
                    }
                    anim.lstLayerData.Add(layer);
                }
                dictAnims[anim.AnimName] = anim;
            }
        }

        private static LSBox ReadBox(BinaryReader reader)
        {
            LSBox box = new LSBox();
            box.boxName = reader.ReadString();
            box.ResetOffset(ReadVector(reader));
            box.ResetSize(ReadVector(reader));
            return box;
        }

        private static LSVector ReadVector(BinaryReader reader)
        {
            long x = reader.ReadInt64();
            long y = reader.ReadInt64();
            long z = reader.ReadInt64();
            return new LSVector(x, y, z);
        }

        public void Destroy()
        {
            dictAttackBoxes.Clear();
            dictAnims.Clear();
        }
    }
}
