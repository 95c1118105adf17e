/*
 * Singleton that holds the current player object and its CCPlayer script, the spawn point used to
 * swap characters, and character data read from a text resource. Whenever the player changes, it
 * points the main camera's follow and touch-movement scripts at that player. The node and road
 * queries pass through to the player's script or its parent transform.
 */
using UnityEngine;

public class PlayerManager : Singleton<PlayerManager>
{
	public GameObject[] players;
	public GameObject[] charactersGold;
	public GameObject[] charactersLowPrice;
	public GameObject[] charactersHighPrice;

	public bool isPlayerChanged;

	public GameObject player { get; private set; }
	public CCPlayer scPlayer { get; private set; }
	public CharacterInfoContainer chContainer { get; private set; }

	GameObject spawn;

	public void SetPlayer(GameObject obj)
	{
		player = obj;
		// scPlayer is null when obj has no CCPlayer, and nodeInPlayer and IsPlayerOnHisPathWay
		// rely on it.
		scPlayer = obj.GetComponent<CCPlayer>();

		// A level's own player, spawned after the camera is enabled, is handed on as ChangePlayer does.
		if (Camera.main != null && Camera.main.GetComponent<CameraFollowPlayer>() != null)
			SetCameraPlayer();
	}

	public void SetSpawn(GameObject obj)
	{
		spawn = obj;
	}

	/// <summary>
	/// Asks the registered spawn to swap the player (skipped when none is set), then points the
	/// camera scripts at the player either way.
	/// </summary>
	public void ChangePlayer()
	{
		if (spawn != null)
			spawn.GetComponent<SpawnPlayer>().ChangePlayer();

		SetCameraPlayer();
	}

	void SetCameraPlayer()
	{
		// Camera.main must carry both scripts; SetPlayer only checks for the first one before
		// calling this.
		Camera.main.GetComponent<CameraFollowPlayer>().SetPlayer();
		Camera.main.GetComponent<Camera2TouchMovement>().SetPlayer();
	}

	public void LoadCharacterInfo()
	{
		// Reads Resources/Data/Characters; this must run before GetCharacterInfo, which walks
		// chContainer.
		TextAsset text = Resources.Load("Data/Characters", typeof(TextAsset)) as TextAsset;
		chContainer = CharacterInfoContainer.LoadFromText(text.text);
	}

	public CharacterInfo GetCharacterInfo(string name)
	{
		// Linear search by key: the first match wins, and null means no entry has that name.
		foreach (CharacterInfo info in chContainer.infos)
		{
			if (info.key == name)
				return info;
		}
		return null;
	}

	public GameObject nodeInPlayer()
	{
		return scPlayer.nodeCurrent;
	}

	public bool IsPlayerOnHisPathWay(GameObject road)
	{
		return scPlayer.IsPlayerOnHisPathWay(road);
	}

	public bool IsPlayerInThisRoad(GameObject road)
	{
		// Being in a road means the player is parented directly under that road's transform, not
		// deeper.
		return player.transform.parent == road.transform;
	}
}
