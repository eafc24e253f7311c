using UnityEngine;

public class _AdSupport : MonoBehaviour
{
	static
	float getScreenScaleNative()
	{
		return Screen.dpi/160f;
	}
	private static float lastVal;
	private static float timer = float.NegativeInfinity;
	/// <summary>
	/// Scale is relative to 160 dpi, so 480 dpi gives 3. It is read on the first call, then re-read at most once a second.
	/// </summary>
	public static
	float getScreenScale()
	{
		//	1秒毎に取り直し
		if( 1f < (Time.time - timer) )
		{
			timer = Time.time;
			lastVal = getScreenScaleNative();
		}
		return lastVal;
	}
}
