/*
 * A Facebook UI component that can forbid its object from being shown: FBMono.TryShow shows an object
 * only when every IFBVisible around it answers true.
 */
namespace DORVEZA.FBook
{
	public interface IFBVisible
	{
		bool IsVisible();
	}
}
