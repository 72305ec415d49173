//Small working replacement for R2API's utilities (outside library): the submodule attribute and the reflection helpers
using System;
using System.Reflection;

namespace R2API.Utils;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class R2APISubmoduleDependency : Attribute
{
    public R2APISubmoduleDependency(params string[] submodules)
    {
    }
}

public static class Reflection
{
    private const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    //A public or private field of the object's type or a base type
    public static void SetFieldValue(this object instance, string fieldName, object value)
    {
        Type type = instance.GetType();
        while (type.GetField(fieldName, AnyMember) == null)
            type = type.BaseType;
        type.GetField(fieldName, AnyMember).SetValue(instance, value);
    }

    //Through the property's setter, public or private
    public static void SetPropertyValue(this object instance, string propName, object value) =>
        instance.GetType().GetProperty(propName, AnyMember).SetValue(instance, value);
}
