/*
 * Keeps its object alive across scene loads through DontDestroyOnLoad in Start, and exposes public
 * notification test methods.
 */
using UnityEngine;

public class KANotificationTest : MonoBehaviour
{   
    
    
    void Start(){
        DontDestroyOnLoad(gameObject);
    }



    public void SendBasicNotification(){
    }

    public void SendRankDropNotification(){
    }

    public void RemoveNotificationBadge(){
    }

    public void TestFBFormat(){
        string pre = @"@[me:FirstName] & @[user:FirstName]";
        string post;
    }

    void OnApplicationPause(bool paused){

    }
}
