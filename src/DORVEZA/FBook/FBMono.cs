/*
 * Base component that decides visibility from related FBMono components. It collects, once, those
 * on its children, its parents and itself. TryShow activates the object only if every collected
 * component that implements IFBVisible reports visible, and HideObject deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DORVEZA.FBook {
	public class FBMono : MonoBehaviour {
		protected List<FBMono> _fbMonoComponents = null;
		protected List<FBMono> FBMonoComponents {
			get {
				// Built on first access and then cached, so changes to the hierarchy made later
				// are not seen. Unity's child and parent searches both include this object, so the
				// list can hold duplicates, which does not change an all-must-pass check.
				if (_fbMonoComponents == null) {
					_fbMonoComponents = new List<FBMono>();
					// children, including inactive
					gameObject.GetComponentsInChildren<FBMono>(true, _fbMonoComponents);
					// parent, including inactive
					var parents = gameObject.GetComponentsInParent<FBMono>(true);
					for (int i = 0; i < parents.Length; ++i) {
						_fbMonoComponents.Add(parents[i]);
					}
					// ourself
					_fbMonoComponents.Add(this);
				}
				return _fbMonoComponents;
			}
		}

		/// <summary>
		/// Components that do not implement IFBVisible are skipped, so with none of them the answer
		/// is true.
		/// </summary>
		protected bool CanBeMadeVisible() {
			foreach (FBMono component in FBMonoComponents) {
				IFBVisible visible = component as IFBVisible;
				if (visible != null) {
					if (!visible.IsVisible()) {
						return false;
					}
				}
			}
			return true;
		}

		protected void TryShow() {
			if (CanBeMadeVisible()) {
				ShowObject();
			}
		}

		protected void ShowObject() {
			gameObject.SetActive(true);
		}

		protected void HideObject() {
			gameObject.SetActive(false);
		}
	}
}
