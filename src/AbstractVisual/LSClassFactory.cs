/*
 * Builds components, scene helpers and managers from a type parameter. Most methods just call the
 * parameterless constructor, while the CreateClass overloads test typeof(T) against a fixed chain
 * of known types and call each one's own constructor, passing the game or entity world where that
 * constructor takes one. The static Instance field holds one factory object reachable through the
 * class. Every method is virtual, so a subclass can change how any of these types is built.
 */
using BattleLogic;

namespace AbstractVisual
{
    public class LSClassFactory
    {
        /// <summary>
        /// Static and never assigned in this class, so it stays null until other code stores a
        /// factory in it.
        /// </summary>
        public static LSClassFactory Instance;

        public virtual T CreateComponent<T>() where T : LSComponent, new()
        {
            return new T();
        }

        public virtual T CreateVirtualCompent<T>() where T : LSComponent, new()
        {
            return new T();
        }

        /// <summary>
        /// Builds T and returns it as Tbase using "as", so the result is null when T cannot be
        /// converted to Tbase; LSHudDropItemComp is constructed directly before that fallback runs.
        /// </summary>
        public virtual Tbase CreateComponent<T, Tbase>()
            where T : LSComponent, new()
            where Tbase : LSComponent, new()
        {
            if (typeof(T) == typeof(LSHudDropItemComp))
                return new LSHudDropItemComp() as Tbase;
            return new T() as Tbase;
        }

        /// <summary>
        /// Checks run in order and the first match wins. Only the fallback at the end uses the obj
        /// array as constructor arguments; the special cases pick out only the values they need.
        /// </summary>
        public virtual T CreateClass<T>(LSGame game, params object[] obj) where T : class
        {
            if (typeof(T) == typeof(EffectPlayer))
                return new EffectPlayer() as T;
            if (typeof(T) == typeof(LSSceneAnimator))
            {
                // LSSceneAnimator takes its first extra argument; a null or empty array is logged
                // and yields null rather than throwing.
                if (obj != null && obj.Length > 0)
                {
                    return new LSSceneAnimator(obj[0]) as T;
                }

                LSLog.LogError("LSSceneAnimator 构建参数异常!");
                return null;
            }
            if (typeof(T) == typeof(LSSceneDynamicBg))
                return new LSSceneDynamicBg() as T;
            if (typeof(T) == typeof(LSScenePreLoad))
                return new LSScenePreLoad(game) as T;
            if (typeof(T) == typeof(LSSceneVisual))
                return new LSSceneVisual(game) as T;
            if (typeof(T) == typeof(LSCollisionVisual))
                return new LSCollisionVisual() as T;
            if (typeof(T) == typeof(LSGameInputHelper))
                return new LSGameInputHelper(game) as T;
            if (typeof(T) == typeof(LSCameraTouchHelper))
                return new LSCameraTouchHelper(game) as T;
            if(typeof(T) == typeof(LSSceneGuideCtrlComp))
                return new LSSceneGuideCtrlComp(game) as T;
            if (typeof(T) == typeof(LSSceneGogo))
                return new LSSceneGogo(game) as T;
            if (typeof(T) == typeof(LSWarningEffectManager))
                return new LSWarningEffectManager(game) as T;
            if (typeof(T) == typeof(LSWarningEffect))
                return new LSWarningEffect() as T;
            if (typeof(T) == typeof(LSSceneStateTriggerComp))
            {
                object[] param = obj;
                // Requires exactly two arguments. For example, (game, "3", state) becomes trigger
                // ID 3 through Convert.ToInt32, and the second argument is cast with "as", so a
                // value that is not an LSState arrives as null.
                if (param != null && param.Length == 2)
                {
                    return new LSSceneStateTriggerComp(game, System.Convert.ToInt32(param[0]), param[1] as LSState) as T;
                }

                LSLog.LogError("LSSceneStateTriggerComp 构建参数异常!");
                return null;
            }
            // The unit of a scene performed in a scenario, given its perform data.
            if (typeof(T) == typeof(LSScenarioSceneUnit))
                return new LSScenarioSceneUnit(game, obj != null && obj.Length > 0 ? obj[0] as GameData.PerformSceneData : null) as T;

            // Types with no case above go through reflection with only obj as the constructor
            // arguments, so game is not passed; a type whose constructor needs the game must be
            // listed above.
            return System.Activator.CreateInstance(typeof(T), obj) as T;
        }

        /// <summary>
        /// Same scheme keyed on an entity world: only LSSkillTimeLineManager gets the world, and
        /// every other type is built by reflection from obj alone.
        /// </summary>
        public virtual T CreateClass<T>(LSEntityWorld entityWorld, params object[] obj) where T : class
        {
            if (typeof(T) == typeof(LSSkillTimeLineManager))
                return new LSSkillTimeLineManager(entityWorld) as T;

            return System.Activator.CreateInstance(typeof(T), obj) as T;
        }

        /// <summary>
        /// Plain parameterless construction; the virtual method lets a subclass hook in.
        /// </summary>
        public virtual T CreateManager<T>() where T : class, new()
        {
            return new T();
        }
    }
}
