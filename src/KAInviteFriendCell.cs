/*
 * Holds only a reference to an invite cell's button.
 */
using DORVEZA;
using DORVEZA.Social;

using UnityEngine;

using UnityEngine.UI;

public class KAInviteFriendCell : MonoBehaviour {

    public Button inviteButton;
}
