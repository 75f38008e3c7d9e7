using System;

public static class FlagsHelper
{
	/// <summary>
	/// True when every bit of flag is set in value.
	/// </summary>
	public static bool IsSet<T>(T value, T flag) where T : struct
	{
		long v = Convert.ToInt64(value);
		long f = Convert.ToInt64(flag);
		return (v & f) == f;
	}
}
