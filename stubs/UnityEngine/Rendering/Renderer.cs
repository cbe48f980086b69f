/* Stand-in for the Unity engine: the renderer components (Renderer, MeshRenderer, MeshFilter,
 * SpriteRenderer, TrailRenderer, TextMesh) and the scene's lights and projectors. They keep what
 * the code sets; reading Renderer.material or MeshFilter.mesh makes this object's own copy once,
 * as Unity does. Nothing is drawn. */
using System;

namespace UnityEngine {

	public class Renderer : Component {
		static Material defaultMaterial;

		bool isEnabled = true;
		Material[] shared = new Material[0];
		// The copies this renderer made of its shared materials (a clone makes its own again).
		[NonSerialized] Material[] instances;

		protected Renderer() {
		}

		internal override void CopyFrom(Object original) {
			shared = (Material[])((Renderer)original).shared.Clone();
		}

		// What Unity gives a new primitive: one material shared by all of them.
		internal static Material DefaultMaterial {
			get {
				if (defaultMaterial == null) {
					defaultMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
				}
				return defaultMaterial;
			}
		}

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public Material sharedMaterial {
			get { return shared.Length > 0 ? shared[0] : null; }
			set {
				if (shared.Length == 0) {
					shared = new Material[1];
				}
				shared[0] = value;
			}
		}

		Material Instance(int index) {
			if (instances == null || instances.Length != shared.Length) {
				Material[] grown = new Material[shared.Length];
				if (instances != null) {
					Array.Copy(instances, grown, Math.Min(instances.Length, grown.Length));
				}
				instances = grown;
			}
			Material current = shared[index];
			if (current == null) {
				// Missing art: a blank material of this renderer's own.
				current = new Material(Shader.Find("Standard"));
			} else if (ReferenceEquals(current, instances[index])) {
				return current;
			} else {
				current = new Material(current) { name = current.name + " (Instance)" };
			}
			shared[index] = current;
			instances[index] = current;
			return current;
		}

		public Material material {
			get {
				if (shared.Length == 0) {
					shared = new Material[1];
				}
				return Instance(0);
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials {
			get {
				Material[] result = new Material[shared.Length];
				for (int i = 0; i < shared.Length; i++) {
					result[i] = Instance(i);
				}
				return result;
			}
			set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer {
		MeshRenderer() {
		}
	}

	public sealed class MeshFilter : Component {
		Mesh shared;
		// The copy this filter made of its shared mesh, or the mesh assigned through .mesh.
		[NonSerialized] Mesh instance;

		MeshFilter() {
		}

		public Mesh sharedMesh {
			get { return shared; }
			set { shared = value; }
		}

		public Mesh mesh {
			get {
				if (shared == null) {
					shared = new Mesh();
					instance = shared;
				} else if (!ReferenceEquals(shared, instance)) {
					Mesh copy = Instantiate(shared);
					copy.name = shared.name + " Instance";
					shared = copy;
					instance = copy;
				}
				return shared;
			}
			set {
				shared = value;
				instance = value;
			}
		}
	}

	public sealed class SpriteRenderer : Renderer {
		SpriteRenderer() {
		}

		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;
	}

	public sealed class TrailRenderer : Renderer {
		TrailRenderer() {
		}

		public float time { get; set; } = 5f;
	}

	public sealed class TextMesh : Component {
		TextMesh() {
		}

		public string text { get; set; } = "Hello World";
	}

	public sealed class Projector : Behaviour {
		Projector() {
		}

		public Material material { get; set; }
	}

	public sealed class Light : Behaviour {
		Light() {
		}

		public float intensity { get; set; } = 1f;
	}
}
