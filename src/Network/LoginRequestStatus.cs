/*
 * Progress of a login request: none, started, user not found, or logged in.
 */
namespace Network
{
	public enum LoginRequestStatus
	{
		None,
		Started,
		UserNotFound,
		LoggedIn
	}
}
