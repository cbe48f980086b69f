/*
 * A callback waiting in GLTUI for a screen of one type to load (see GLTUI.FetchScreen).
 */
public class GLTUIScreenFunc
{
	public System.Type type;
	public GLTUIScreenCallback callback;

	public GLTUIScreenFunc(System.Type type, GLTUIScreenCallback callback)
	{
		this.type = type;
		this.callback = callback;
	}
}
