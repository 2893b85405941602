/*
 * Reflection helpers that read a named field from an object; CheckSkillConfigIsRight uses them to
 * reach the behavior director's non-public action lists. GetValue looks the field up through
 * GetField and then reads it. A missing field is logged through behaviac and yields null instead
 * of an exception.
 */
using BattleLogic;
using System;
using System.Reflection;

public partial class BossAgent : EntityAgent
{
    #region 反射机制处理函数

    public object GetValue(Type type, string fieldName, object target, BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
    {
        FieldInfo fieldInfo = GetField(type, fieldName, bindingAttr);
        if (fieldInfo == null)
        {
            return null;
        }
        return GetValue(fieldInfo, target);
    }

    public FieldInfo GetField(Type type, string fieldName, BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
    {
        FieldInfo field = type.GetField(fieldName, bindingAttr);
        if (field == null)
        {
            behaviac.Agent.LogMessage(string.Format("ReflectionTool::GetField {0} of {1} is not exist!", fieldName, type.FullName));
        }
        return field;
    }

    public object GetValue(FieldInfo field, object target)
    {
        if (field == null)
        {
            behaviac.Agent.LogMessage("ReflectionTool::GetValue field is not exist!");
            return null;
        }
        // For a static field, FieldInfo.GetValue ignores target, so null may be passed.
        return field.GetValue(target);
    }
    #endregion
}
