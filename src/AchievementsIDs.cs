/*
 * Gives each achievement a distinct integer ID, numbered one after another from 1 to 18; the
 * fields are static but not readonly, so any code can reassign them at run time.
 */
using UnityEngine;

public class AchievementsIDs
{
	/// <summary>
	/// For IDs 1 to 8, world 1 takes the odd numbers and world 2 the even ones.
	/// </summary>
	public static int FINISH_WORLD_1 = 1;
	public static int FINISH_WORLD_2 = 2;
	public static int GET_30_STARS_IN_WORLD_1 = 3;
	public static int GET_30_STARS_IN_WORLD_2 = 4;
	public static int GET_60_STARS_IN_WORLD_1 = 5;
	public static int GET_60_STARS_IN_WORLD_2 = 6;
	public static int GET_ALL_STARS_IN_WORLD_1 = 7;
	public static int GET_ALL_STARS_IN_WORLD_2 = 8;
	public static int SHOOT_300_BALLS = 9;
	public static int SHOOT_500_BALLS = 10;
	public static int DESTROY_100_WOOD_BLOCKS = 11;
	public static int DESTROY_50_BOMBS = 12;
	public static int DESTROY_50_BALLS_WITH_SPIKES = 13;
	public static int DESTROY_50_BALLS_WITH_LASERS = 14;
	public static int USE_50_PORTALS = 15;
	public static int BURN_50_BALLS = 16;
	public static int COLLECT_500_OIL = 17;
	public static int COLLECT_1000_OIL = 18;
}
