/*
 * An entry of CHBackground's inspector list of gradients; nothing in the code reads its entries
 * (the background's colours come from KAGameBackgroundColorTheme).
 */
using System;

[Serializable]
public class ColorGradient {
}
