// Stands in for the comparers behaviac generates for the game's tree value types (registered by
// BehaviorLoaderImplement through ComparerRegister).
namespace behaviac
{
    public class CompareValue_SceneEvent : CompareValue { }

    public class CompareValue_GuessResult : CompareValue { }

    public class CompareValue_PaceType : CompareValue { }

    public class CompareValue_BT_SteadyShieldState : CompareValue { }

    public class CompareValue_NoBattleAction : CompareValue { }

    public class CompareValue_BehaviorStateEnum : CompareValue { }

    public class CompareValue_ParamData : CompareValue { }

    public class CompareValue_Vec2 : CompareValue { }
}
