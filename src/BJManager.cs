using UnityEngine;

// Build check: true (stop) when the build is not genuine.
public static class BJManager
{
	public static bool BJt()
	{
		return !Application.genuine;
	}
}
