/*
 * Native timer record holding hours, minutes and seconds as separate ints.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct GamePlayerTimer
{
	public int timerHours;
	public int timerMinutes;
	public int timerSeconds;
}
