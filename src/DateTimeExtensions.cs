using System;

// Unix seconds (UTC) <-> DateTime; gives local time, like UnbiasedTime.Now().
public static class DateTimeExtensions
{
	public static DateTime ToDateTime(this long unixTime)
	{
		return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
	}

	public static long ToUnixTime(this DateTime time)
	{
		return new DateTimeOffset(time.ToUniversalTime()).ToUnixTimeSeconds();
	}
}
