/* Stand-in for the Unity engine: the attributes the scripts carry. Only RequireComponent does
 * anything here (AddComponent adds the components it names). */
using System;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type componentType;

		public RequireComponent(Type requiredComponent) {
			componentType = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute {
	}

	public class HeaderAttribute : PropertyAttribute {
		public HeaderAttribute(string header) {
		}
	}

	public sealed class RangeAttribute : PropertyAttribute {
		public RangeAttribute(float min, float max) {
		}
	}
}
