// Stand-in for the bridge to the phone app's native screens, a host these machines lack: it records and logs the
// screen shown and the totals handed over, readable afterwards.
using System;

public static class UIBinding
{
	public static string screen, stageCleared;
	public static int cake, coin;
	public static float totalTimePlayed;

	public static void activateUIWithController(string name) => Console.WriteLine("UIBinding screen: " + (screen = name));

	public static void setStageCleared(string stage) => Console.WriteLine("UIBinding stage cleared: " + (stageCleared = stage));

	public static void setCake(int value) => Console.WriteLine("UIBinding cake: " + (cake = value));

	public static void setCoin(int value) => Console.WriteLine("UIBinding coin: " + (coin = value));

	public static void setTotalTimePlayed(float value) => Console.WriteLine("UIBinding time played: " + (totalTimePlayed = value));
}
