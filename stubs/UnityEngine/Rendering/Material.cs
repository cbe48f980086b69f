/* Stand-in for the Unity engine: Shader (found by name; PropertyToID gives one stable id per
 * property name) and Material, which keeps every value set on it per property (colours, floats,
 * textures with their offset) and gives it back. Nothing is drawn. */
using System.Collections.Generic;

namespace UnityEngine {

	public class Shader : Object {
		static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader() {
		}

		/// <summary>
		/// Any name gives a shader here, made on first request and cached, whereas Unity returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) {
			if (!found.TryGetValue(name, out Shader shader)) {
				shader = new Shader { name = name };
				found[name] = shader;
			}
			return shader;
		}

		public static int PropertyToID(string name) {
			lock (propertyIds) {
				if (!propertyIds.TryGetValue(name, out int id)) {
					id = propertyIds.Count + 1;
					propertyIds[name] = id;
				}
				return id;
			}
		}
	}

	public class Material : Object {
		Shader materialShader;
		int queue = -1;
		Dictionary<int, object> values = new Dictionary<int, object>();

		// A blank placeholder (Resources).
		Material() : this(Shader.Find("Standard")) {
		}

		public Material(Shader shader) {
			materialShader = shader;
			values[Shader.PropertyToID("_Color")] = Color.white;
			name = "";
		}

		public Material(Material source) {
			materialShader = source.materialShader;
			queue = source.queue;
			values = new Dictionary<int, object>(source.values);
			name = source.name;
		}

		internal override void CopyFrom(Object original) {
			values = new Dictionary<int, object>(((Material)original).values);
		}

		public int renderQueue {
			// Unless set, this stub gives 2000 for every shader, whereas Unity takes the queue
			// from the shader.
			get { return queue >= 0 ? queue : 2000; }
			set { queue = value; }
		}

		public Color color {
			get { return Get(Shader.PropertyToID("_Color"), new Color(0f, 0f, 0f, 0f)); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture {
			get { return Get(Shader.PropertyToID("_MainTex"), TextureSlot.Empty).texture; }
			set {
				int id = Shader.PropertyToID("_MainTex");
				values[id] = new TextureSlot(value, Get(id, TextureSlot.Empty));
			}
		}

		public Vector2 mainTextureOffset {
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		// A property exists once it holds a value (every material starts with _Color).
		public bool HasProperty(string propertyName) {
			// Unity answers from the properties the shader declares instead, so there a property
			// can exist before any value is set.
			return values.ContainsKey(Shader.PropertyToID(propertyName));
		}

		T Get<T>(int id, T fallback) {
			return values.TryGetValue(id, out object value) && value is T typed ? typed : fallback;
		}

		public void SetColor(string propertyName, Color color) {
			values[Shader.PropertyToID(propertyName)] = color;
		}

		public void SetFloat(string propertyName, float value) {
			SetFloat(Shader.PropertyToID(propertyName), value);
		}

		public void SetFloat(int nameID, float value) {
			values[nameID] = value;
		}

		public float GetFloat(string propertyName) {
			return Get(Shader.PropertyToID(propertyName), 0f);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			int id = Shader.PropertyToID(propertyName);
			TextureSlot slot = Get(id, TextureSlot.Empty);
			values[id] = new TextureSlot(slot.texture, slot) { offset = offset };
		}

		public Vector2 GetTextureOffset(string propertyName) {
			return Get(Shader.PropertyToID(propertyName), TextureSlot.Empty).offset;
		}

		// A texture property: the texture with its offset and scale.
		struct TextureSlot {
			internal static readonly TextureSlot Empty = new TextureSlot { scale = Vector2.one };

			internal Texture texture;
			internal Vector2 offset;
			internal Vector2 scale;

			internal TextureSlot(Texture texture, TextureSlot previous) {
				this.texture = texture;
				offset = previous.offset;
				scale = previous.scale;
			}
		}
	}
}
