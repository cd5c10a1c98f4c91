// Stand-in for the Unbiased Time asset: the clock plus a settable offset (not the vendor's code).
using System;

public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime();
	public TimeSpan offset;

	public DateTime Now() { return DateTime.Now + offset; }
}
