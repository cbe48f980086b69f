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
			get { return queue >= 0 ? queue : 2000; }
			set { queue = value; }
		}

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture {
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset {
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		// A property exists once it holds a value (every material starts with _Color).
		public bool HasProperty(string propertyName) {
			return HasProperty(Shader.PropertyToID(propertyName));
		}

		public bool HasProperty(int nameID) {
			return values.ContainsKey(nameID);
		}

		T Get<T>(int id, T fallback) {
			return values.TryGetValue(id, out object value) && value is T typed ? typed : fallback;
		}

		public void SetColor(string propertyName, Color color) {
			SetColor(Shader.PropertyToID(propertyName), color);
		}

		public void SetColor(int nameID, Color color) {
			values[nameID] = color;
		}

		public Color GetColor(string propertyName) {
			return GetColor(Shader.PropertyToID(propertyName));
		}

		public Color GetColor(int nameID) {
			return Get(nameID, new Color(0f, 0f, 0f, 0f));
		}

		public void SetFloat(string propertyName, float value) {
			SetFloat(Shader.PropertyToID(propertyName), value);
		}

		public void SetFloat(int nameID, float value) {
			values[nameID] = value;
		}

		public float GetFloat(string propertyName) {
			return GetFloat(Shader.PropertyToID(propertyName));
		}

		public float GetFloat(int nameID) {
			return Get(nameID, 0f);
		}

		public void SetTexture(string propertyName, Texture texture) {
			SetTexture(Shader.PropertyToID(propertyName), texture);
		}

		public void SetTexture(int nameID, Texture texture) {
			values[nameID] = new TextureSlot(texture, Get(nameID, TextureSlot.Empty));
		}

		public Texture GetTexture(string propertyName) {
			return GetTexture(Shader.PropertyToID(propertyName));
		}

		public Texture GetTexture(int nameID) {
			return Get(nameID, TextureSlot.Empty).texture;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			SetTextureOffset(Shader.PropertyToID(propertyName), offset);
		}

		public void SetTextureOffset(int nameID, Vector2 offset) {
			TextureSlot slot = Get(nameID, TextureSlot.Empty);
			values[nameID] = new TextureSlot(slot.texture, slot) { offset = offset };
		}

		public Vector2 GetTextureOffset(string propertyName) {
			return GetTextureOffset(Shader.PropertyToID(propertyName));
		}

		public Vector2 GetTextureOffset(int nameID) {
			return Get(nameID, TextureSlot.Empty).offset;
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
