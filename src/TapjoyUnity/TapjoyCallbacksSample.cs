/*
 * Runtime callbacks whose only override makes GetFyberUserId return an empty string.
 */
using System;
using TapjoyUnity;

namespace TapjoyUnity
{

	public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
	{
		public override String GetFyberUserId ()
		{
			return string.Empty;
		}
	}
}
