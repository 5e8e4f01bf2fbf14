/*
 * Class-only marker attribute with an IsEditorOnly flag, placed on JsonLoader.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class JsonLoaderAttribute : Attribute
{
    public bool IsEditorOnly;
}
