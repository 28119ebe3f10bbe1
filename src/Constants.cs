using UnityEngine;

/// <summary>
/// Recovery times for each status, in seconds.
/// </summary>
public static class Constants
{
	public static float recover_time_knockedout = 3f;
	public static float recover_time_stun = 3f;
	public static float recover_time_poison = 5f;
	public static float recover_time_fire = 10f;
	public static float recover_time_shocked = 10f;
	public static float recover_time_chilled = 5f;
	public static float recover_time_frozen = 5f;
	public static float recover_time_rooted = 4f;
	public static float recover_time_confused = 5f;
	public static float recover_time_rage = 20f;
}
