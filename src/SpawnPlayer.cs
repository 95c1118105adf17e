/*
 * Player spawn point that registers itself with PlayerManager when enabled. On ResetCC, Load reads
 * the saved player name from PlayerPrefs and then creates, swaps or just moves the character.
 * LoadCharacter finds the prefab by name, instantiates it at the spawn, applies the material of
 * the same name and saves that name.
 */
using UnityEngine;

public class SpawnPlayer : Spawn {

	public override void ResetCC()
	{
		base.ResetCC();
  		Load();
	}

	void OnEnable() {
  		PlayerManager.Instance.SetSpawn( this.gameObject );
	}

	public void Load() {
  		string name = PlayerPrefs.GetString("CurrentPlayerName");
  		// On the first run no name is saved, so "boy1" is used, and LoadCharacter then stores it
  		// for later calls.
  		if( name == string.Empty ) {
  			name = "boy1";
  			LoadCharacter(name);
  		}
  		else {
  			if( loadedCharacter == null ) {
  				LoadCharacter( name );
  			}
  			else {
  				// A saved name that differs from the loaded one swaps the character; the same name
  				// only moves it back to the spawn.
  				if( name != characterName ) {
  					ChangePlayer();
  				}
  				else {
  					SetCharacterTransform( self.parent, self.position, self.rotation );
  				}
  			}
  		}
	}

	public override void LoadCharacter( string pName ) {
		GameObject prefab = null;
		foreach( GameObject character in PlayerManager.Instance.players ) {
			if( pName == character.name) {
				prefab = character;
				break;
			}
		}

		// An unknown name logs an error and leaves any existing character untouched.
		if( prefab == null ) {
			Common.LogErr( "{0} is null", pName);
			return;
		}
		
		loadedCharacter = Instantiate( prefab, self.position, self.rotation ) as GameObject;

		string sMatPath = string.Format("Materials/Characters/{0}", pName);
		for(int i = 0; i < loadedCharacter.transform.childCount; i++ ) {
			Transform child = loadedCharacter.transform.GetChild(i);
			// Only direct children named "Mesh" get the material, which is loaded from
			// Resources/Materials/Characters/<name>.
			if( child.name == "Mesh" ) {
				child.GetComponentInChildren<Renderer>().material = Resources.Load( sMatPath, typeof( Material )) as Material;
			}
		}

		SetCharacterTransform( self.parent, self.position, self.rotation );
		characterName = pName;
  		
		PlayerPrefs.SetString("CurrentPlayerName", pName);
	}

	void SetCharacterTransform(Transform pParent, Vector3 pPos, Quaternion pRot) {
		loadedCharacter.transform.parent = pParent;
		loadedCharacter.transform.position = pPos;
		loadedCharacter.transform.rotation = pRot;
		// SetRoad on the character's CCPlayer is called after every placement.
		loadedCharacter.GetComponent<CCPlayer>().SetRoad();
	}

	public void ChangePlayer() {
		if(loadedCharacter == null) return;
		
		{
			// The old instance is captured first because LoadCharacter overwrites loadedCharacter.
			Transform tr=   loadedCharacter.transform;
			Transform bubble = null;
			for(int i = 0; i < tr.transform.childCount; i++ ) {
				Transform child = tr.transform.GetChild(i);
				if( child.name == "CanvasBubble" ) {
					bubble = child;
					break;
				}
			}
			
			string name = PlayerPrefs.GetString("CurrentPlayerName");
			LoadCharacter( name );
			
			// The speech bubble is moved to the new character before the old one is destroyed, so
			// it is not destroyed along with it.
			if(bubble != null) {
				bubble.transform.SetParent( loadedCharacter.transform );
				DialogManager.Instance.ResetTellers();
			}

			// The new character takes the old one's parent, position and rotation instead of the
			// spawn's.
			SetCharacterTransform( tr.parent, tr.position, tr.rotation );
			Destroy(tr.gameObject);
		}
	}
}
