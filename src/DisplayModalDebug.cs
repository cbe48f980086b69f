/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using DORVEZA.Extensions.UGUI_;
using DORVEZA;

public class DisplayModalDebug : MonoBehaviour {

}
