/*
 * Shared constants: node size in world units, the tags given to node and cannon sensor cubes, and
 * a set of string keys and names. HALF_NODE_LENGTH is the height CCPlayer adds to a node's
 * position to stand on top of it.
 */
using UnityEngine;

public class CCDef
{
	public const string UPDATE_VERSION = "UpdateVersion";

	public const float NODE_LENGTH = 1.0f; // 1유니트
	public const float HALF_NODE_LENGTH = 0.5f;

	public const string CNT_PLAYER_MET_PEOPLE1 = "kCntPlayerMetPeople1";
	
	public const string TAG_SENSOR = "Sensor";
	public const string TAG_SENSOR_CANNON = "SensorCannon";

	public const string TOGGLE_SOUND = "Sound";
	public const string TOGGLE_MUSIC = "Music";
	public const string TOGGLE_DEBUG = "Debug";
	public const string DEFAULT_COINS = "DefaultCoins";
	public const string TOTAL_REPLAY_COUNTS = "TotalReplayCounts";
	public const string CURRENT_PLAYER_NAME = "CurrentPlayerName";
	public const string ENDING_SCENE_NO = "EndingSceneNo";
	public const string COMPLETED_DURATION = "CompletedDuration";
	public const string SELECTED_STAR_NO = "SelectedStarNo";
	public const string RATE_DONE = "RateDone";
}
