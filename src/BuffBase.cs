/*
 * Keeps a buff's components in a dictionary keyed by component type, with at most one component
 * per type, and passes each lifecycle or combat event on to every stored component. AddComponent
 * creates a component, links it to this buff, its entity and the message pipe, and then runs its
 * OnInit. After that, the virtual On* methods forward enter, update, tick, hit, heal, count,
 * skill, kill and revive events to every component. The dictionary is created only when the first
 * component is added, so every broadcast and lookup treats a null dictionary as having no
 * components. Overwrite copies the components and the entity reference from another BuffBase
 * before it chains to the base copy.
 */
using System;
using System.Collections.Generic;
namespace BattleLogic
{
    public class BuffBase : LSBase_Entity
    {
        /// <summary>
        /// AddComponent copies this into each new component at the moment it is added, so it has to
        /// be set before components are added; a component added while it is null gets null.
        /// </summary>
        public LSEntity entityLogic;
        /// <summary>
        /// Keys are typeof(T) of the generic argument, not the runtime type of the instance, so
        /// GetComponent must be called with the same type argument that AddComponent used.
        /// </summary>
        Dictionary<Type, LSBuffComponent> dictCom = null;

        public BuffBase() : base()
        {
        }

        public BuffBase(LSEntityWorld entityWorld) : base(entityWorld)
        {
        }
        /// <summary>
        /// If a component of type T is already present, the existing one is not returned and parms
        /// are ignored; the caller gets null. OnInit runs last, after Parent, EntityLogic,
        /// buffAttrID and the message pipe are set, so a component's OnInit can rely on all of them
        /// and may also replace buffAttrID.
        /// </summary>
        public T AddComponent<T>(int attrId = 0, string[] parms = null) where T : LSBuffComponent, new()
        {
            if (dictCom == null)
                dictCom = new System.Collections.Generic.Dictionary<System.Type, LSBuffComponent>();
            System.Type type = typeof(T);
            if (!dictCom.ContainsKey(type))
            {
                T result = System.Activator.CreateInstance<T>();
                dictCom.Add(type, result);
                // The cast uses as, so when this object is not a BuffInstance, Parent is set to
                // null instead of throwing.
                result.Parent = (this as BuffInstance);
                result.EntityLogic = this.entityLogic;
                result.buffAttrID = attrId;
                base.PlugInMsgPipe(result);
                result.OnInit(this.game, parms);
                return result;
            }else
                return default(T);
        }

        /// <summary>
        /// Lookup is by exact key, so a component stored under a derived type is not found by
        /// asking for its base type. Returns null when nothing is stored or the type is absent.
        /// </summary>
        public T GetComponent<T>() where T : LSBuffComponent
        {
            if (dictCom == null) return default(T);
           
            System.Type type = typeof(T);
            LSBuffComponent val = null;
            if (dictCom.TryGetValue(type , out val))
            {
                return val as T;
            }
            return default(T);
        }

        /// <summary>
        /// Components are visited in dictionary enumeration order. A component must not add
        /// components during any broadcast in this class, because changing the dictionary while it
        /// is being enumerated throws InvalidOperationException.
        /// </summary>
        protected virtual void OnEnter(bool isReconnect= false)
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        // Null entries are skipped. On a reconnect, the gate below can also hold
                        // back individual components.
                        if (it.Current.Value != null && CheckCanEnterInReconnect(isReconnect, it.Current.Value))
                        {
                            it.Current.Value.OnEnter();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// With isReconnect false, every component enters. With it true, only components of type
        /// LSBuff_RedoMaxMPPercentSec, including its subclasses because the test uses is, are held
        /// back.
        /// </summary>
        bool CheckCanEnterInReconnect(bool isReconnect,LSBuffComponent com)
        {
            if (!isReconnect)
                return true;
            if (com is LSBuff_RedoMaxMPPercentSec)
                return false;
            return true;
        }
        protected virtual void OnUpdate()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null)
                        {
                            it.Current.Value.OnUpdate();
                        }
                    }
                }
            }
        }

        protected virtual void OnExit()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null )
                        {
                            it.Current.Value.OnExit();
                        }
                    }
                }
            }
        }

        protected virtual void OnTick()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null)
                        {
                            it.Current.Value.OnTick();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The same context object is handed to each component in turn.
        /// </summary>
        protected virtual void OnBeHit(LSHitContext context)
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null )
                        {
                            it.Current.Value.OnBeHit(context);
                        }
                    }
                }
            }
        }

        public virtual void OnBeAttackBoxHit(LSHitContext context)
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null)
                        {
                            it.Current.Value.OnBeAttackBoxHit(context);
                        }
                    }
                }
            }
        }

        public virtual void OnAddHp()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null )
                        {
                            it.Current.Value.OnAddHp();
                        }
                    }
                }
            }
        }

        protected virtual void OnHitOther(LSHitContext context)
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null)
                        {
                            it.Current.Value.OnHitOther(context);
                        }
                    }
                }
            }
        }

        protected virtual void OnResetTime()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null )
                        {
                            it.Current.Value.OnResetTime();
                        }
                    }
                }
            }
        }

        protected virtual void OnAddCount()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null )
                        {
                            it.Current.Value.OnAddCount();
                        }
                    }
                }
            }
        }


        protected virtual void OnReleaseCount()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null )
                        {
                            it.Current.Value.OnReleaseCount();
                        }
                    }
                }
            }
        }

        protected virtual void OnSufferedPhysical()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null )
                        {
                            it.Current.Value.OnSufferedPhysical();
                        }
                    }
                }
            }
        }




        protected virtual void OnUseSkill(int skillId)
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null)
                        {
                            it.Current.Value.OnUseSkill(skillId);
                        }
                    }
                }
            }
        }

        protected virtual void OnBeforeKilled()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null )
                        {
                            it.Current.Value.OnBeforeKilled();
                        }
                    }
                }
            }
        }

        protected virtual void OnAfterKilled()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null)
                        {
                            it.Current.Value.OnAfterKilled();
                        }
                    }
                }
            }
        }

        protected virtual void OnRevive()
        {
            if (dictCom != null)
            {
                using (Dictionary<Type, LSBuffComponent>.Enumerator it = dictCom.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        if (it.Current.Value != null )
                        {
                            it.Current.Value.OnRevive();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no component of type T is present, so callers cannot tell a
        /// missing component from one whose ParamString is empty.
        /// </summary>
        protected virtual string GetBuffParamString<T>() where T :LSBuffComponent
        {
            T com = GetComponent<T>();
            if (com!=null)
            {
                return com.ParamString();
            }
            return "";
        }
        public override void Overwrite(LSBase_Entity other)
        {
            // When HasOverwrite(this) is true, every step below is skipped, including the base and
            // custom copies.
            if (HasOverwrite(this)) return;
            if (other is BuffBase castOther)
            {
              // A null source dictionary nulls ours. Otherwise one is created if needed and its
              // contents are copied from the source, so both sides end up with matching entries.
              if (castOther.dictCom == null)
              {
              	  dictCom = null;
              }
              else
              {
              	  if (dictCom == null)
              		  dictCom = new Dictionary<Type,LSBuffComponent>();
              	  dictCom.Overwrite(castOther.dictCom);
              }
              // The entity reference goes through SnapshotHelper instead of a plain assignment.
              this.entityLogic = SnapshotHelper.Overwrite_LSEntity(this.entityLogic, castOther.entityLogic);

            }
            // The base and custom copies run even when other is not a BuffBase, in which case only
            // the fields above are left untouched.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        // End of Class
    }
}
