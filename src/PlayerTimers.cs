/// <summary>
/// The turn-timer choices of online games, in seconds, with their labels, and the helpers that map a stored value
/// to the nearest choice and seconds to a label.
/// </summary>
public static class PlayerTimers
{
	public static int[] s_playerTimerOptions = new int[] { 60 * 60, 60 * 60 * 12, 60 * 60 * 24, 60 * 60 * 24 * 3, 60 * 60 * 24 * 7 };
	public static string[] s_playerTimerText = System.Array.ConvertAll(s_playerTimerOptions, GetTimeStringFromSeconds);

	/// <summary>
	/// Index of the option nearest to value; the first of two equally near ones, -1 for no options.
	/// </summary>
	public static int GetClosestValue(int value, int[] options)
	{
		int closest = -1;
		long closestDistance = long.MaxValue;
		for (int i = 0; i < options.Length; i++)
		{
			long distance = System.Math.Abs((long)options[i] - value);
			if (distance < closestDistance)
			{
				closest = i;
				closestDistance = distance;
			}
		}
		return closest;
	}

	/// <summary>
	/// The largest whole unit: 90000 gives "1 Day", 7200 "2 Hours", 900 "15 Mins.".
	/// </summary>
	public static string GetTimeStringFromSeconds(int seconds)
	{
		if (seconds >= 60 * 60 * 24)
		{
			int days = seconds / (60 * 60 * 24);
			return days + (days == 1 ? " Day" : " Days");
		}
		if (seconds >= 60 * 60)
		{
			int hours = seconds / (60 * 60);
			return hours + (hours == 1 ? " Hour" : " Hours");
		}
		int minutes = seconds / 60;
		return minutes + (minutes == 1 ? " Min." : " Mins.");
	}
}
