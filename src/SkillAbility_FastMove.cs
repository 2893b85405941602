/*
 * Moves the owning entity along a configured offset over a set number of frames. Update consumes
 * the IsToStart flag; DoFastMove records the start position and frame count, fires the start
 * effects and sound, and raises IsMove. UpdateFastMoveTime then advances one frame per Update,
 * placing the entity at a linear fraction of the offset from that start position, and on the last
 * call snaps to the full offset and resets the counters. All of this state lives in ability data
 * fetched lazily from the parent, which Overwrite replaces with another instance's copy.
 */
using GameData;
using DeepCopy;
using GFramework;

namespace BattleLogic
{
    [Snapshot]
    public class SkillAbility_FastMove : LSSkillAbility
    {
        private AbilityData_FastMove m_data;
        /// <summary>
        /// Fetched from the parent on first access and cached in m_data. After Overwrite sets
        /// m_data to null, the next access fetches it again.
        /// </summary>
        private AbilityData_FastMove data
        {
            get
            {
                if (m_data == null)
                    m_data = Parent.GetSkillAbilityData<AbilityData_FastMove>();
                return m_data;
            }
        }
        public void DoFastMove()
        {
            XplActTemplate.StructActTemplate.FrameData.FastMoveParamData fastMove = data.fastMove;

            // Only auto moves start. Otherwise IsMove stays false and UpdateFastMoveTime does
            // nothing.
            if (data.fastMove != null && data.fastMove.m_bAuto)
            {
                data.MoveTime = fastMove.m_nMoveTime;
                // Each frame's position is computed from this saved start rather than from the
                // current position, so steps never accumulate drift.
                data.StartPos = Parent.Transform.Pos;

                for (int i = 0; i < fastMove.m_oStartEffects.Count; i++)
                {
                    Parent.Behavior.ActiveSkillEffect(fastMove.m_oStartEffects[i], null, null);
                }
                Parent.Audio.PlayAudioByID(fastMove.m_strMoveSound, true);
                data.IsMove = true;
            }
        }

        public override void Update()
        {
            if (data.IsToStart)
            {
                DoFastMove();
                data.IsToStart = false;
            }
            UpdateFastMoveTime();
        }

        private void UpdateFastMoveTime()
        {
            var fastMoveData = data;
            if (fastMoveData.IsMove)
            {
                // Example with MoveTime 4: the first four calls raise MoveAddTime to 1 through 4
                // and place the entity at 1/4 through 4/4 of the offset. The fifth call takes the
                // else branch, snaps to the full offset and clears the move.
                if (fastMoveData.MoveAddTime < fastMoveData.MoveTime)
                {
                    ++fastMoveData.MoveAddTime;
                    LSVector FrameCompDis = fastMoveData.fastMove.m_vecRelatPos;
                    // The offset's x is mirrored when FaceRight is set; y and z are used as
                    // configured.
                    FrameCompDis.x = Parent.Transform.FaceRight ? -FrameCompDis.x : FrameCompDis.x;
                    // The dash covers MoveAddTime/MoveTime of the relative offset by this frame.
                    FrameCompDis = FrameCompDis * fastMoveData.MoveAddTime / fastMoveData.MoveTime + fastMoveData.StartPos;
                    // When TestOutBound returns true, this frame's position is not applied and the
                    // entity keeps its previous spot.
                    if (!game.GroundPickManager.TestOutBound(ref FrameCompDis))
                    {
                        Parent.Transform.SetPos(FrameCompDis);
                    }
                }
                else
                {
                    LSVector CompDis = fastMoveData.fastMove.m_vecRelatPos;
                    CompDis.x = Parent.Transform.FaceRight ? -CompDis.x : CompDis.x;
                    CompDis += fastMoveData.StartPos;
                    if (!game.GroundPickManager.TestOutBound(ref CompDis))
                    {
                        Parent.Transform.SetPos(CompDis);
                    }

                    Parent.Transform.SetPos(CompDis);

                    // Zeroing both counters and clearing IsMove stops further updates until the
                    // next DoFastMove.
                    fastMoveData.MoveAddTime = 0;
                    fastMoveData.MoveTime = 0;
                    fastMoveData.IsMove = false;
                }
            }
        }
        public override void Overwrite(LSSkillAbility other)
        {
            // Runs once per overwrite cycle. A null source clears the local data; otherwise the
            // local data is allocated if needed and overwritten from the source.
            if (IsOverwrote) return;
            if (other is SkillAbility_FastMove)
            {
                var tOwner = other as SkillAbility_FastMove;
                if (tOwner.m_data == null)
                {
                    m_data = null;
                }
                else
                {
                    if (m_data == null) m_data = new AbilityData_FastMove();
                    m_data.Overwrite(tOwner.m_data);
                }

            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
