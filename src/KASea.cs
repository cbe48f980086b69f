/*
 * Animates a sea material by passing it a time value that advances only while the game is in the
 * menu. Turbo events switch the wave speed and height between a calm setting and a turbo setting.
 * The time is static, so every sea instance shares the same phase and keeps it even when an
 * instance is destroyed. The shader property IDs and the material are fetched in Awake before any
 * handler is attached, and the calm setting is applied once at startup.
 */
using DORVEZA;
using UnityEngine;

public class KASea : MonoBehaviour 
{
    /// <summary>
    /// This is shared by all instances and only ever grows. It advances during frames in the menu
    /// state.
    /// </summary>
    public static float seaTime = 0;
    
    private Material _material;

    private int seaTimeProperty = -1;
    private int waveSpeedProperty = -1;
    private int waveHeightProperty = -1;

    //===================================
    //private functions
    //===================================
    private void Awake()
    {
        //refs
        {
        seaTimeProperty = Shader.PropertyToID("_WaveTime");
        waveSpeedProperty = Shader.PropertyToID("_WaveSpeed");
        waveHeightProperty = Shader.PropertyToID("_WaveHeight");

        // Renderer.material returns a material instance for this renderer, so these changes do not
        // alter the shared material asset.
        _material = GetComponent<Renderer>().material;
        }

        //event listeners
        {
        KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
        KATurboManager.OnTurboModeActivated += HandleOnTurboModeActivated;
        KATurboManager.OnTurboModeDeactivated += HandleOnTurboModeDeactivated;
        }

        //first time setup
        {
        HandleOnTurboModeDeactivated();
        }
    }

    private void HandleOnTurboModeActivated()
    {
        _material.SetFloat(waveSpeedProperty, 70.0f);
        _material.SetFloat(waveHeightProperty, 4.5f);
    }

    private void HandleOnTurboModeDeactivated()
    {
        _material.SetFloat(waveSpeedProperty, 30.0f);
        _material.SetFloat(waveHeightProperty, 2.5f);
    }

    private void OnDestroy()
    {
        KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
        KATurboManager.OnTurboModeActivated -= HandleOnTurboModeActivated;
        KATurboManager.OnTurboModeDeactivated -= HandleOnTurboModeDeactivated;
    }

    private void HandleOnGameStateChange(KAGameState gameState)
    {

        if (gameState == KAGameState.Menu)
        {
            // Pushes the current time as soon as the state becomes Menu, without waiting for the
            // next Update.
            UpdateMaterial();
        }
    }

    private void Update()
    {
        if (KAGameStateManager.IsMenu)
        {
            seaTime += Time.deltaTime;
            UpdateMaterial();
        }
    }

    private void UpdateMaterial()
    {
        // Example: one second in the menu raises the shader's wave time by 0.05.
        _material.SetFloat(seaTimeProperty, seaTime * 0.05f);
    }
}
