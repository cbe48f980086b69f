/* Stand-in for the Unity engine: Camera, with real projection maths (perspective and
 * orthographic) between world, viewport and screen space. The camera looks along +z of its
 * transform; viewport and screen origins are bottom-left; the screen is Screen.width x
 * Screen.height (or the target texture). Render draws nothing: it only counts. */
using System;

namespace UnityEngine {

	public enum CameraClearFlags {
		Skybox,
		SolidColor
	}

	public sealed class Camera : Behaviour {
		float? fixedAspect;
		[NonSerialized] internal int renderCount;

		Camera() {
		}

		public float fieldOfView { get; set; } = 60f;

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public float depth { get; set; }

		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		public int cullingMask { get; set; } = -1;

		public RenderTexture targetTexture { get; set; }

		// The normalised part of the screen the camera draws into.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect {
			get {
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
		}

		// Width over height of the camera's pixels unless set.
		public float aspect {
			get {
				if (fixedAspect.HasValue) {
					return fixedAspect.Value;
				}
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set { fixedAspect = value; }
		}

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in Engine.LiveObjects()) {
					if (go.isAsset || !go.activeInHierarchy || !go.CompareTag("MainCamera")) {
						continue;
					}
					foreach (Component c in go.components) {
						if (c is Camera camera && !IsNull(camera) && camera.enabled) {
							return camera;
						}
					}
				}
				return null;
			}
		}

		// Nothing is drawn; a target texture keeps its pixels.
		public void Render() {
			renderCount++;
		}

		// Camera space: x right, y up, z forward from the camera (no scale).
		Vector3 ToCamera(Vector3 world) {
			Transform t = transform;
			return Quaternion.Inverse(t.rotation) * (world - t.position);
		}

		Vector3 FromCamera(Vector3 local) {
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		// Half the view's height and width at a distance z in front of the camera.
		Vector2 HalfExtents(float z) {
			float halfHeight = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector2(halfHeight * aspect, halfHeight);
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 local = ToCamera(position);
			Vector2 half = HalfExtents(local.z);
			if (half.x == 0f || half.y == 0f) {
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(0.5f + local.x / half.x * 0.5f, 0.5f + local.y / half.y * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector2 half = HalfExtents(position.z);
			return FromCamera(new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position) {
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) {
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		// From the near plane, away from the camera (straight ahead for an orthographic one).
		public Ray ViewportPointToRay(Vector3 position) {
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.rotation * Vector3.forward : ViewportToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position;
			return new Ray(origin, direction);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
