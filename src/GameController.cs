/// <summary>
/// The edition the game was started as: the full game by default, or the lite edition, or a
/// minigame built to run without the city (standalone).
/// </summary>
public static class GameController
{
	private static bool s_lite = false;
	private static bool s_standAlone = false;

	public static bool isLite() { return s_lite; }
	public static bool isStandAlone() { return s_standAlone; }

	public static void SetEdition(bool lite, bool standAlone)
	{
		s_lite = lite;
		s_standAlone = standAlone;
	}
}
