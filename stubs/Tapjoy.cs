// Stand-in for the Tapjoy Unity SDK runtime (TapjoyUnity.TapjoyRuntimeCallbacks,
// TapjoyUnity.Internal.ApiBindingAndroid) that the SDK's own sample files in src/ build on.
namespace TapjoyUnity
{
	public abstract class TapjoyRuntimeCallbacks
	{
		public abstract string GetFyberUserId();
	}
}

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		public static bool Installed { get; private set; }

		public static void Install() { Installed = true; }
	}
}
