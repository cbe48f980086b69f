/*
 * Plays the menu button sound on every click of the attached Button, and gives subclasses an
 * overridable Setup hook that runs from Awake.
 */
using UnityEngine;
using UnityEngine.UI;

using DORVEZA.UI;

[RequireComponent(typeof(Button))]
[ExecuteInEditMode]
public class KAButton : GLUIWidget {

    /// <summary>
    /// ExecuteInEditMode makes Awake, and so the listener and Setup, also run in the editor.
    /// </summary>
    void Awake() {

        Button.onClick.AddListener(HandleOnButtonClick);
        Setup();
    }

    protected virtual void SetupEditor() {

    }

    protected virtual void Setup() {

    }

    void OnDestroy() {

        Button.onClick.RemoveListener(HandleOnButtonClick);
    }

    void HandleOnButtonClick() {

        KASoundManager.Play(KASoundEvent.Menu_Button, null);
    }
}
