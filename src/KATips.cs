/*
 * Returns a random tip string from a fixed list. It passes the last returned index back into the
 * random picker and records each new pick in static state that all callers share.
 */
using UnityEngine;

public static class KATips
{
    //================
    // Fields
    //================
    private static int previousTip = -1;

    /// <summary>
    /// The last entry uses a rich-text color tag, which shows as colour only where rich text is
    /// enabled.
    /// </summary>
    private static readonly string[] tips =
    {
        "Tap here to get a new tip!", //always the first tip
        "Spin the platform hard for extra spins, and get extra points!",
        "Your multiplier affects everything - even coins and tricks.",
        "Holding down after spinning the platform will 'lock' it into a perfect.",
        "Losing a shape makes the game slow down.",
        "Catch the mask to revive a platform.",
        "Get a perfect match to jump higher.",
        "Spin the platform with one swipe to make it spin faster.",
        "<color=#BDE8FD>TURBO MODE</color> doubles the speed and your score!"
    };

    //================
    // Public
    //================
    public static string GetRandomTip()
    {
        int index = DORVEZARandom.RandomIndex(tips.Length, 0, previousTip);
        previousTip = index;
        return tips[index];
    }
}
