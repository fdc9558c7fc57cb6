// Stand-in of the analytics service: prints one line per event instead of sending it.
public static class GoogleAnalytics
{
	public static void LogEvent(string category, string action, string label)
	{
		System.Console.WriteLine("Analytics: " + category + " | " + action + " | " + label);
	}
}
