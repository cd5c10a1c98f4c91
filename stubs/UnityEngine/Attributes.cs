// Stand-in for Unity's engine API: attributes (not Unity's code).
using System;

namespace UnityEngine;

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class ExecuteInEditMode : Attribute { }
public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
	public Type t;
	public RequireComponent(Type requiredComponent) { t = requiredComponent; }
}
