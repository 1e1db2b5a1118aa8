/*
 * Counts clicks: the seventh enables debug mode, the thirtieth adds five diamonds, and the
 * thirty-first disables debug mode and resets the count.
 */
using UnityEngine;

public class DebugObject : MonoBehaviour {

	int debugClickCount;

	void OnMouseUp ()
	{
		debugClickCount += 1;

		if (debugClickCount == 7)
		{
			GameDelegate.instance.EnableDebugMode (true);
		}

		if (debugClickCount == 30)
		{
			GameDelegate.instance.gameData.diamondEarned +=5;
		}

		if (debugClickCount == 31)
		{
			GameDelegate.instance.EnableDebugMode (false);
			debugClickCount = 0;
		}
	}

}
