/*
 * Questions about the language the game is shown in.
 */
public static class DORVEZALanguage
{
	public static bool IsChinese()
	{
		switch (Language.CurrentLanguage())
		{
		case LanguageCode.ZH:
		case LanguageCode.ZH_TW:
		case LanguageCode.ZH_HK:
			return true;
		default:
			return false;
		}
	}
}
