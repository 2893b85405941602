/*
 * Holds the per-entity state of a fast-move skill ability: the move parameters, a moving flag, the
 * elapsed and added move time, and the starting position. Reset and OverrideData act on only four
 * values: the parameters and the start, clear and move flags. Overwrite copies the parameters, the
 * move flag, both times and the start position, then hands over to the base class and
 * Overwrite_Custom.
 */
namespace BattleLogic
{
    using static GameData.XplActTemplate;
    using DeepCopy;
    using GameData;
    [DeepCopy.Snapshot]
	public class AbilityData_FastMove : LSSkillAbilityData
	{
        /// <summary>
        /// The move parameters, which are null after Reset. Overwrite and OverrideData both take
        /// the other instance's reference rather than building a new object.
        /// </summary>
        public StructActTemplate.FrameData.FastMoveParamData fastMove = null;
        private int moveTime = 0;
        private int moveAddTime = 0;
        private bool bMove = false;
        private LSVector startPos;

        public bool IsMove
        {
            get
            {
                return bMove;
            }
            set
            {
                bMove = value;
            }
        }

        public int MoveTime
        {
            get
            {
                return moveTime;
            }
            set
            {
                moveTime = value;
            }
        }

        public LSVector StartPos
        {
            get
            {
                return startPos;
            }
            set
            {
                startPos = value;
            }
        }

        public int MoveAddTime
        {
            get
            {
                return moveAddTime;
            }
            set
            {
                moveAddTime = value;
            }
        }

        /// <summary>
        /// moveTime, moveAddTime and startPos are left as they were, so a reused instance keeps its
        /// old move timing and position until they are set again.
        /// </summary>
        public override void Reset()
        {
            fastMove = null;
            IsToStart = false;
            IsToClear = false;
            IsMove = false;
        }

        public override void OverrideData(EntityComponentData componentData)
        {
            base.OverrideData(componentData);
            // The argument must be an AbilityData_FastMove. For any other type the as-cast yields
            // null and the next line throws.
            AbilityData_FastMove skillComponent = componentData as AbilityData_FastMove;
            this.fastMove = skillComponent.fastMove;
            this.IsToStart = skillComponent.IsToStart;
            this.IsToClear = skillComponent.IsToClear;
            this.IsMove = skillComponent.IsMove;

        }

        public override void Overwrite(EntityComponentData other)
        {
            // When LSBase.HasOverwrite returns true for this instance, the method returns at once.
            // Then none of the fields are copied, and neither base.Overwrite nor Overwrite_Custom
            // runs.
            if (LSBase.HasOverwrite(this))
                return;
            if (other is AbilityData_FastMove)
            {
                var item = other as AbilityData_FastMove;

                this.fastMove = item.fastMove;
                this.bMove = item.bMove;
                this.moveTime = item.moveTime;
                this.moveAddTime = item.moveAddTime;
                // startPos.Overwrite is called on this instance's own value, and its result
                // replaces startPos.
                this.startPos = startPos.Overwrite(item.startPos);
            }

            base.Overwrite((EntityComponentData)other);
            this.Overwrite_Custom((EntityComponentData)other);
        }
    }
}
