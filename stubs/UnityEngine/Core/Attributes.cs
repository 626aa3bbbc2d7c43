// Stand-in for the Unity engine: the attributes the game puts on its scripts and fields (declarations only,
// except SerializeField, which Instantiate honours, and RequireComponent, which AddComponent honours).
using System;

namespace UnityEngine {
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>
	/// Unity's RequireComponent can also take two or three types (m_Type1, m_Type2); this stub
	/// keeps just one.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute {
		public readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute {
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public class TooltipAttribute : PropertyAttribute {
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public sealed class RangeAttribute : PropertyAttribute {
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	/// <summary>
	/// Unity's SpaceAttribute has a height, 8 by default, and a constructor that takes one; this
	/// stub has neither.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute { }

	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public sealed class ColorUsageAttribute : PropertyAttribute {
		public readonly bool showAlpha;
		public ColorUsageAttribute(bool showAlpha) { this.showAlpha = showAlpha; }
	}
}
