// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): not initialised, nobody logged in.
namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get { return false; } }
		public static bool IsLoggedIn { get { return false; } }
	}
}
