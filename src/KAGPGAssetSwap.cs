/*
 * On start, replaces this object's Image sprite and its KAPushButton pressed sprite with the
 * assigned pair, and clears hdExists on its GLTHDAsset.
 */
using UnityEngine;
using UnityEngine.UI;


public class KAGPGAssetSwap : MonoBehaviour {

    public Sprite m_GPGButtonAsset;
    public Sprite m_GPGButtonHighlightedAsset;

    void Start() {

        // Each GetComponent lookup expects the component on this object. A missing one makes the
        // following line throw.
        Image buttonImage = GetComponent<Image>();
        buttonImage.sprite = m_GPGButtonAsset;

        GLTHDAsset hdAsset = GetComponent<GLTHDAsset>();
        hdAsset.hdExists = false;

        KAPushButton pushButton = GetComponent<KAPushButton>();
        pushButton.downSprite = m_GPGButtonHighlightedAsset;
    }
}
