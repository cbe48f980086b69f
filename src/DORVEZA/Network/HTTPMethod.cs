/*
 * The HTTP methods a request to the social network's API can use.
 */
namespace DORVEZA.Network
{
	public enum HTTPMethod
	{
		GET,
		POST,
		DELETE
	}
}
