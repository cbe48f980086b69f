/*
 * Plays a shockwave on a mesh by driving the _Force and _Alpha shader properties. Trigger shows
 * the mesh and starts a timer. Over duration, the timer eases force from 0.3 to 2 and alpha from 0
 * to 1, following the two curves. At the end it leaves force at its maximum and alpha at 0, then
 * hides the mesh. Start must run before Trigger so the property IDs are set.
 */
using System;
using UnityEngine;
[RequireComponent(typeof(MeshRenderer))]
public class KAShockwave : MonoBehaviour
{
	public AnimationCurve forceCurve;

	public AnimationCurve alphaCurve;

	public float duration = 1f;

	private float forceMin = 0.3f;

	private float forceMax = 2f;

	private float alphaMin;

	private float alphaMax = 1f;

	private MeshRenderer _meshRenderer;

	private int forceProperty;

	private int alphaProperty;

	public MeshRenderer meshRenderer
	{
		get
		{
			if (!_meshRenderer)
			{
				_meshRenderer = GetComponent<MeshRenderer>();
				return _meshRenderer;
			}
			return _meshRenderer;
		}
	}

	/// <summary>
	/// Renderer.material gives this renderer its own material instance, so changes stay on this
	/// shockwave.
	/// </summary>
	private Material material => meshRenderer.material;

	private float AnimationProgress => Mathf.Repeat(Time.time, duration) / duration;

	private void Start()
	{
		forceProperty = Shader.PropertyToID("_Force");
		alphaProperty = Shader.PropertyToID("_Alpha");
	}

	public void Trigger()
	{
		meshRenderer.enabled = true;
		material.SetFloat(forceProperty, forceMin);
		material.SetFloat(alphaProperty, alphaMin);
		Action<DORVEZATimer> onUpdate = delegate(DORVEZATimer t)
		{
			// Example: a curve value of 0.5 gives a force of Lerp(0.3, 2, 0.5) = 1.15 and an alpha
			// of 0.5.
			material.SetFloat(forceProperty, Mathf.Lerp(forceMin, forceMax, forceCurve.Evaluate(t.Progress)));
			material.SetFloat(alphaProperty, Mathf.Lerp(alphaMin, alphaMax, alphaCurve.Evaluate(t.Progress)));
		};
		// A new timer is created on each trigger, and no reference to it is kept.
		new DORVEZATimer(duration, delegate
		{
			material.SetFloat(forceProperty, forceMax);
			material.SetFloat(alphaProperty, alphaMin);
			meshRenderer.enabled = false;
		}, onUpdate, null, false);
	}
}
