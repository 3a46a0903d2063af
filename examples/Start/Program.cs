using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.WriteLine("Start");
		return 0;
	}
}
