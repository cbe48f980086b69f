/*
 * Turns a main-menu play button with the menu camera's spin, as KAWindmill turns its blades:
 * KALoadingComplete sets the spinning camera as the target and enables it once loading is done.
 */
public class KAPlayButtonRotator : KAWindmill {
}
