using System;

public static class EnumExtensions
{
	/// <summary>
	/// The number of names the enum declares, aliases included.
	/// </summary>
	public static int GetLength<T>()
	{
		return Enum.GetValues(typeof(T)).Length;
	}

	public static int GetLength(this Enum value)
	{
		return Enum.GetValues(value.GetType()).Length;
	}

	/// <summary>
	/// Parses an enum name; an unknown name throws.
	/// </summary>
	public static T GetEnumFromString<T>(this string name)
	{
		return (T)Enum.Parse(typeof(T), name);
	}
}
