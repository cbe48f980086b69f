/*
 * A button that waits on an outside answer (a purchase or a restore): while it is loading its
 * Button cannot be pressed again.
 */
using DORVEZA.UI;

public class AsyncUIElement : GLUIWidget
{
	public void SetIsLoading(bool isLoading)
	{
		if (Button != null)
		{
			Button.interactable = !isLoading;
		}
	}
}
