/* Stand-in for the Unity engine: Mesh, the vertex arrays and sub-mesh index lists, with Unity's
 * copy-in/copy-out arrays and its length checks; RecalculateNormals and RecalculateBounds
 * compute for real (bounds also follow every vertices assignment, as in Unity). Nothing is drawn. */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class Mesh : Object {
		Vector3[] meshVertices = new Vector3[0];
		Vector3[] meshNormals = new Vector3[0];
		Vector4[] meshTangents = new Vector4[0];
		Color[] meshColors = new Color[0];
		Vector2[] meshUv = new Vector2[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		Bounds meshBounds;

		public Mesh() {
		}

		internal override void CopyFrom(Object original) {
			Mesh source = (Mesh)original;
			meshVertices = (Vector3[])source.meshVertices.Clone();
			meshNormals = (Vector3[])source.meshNormals.Clone();
			meshTangents = (Vector4[])source.meshTangents.Clone();
			meshColors = (Color[])source.meshColors.Clone();
			meshUv = (Vector2[])source.meshUv.Clone();
			subMeshes = new List<int[]>();
			foreach (int[] indices in source.subMeshes) {
				subMeshes.Add((int[])indices.Clone());
			}
			meshBounds = source.meshBounds;
		}

		public int vertexCount {
			get { return meshVertices.Length; }
		}

		public Vector3[] vertices {
			get { return (Vector3[])meshVertices.Clone(); }
			set {
				Vector3[] given = value ?? new Vector3[0];
				// Unity resizes the normals, tangents, colours and UVs to the new vertex count,
				// but this stub empties them, so they must be assigned again after the vertices.
				if (given.Length != meshVertices.Length) {
					// A new vertex count drops the per-vertex data that no longer fits.
					meshNormals = new Vector3[0];
					meshTangents = new Vector4[0];
					meshColors = new Color[0];
					meshUv = new Vector2[0];
				}
				meshVertices = (Vector3[])given.Clone();
				RecalculateBounds();
			}
		}

		// Per-vertex data must match the vertex count (or be empty), else Unity refuses it.
		T[] VertexData<T>(T[] value, string property) {
			if (value == null || value.Length == 0) {
				return new T[0];
			}
			if (value.Length != meshVertices.Length) {
				Debug.LogError("Mesh: " + value.Length + " " + property + " for " + meshVertices.Length + " vertices; the mesh keeps its old ones.");
				return null;
			}
			return (T[])value.Clone();
		}

		public Vector3[] normals {
			get { return (Vector3[])meshNormals.Clone(); }
			set { meshNormals = VertexData(value, "normals") ?? meshNormals; }
		}

		public Vector4[] tangents {
			get { return (Vector4[])meshTangents.Clone(); }
			set { meshTangents = VertexData(value, "tangents") ?? meshTangents; }
		}

		public Color[] colors {
			get { return (Color[])meshColors.Clone(); }
			set { meshColors = VertexData(value, "colors") ?? meshColors; }
		}

		public Color32[] colors32 {
			get {
				Color32[] result = new Color32[meshColors.Length];
				for (int i = 0; i < result.Length; i++) {
					result[i] = meshColors[i];
				}
				return result;
			}
			set {
				Color32[] checkedValue = VertexData(value, "colors32");
				if (checkedValue == null) {
					return;
				}
				meshColors = new Color[checkedValue.Length];
				for (int i = 0; i < checkedValue.Length; i++) {
					meshColors[i] = checkedValue[i];
				}
			}
		}

		public Vector2[] uv {
			get { return (Vector2[])meshUv.Clone(); }
			set { meshUv = VertexData(value, "uv") ?? meshUv; }
		}

		// All sub-meshes' triangles, one after the other.
		public int[] triangles {
			get {
				List<int> all = new List<int>();
				foreach (int[] indices in subMeshes) {
					all.AddRange(indices);
				}
				return all.ToArray();
			}
			set {
				int[] given = value ?? new int[0];
				if (!CheckIndices(given)) {
					return;
				}
				subMeshes = new List<int[]> { (int[])given.Clone() };
			}
		}

		public int subMeshCount {
			get { return subMeshes.Count; }
			set {
				while (subMeshes.Count < value) {
					subMeshes.Add(new int[0]);
				}
				if (value >= 0 && subMeshes.Count > value) {
					subMeshes.RemoveRange(value, subMeshes.Count - value);
				}
			}
		}

		public Bounds bounds {
			get { return meshBounds; }
			set { meshBounds = value; }
		}

		bool CheckIndices(int[] indices) {
			if (indices.Length % 3 != 0) {
				Debug.LogError("Mesh: " + indices.Length + " triangle indices do not make whole triangles; the triangles are not changed.");
				return false;
			}
			foreach (int index in indices) {
				if (index < 0 || index >= meshVertices.Length) {
					Debug.LogError("Mesh: triangle index " + index + " names no vertex (the mesh has " + meshVertices.Length + "); the triangles are not changed.");
					return false;
				}
			}
			return true;
		}

		void CheckSubMesh(int submesh) {
			if (submesh < 0 || submesh >= subMeshes.Count) {
				throw new IndexOutOfRangeException("Mesh has no submesh " + submesh + " (it has " + subMeshes.Count + ").");
			}
		}

		public int[] GetTriangles(int submesh) {
			CheckSubMesh(submesh);
			return (int[])subMeshes[submesh].Clone();
		}

		public int[] GetIndices(int submesh) {
			return GetTriangles(submesh);
		}

		public void Clear() {
			meshVertices = new Vector3[0];
			meshNormals = new Vector3[0];
			meshTangents = new Vector4[0];
			meshColors = new Color[0];
			meshUv = new Vector2[0];
			for (int i = 0; i < subMeshes.Count; i++) {
				subMeshes[i] = new int[0];
			}
			meshBounds = new Bounds();
		}

		// Nothing is uploaded to a GPU: marking a mesh dynamic changes nothing here.
		public void MarkDynamic() {
		}

		public void RecalculateBounds() {
			if (meshVertices.Length == 0) {
				meshBounds = new Bounds();
				return;
			}
			Vector3 min = meshVertices[0], max = meshVertices[0];
			foreach (Vector3 v in meshVertices) {
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			meshBounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Each vertex gets the normalised sum of the (area-weighted) normals of the triangles
		// that use it.
		public void RecalculateNormals() {
			Vector3[] sums = new Vector3[meshVertices.Length];
			foreach (int[] tris in subMeshes) {
				for (int i = 0; i + 2 < tris.Length; i += 3) {
					Vector3 a = meshVertices[tris[i]], b = meshVertices[tris[i + 1]], c = meshVertices[tris[i + 2]];
					Vector3 face = Vector3.Cross(b - a, c - a);
					sums[tris[i]] += face;
					sums[tris[i + 1]] += face;
					sums[tris[i + 2]] += face;
				}
			}
			for (int i = 0; i < sums.Length; i++) {
				sums[i] = sums[i].normalized;
			}
			meshNormals = sums;
		}
	}
}
