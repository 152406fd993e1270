/*
 * On Awake, installs the Android API binding for the Tapjoy plugin.
 */
using UnityEngine;

namespace TapjoyUnity.Internal
{
	public sealed class TapjoyUnityInit : MonoBehaviour
	{
		void Awake ()
		{
			ApiBindingAndroid.Install ();
		}
	}
}
