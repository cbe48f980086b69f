/* Stand-in for the Unity engine: GameObject.CreatePrimitive. The object gets a MeshFilter with a
 * real mesh of Unity's primitive shape and size (shared by all primitives of that shape, as
 * Unity's built-in meshes are) and a MeshRenderer with the default material; no collider, as the
 * callers keep only the mesh. */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum PrimitiveType {
		Sphere,
		Capsule,
		Cylinder,
		Cube,
		Plane,
		Quad
	}

	public partial class GameObject {
		static readonly Dictionary<PrimitiveType, Mesh> primitiveMeshes = new Dictionary<PrimitiveType, Mesh>();

		public static GameObject CreatePrimitive(PrimitiveType type) {
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().sharedMesh = PrimitiveMesh(type);
			go.AddComponent<MeshRenderer>().sharedMaterial = Renderer.DefaultMaterial;
			return go;
		}

		static Mesh PrimitiveMesh(PrimitiveType type) {
			if (primitiveMeshes.TryGetValue(type, out Mesh mesh) && mesh != null) {
				return mesh;
			}
			List<Vector3> vertices = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> triangles = new List<int>();
			switch (type) {
				case PrimitiveType.Quad:
					AddFace(vertices, uvs, triangles, Vector3.zero, Vector3.right, Vector3.up);
					break;
				case PrimitiveType.Cube:
					AddFace(vertices, uvs, triangles, new Vector3(0f, 0f, -0.5f), Vector3.right, Vector3.up);
					AddFace(vertices, uvs, triangles, new Vector3(0f, 0f, 0.5f), Vector3.left, Vector3.up);
					AddFace(vertices, uvs, triangles, new Vector3(0f, 0.5f, 0f), Vector3.right, Vector3.forward);
					AddFace(vertices, uvs, triangles, new Vector3(0f, -0.5f, 0f), Vector3.right, Vector3.back);
					AddFace(vertices, uvs, triangles, new Vector3(0.5f, 0f, 0f), Vector3.forward, Vector3.up);
					AddFace(vertices, uvs, triangles, new Vector3(-0.5f, 0f, 0f), Vector3.back, Vector3.up);
					break;
				case PrimitiveType.Plane:
					// 10 x 10 units in x and z, facing up, 10 x 10 cells.
					for (int z = 0; z <= 10; z++) {
						for (int x = 0; x <= 10; x++) {
							vertices.Add(new Vector3(x - 5f, 0f, z - 5f));
							uvs.Add(new Vector2(x / 10f, z / 10f));
						}
					}
					for (int z = 0; z < 10; z++) {
						for (int x = 0; x < 10; x++) {
							int a = z * 11 + x, b = a + 11, c = a + 1, d = b + 1;
							triangles.AddRange(new[] { a, b, c, b, d, c });
						}
					}
					break;
				case PrimitiveType.Sphere:
					Lathe(vertices, uvs, triangles, Arc(0f, (float)Math.PI, 0.5f, 0f, 16));
					break;
				case PrimitiveType.Capsule: {
					List<Vector2> profile = Arc(0f, (float)Math.PI / 2f, 0.5f, -0.5f, 8);
					profile.AddRange(Arc((float)Math.PI / 2f, (float)Math.PI, 0.5f, 0.5f, 8));
					Lathe(vertices, uvs, triangles, profile);
					break;
				}
				case PrimitiveType.Cylinder:
					Lathe(vertices, uvs, triangles, new List<Vector2> {
						new Vector2(0f, -1f), new Vector2(0.5f, -1f), new Vector2(0.5f, -1f),
						new Vector2(0.5f, 1f), new Vector2(0.5f, 1f), new Vector2(0f, 1f)
					});
					break;
			}
			mesh = new Mesh { name = type.ToString() };
			mesh.vertices = vertices.ToArray();
			mesh.uv = uvs.ToArray();
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateNormals();
			primitiveMeshes[type] = mesh;
			return mesh;
		}

		// A unit square centred on center, spanned by right and up, facing -(right x up).
		static void AddFace(List<Vector3> vertices, List<Vector2> uvs, List<int> triangles, Vector3 center, Vector3 right, Vector3 up) {
			int first = vertices.Count;
			vertices.Add(center - right * 0.5f - up * 0.5f);
			vertices.Add(center + right * 0.5f - up * 0.5f);
			vertices.Add(center - right * 0.5f + up * 0.5f);
			vertices.Add(center + right * 0.5f + up * 0.5f);
			uvs.Add(new Vector2(0f, 0f));
			uvs.Add(new Vector2(1f, 0f));
			uvs.Add(new Vector2(0f, 1f));
			uvs.Add(new Vector2(1f, 1f));
			triangles.AddRange(new[] { first, first + 3, first + 1, first + 3, first, first + 2 });
		}

		// Points (radius, height) of an arc of a circle around height center, from angle from to
		// angle to (0 at the bottom pole, pi at the top).
		static List<Vector2> Arc(float from, float to, float radius, float center, int steps) {
			List<Vector2> points = new List<Vector2>();
			for (int i = 0; i <= steps; i++) {
				float angle = from + (to - from) * i / steps;
				points.Add(new Vector2(radius * (float)Math.Sin(angle), center - radius * (float)Math.Cos(angle)));
			}
			return points;
		}

		// Turns a profile (radius, height), listed from the bottom up, around the y axis.
		static void Lathe(List<Vector3> vertices, List<Vector2> uvs, List<int> triangles, List<Vector2> profile) {
			const int segments = 24;
			for (int k = 0; k < profile.Count; k++) {
				for (int s = 0; s <= segments; s++) {
					float angle = 2f * (float)Math.PI * s / segments;
					vertices.Add(new Vector3(profile[k].x * (float)Math.Cos(angle), profile[k].y, profile[k].x * (float)Math.Sin(angle)));
					uvs.Add(new Vector2((float)s / segments, (float)k / (profile.Count - 1)));
				}
			}
			for (int k = 0; k + 1 < profile.Count; k++) {
				if (profile[k] == profile[k + 1]) {
					continue;
				}
				for (int s = 0; s < segments; s++) {
					int a = k * (segments + 1) + s, b = a + 1, c = a + segments + 1, d = c + 1;
					if (profile[k].x > 0f) {
						triangles.AddRange(new[] { a, c, b });
					}
					if (profile[k + 1].x > 0f) {
						triangles.AddRange(new[] { b, c, d });
					}
				}
			}
		}
	}
}
