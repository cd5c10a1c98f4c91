using System;

namespace PlayerInfo
{
	// Dust rewards a level has already given; combined as flags.
	[Flags]
	public enum DustReason
	{
		SunLevel = 1,
		Perfect = 2,
		LockedLevel = 4
	}
}
