/*
 * Ties an ImageSequence to turbo mode, playing it while turbo is on and stopping it when turbo
 * goes off, by following KATurboManager events for the object's lifetime. Trigger applies the
 * current state directly and resets the sequence before playing it.
 */
using UnityEngine;


[RequireComponent(typeof(ImageSequence))]
public class KATurboImageSequenceTrigger : MonoBehaviour
{

	private ImageSequence _imageSequence;
	/// <summary>
	/// The component is fetched on first access and cached after that.
	/// </summary>
	public ImageSequence imageSequence
	{
		get
		{
			if(_imageSequence == null)
			{
				_imageSequence = GetComponent<ImageSequence>();
			}

			return _imageSequence;
		}
	}


	void Awake()
	{
		KATurboManager.OnTurboModeActivated += HandleOnTurboModeActivated;
		KATurboManager.OnTurboModeDeactivated += HandleOnTurboModeDeactivated;
	} 

	void OnDestroy()
	{
		KATurboManager.OnTurboModeActivated -= HandleOnTurboModeActivated;
		KATurboManager.OnTurboModeDeactivated -= HandleOnTurboModeDeactivated;
	}

	public void Trigger()
	{
		UpdateImageSequence();
	}


	void UpdateImageSequence(){
		if(KATurboManager.TurboMode){
			imageSequence.Reset();
			HandleOnTurboModeActivated();
		}else{
			HandleOnTurboModeDeactivated();
		}
	}

	void HandleOnTurboModeActivated()
	{
		imageSequence.Play();
	}

	void HandleOnTurboModeDeactivated()
	{
		imageSequence.Stop();
	}
}
