/*
 * Shows score ribbons one at a time from a queue. AddRibbon queues data and gets a
 * RenderOnceCamera on the render camera, Setup sorts the queue by score and spawns the first
 * ribbon, and each OnRibbonCut plays confetti, retires the old ribbon and spawns the next. A new
 * banner is parented at spawnPosition, its label goes to ribbonText, and the render camera is
 * enabled once. Setup does nothing with an empty queue, which is why renderOnceCamera is only
 * needed once AddRibbon has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class KARibbonManager : MonoBehaviour {

	public KABannerRenderer ribbonPrefab;
	private KABannerRenderer currentRibbon;
	public Camera ribbonRenderCamera;
	public TextMesh ribbonText;

	public Vector3 spawnPosition = new Vector3(0f, 12f, 10f);
	public Transform ribbonParent;
	public ParticleSystem confettiParticleSystem;

	RenderOnceCamera renderOnceCamera;
	KARibbonData currentRibbonData;
	List<KARibbonData> ribbonData = new List<KARibbonData>();

	private int previousScoreDiff = -32000;

	public int TargetScore {
		get {
			// Gives -1 once every queued ribbon has been cut or after Reset, because
			// currentRibbonData is then null.
			return currentRibbonData != null ? currentRibbonData.score : -1;
		}
	}

	bool HasRibbons {
		get {
			return ribbonData != null && ribbonData.Count > 0;
		}
	}

	public void AddRibbon(int score, string text) {
		ribbonData.Add(new KARibbonData(score, text));
		SetupCamera();
	}

	void SetupCamera() {
		renderOnceCamera = ribbonRenderCamera.gameObject.GetAddComponent<RenderOnceCamera>();
	}


	public void Setup() {
		if (HasRibbons) {
			ribbonData.Sort();
			SetupNextRibbon();
		}
	}

	void SetupNextRibbon() {

		if (currentRibbon != null) {
			// The old banner is destroyed five seconds later, and the field is cleared now so
			// later calls leave the departing ribbon alone.
			Destroy(currentRibbon.gameObject, 5f);
			currentRibbon = null;
		}
		
		// Returns null once the queue is empty; then no banner is spawned and TargetScore becomes
		// -1.
		currentRibbonData = Dequeue();

		if (currentRibbonData != null) {
			currentRibbon = (KABannerRenderer)Instantiate(ribbonPrefab, Vector3.zero, Quaternion.identity);
			currentRibbon.Setup();
			currentRibbon.transform.parent = ribbonParent;
			currentRibbon.transform.localPosition = spawnPosition;
			
			ribbonText.text = currentRibbonData.text;
			
			renderOnceCamera.Enable();
		}
	}

	KARibbonData Dequeue() {
		if (HasRibbons) {
			KARibbonData data = ribbonData[0];
			ribbonData.RemoveAt(0);
			return data;	
		}

		return null;
	}
		
	public void OnRibbonCut () {

		confettiParticleSystem.Play();

		SetupNextRibbon();
	}

	public void SetScoreDifference(int scoreDiff) {
		if (currentRibbon != null) {
			// A difference of 1 moves the ribbon to 9.5, and 0 or below moves it to 6; for
			// example, 3 leaves it where it is.
			if (scoreDiff == 1) {
				currentRibbon.MoveTo(9.5f);
				
				if (scoreDiff != previousScoreDiff) {
				}
			}
			else if (scoreDiff < 1) {
				currentRibbon.MoveTo(6f);
			}
		}

		previousScoreDiff = scoreDiff;
	}

	/// <summary>
	/// Sends the live banner out to 11, where it is destroyed, then clears the queue, so the next
	/// Setup starts from an empty state.
	/// </summary>
	public void Reset() {
		RemoveCurrentRibbon();
		RemoveAllRibbons();
	}

	public void RemoveAllRibbons() {
		ribbonData.Clear();
		currentRibbonData = null;
	}

	public void RemoveCurrentRibbon() {
		if (currentRibbon != null) {
			currentRibbon.MoveToAndDestroy(11f);
			currentRibbon = null;
		}
	}
}
