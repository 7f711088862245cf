/*
 * A callback for ad events: ad type, event name, parameter string.
 */
namespace admob
{
	interface IAdmobListener
	{		
		void onAdmobEvent(string adtype, string eventName, string paramString);
	}
}
