/*
 * The slide animation of DORVEZA.UI.GLTUIAnimation under the name the end screen uses for it:
 * SetProgress places the widget along its translate offset.
 */
public class GLTUIBasicAnimation : DORVEZA.UI.GLTUIAnimation
{
}
