// Stand-in for Unity's engine API: attributes (not Unity's code).
using System;

namespace UnityEngine;

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class ExecuteInEditMode : Attribute { }
/// <summary>
/// Unlike Unity's attributes, these two drop their arguments.
/// </summary>
public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
	public Type t;
	public RequireComponent(Type requiredComponent) { t = requiredComponent; }
}
