/*
 * Scenes of the build that the code loads by constant. The game select is the first scene of the
 * build: it boots through the loading screen into the game scene's main menu.
 */
public static class KAScene
{
	public const int KAScene_GameSelect = 0;
}
