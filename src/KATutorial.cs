/*
 * Keeps the tutorial's progress as saved booleans through DORVEZABasicData. Each getter reads a
 * value with a default, and each setter writes the value and then calls Save straight away.
 * Message flags default to true, which means the message is still to be shown, and checkpoint
 * flags default to false. Setting Enabled to true, or calling Reset, puts all four flags back to
 * those defaults.
 */
using UnityEngine;

public class KATutorial : MonoBehaviour {
    static string kEnabled = "__lorritra_tutorial_enabled";
    static string kMessage_AvoidFireball = "__lorritra_tutorial_avoidFireball";
    static string kMessage_TiltToCollect = "__lorritra_tutorial_tiltToCollect";
    static string kCheckpoint_FireAvoid = "__lorritra_tutorial_checkpoint_fireavoid";
    static string kCheckpoint_CoinCollect = "__lorritra_tutorial_checkpoint_coincollect";

    public static bool Enabled {
        get {
            // Returns true when nothing has been stored yet.
            return DORVEZABasicData.GetBool(kEnabled, true);
        }
        set {
            DORVEZABasicData.SetBool(kEnabled, value);

            // Only enabling rewinds messages and checkpoints; disabling keeps the current
            // progress.
            if (value) {
                ResetMessaging();
            }

            DORVEZABasicData.Save();
        }
    }

    public static bool Message_AvoidFireball {
        get {
            return DORVEZABasicData.GetBool(kMessage_AvoidFireball, true);
        }
        set {
            Debug.Log("Message_AvoidFireball = " + value);
            DORVEZABasicData.SetBool(kMessage_AvoidFireball, value);
            DORVEZABasicData.Save();
        }
    }

    public static bool Message_TiltToCollect {
        get {
            return DORVEZABasicData.GetBool(kMessage_TiltToCollect, true);
        }
        set {
            DORVEZABasicData.SetBool(kMessage_TiltToCollect, value);
            DORVEZABasicData.Save();
        }
    }

    public static bool Checkpoint_FireAvoid {
        get {
            return DORVEZABasicData.GetBool(kCheckpoint_FireAvoid, false);
        }
        set {
            DORVEZABasicData.SetBool(kCheckpoint_FireAvoid, value);
            DORVEZABasicData.Save();
        }
    }

    public static bool Checkpoint_CoinCollect {
        get {
            return DORVEZABasicData.GetBool(kCheckpoint_CoinCollect, false);
        }
        set {
            DORVEZABasicData.SetBool(kCheckpoint_CoinCollect, value);
            DORVEZABasicData.Save();
        }
    }

    public static bool HasCheckpoint {
        get { return Checkpoint_FireAvoid || Checkpoint_CoinCollect; }
        // The chained assignment runs both checkpoint setters, and each one saves, so true sets
        // both flags and false clears both.
        set { Checkpoint_FireAvoid = Checkpoint_CoinCollect = value; }
    }

    public static bool IsComplete {
        get {
            // The tutorial counts as complete once both messages are false; the checkpoints play
            // no part here.
            return !Message_AvoidFireball && !Message_TiltToCollect;
        }
    }

    public static void Reset() {
        Enabled = true;
        ResetMessaging();
    }

    static void ResetMessaging() {
        // Each setter saves on its own, so this makes four Save calls.
        Message_AvoidFireball = true;
        Message_TiltToCollect = true;
        Checkpoint_FireAvoid = false;
        Checkpoint_CoinCollect = false;
        Debug.Log(string.Format("Reset Tutorial Messaging. Avoid:{0}  Tilt:{1}",
            Message_AvoidFireball, Message_TiltToCollect));
    }
}
