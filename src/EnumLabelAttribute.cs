/*
 * Marks a field for custom inspector drawing and stores the given enum type's member names when
 * the attribute is constructed.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class EnumLabelAttribute : PropertyAttribute
{
    public EnumLabelAttribute(Type enumType)
    {
        EnumNames = Enum.GetNames(enumType);
    }
    
    public string[] EnumNames {get;private set;}
}
