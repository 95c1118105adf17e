/*
 * A collectible whose renderer and collider ActiveCC switches on and off together. ResetCC shows
 * the coin only when the current stage is expired and hides it otherwise. When the player body
 * touches it, it calls GotCoin, plays clip and hides itself.
 */
using UnityEngine;


public class Coin : HJCC {
	Renderer		render;
	BoxCollider		col;

	public AudioClip	clip;

	protected override void UserAwake() 
	{
		base.UserAwake();

		this.render	= GetComponent<Renderer>();
		this.col	= GetComponent<BoxCollider>();
	}

	override public void ResetCC()
	{
		base.ResetCC();

		this.self.localScale	= new Vector3( 1, 1, 1);

		string keyStage	= Singleton<LevelManager>.Instance.GetKeyStage();
		if( Singleton<LevelManager>.Instance.IsStageExpired( keyStage ) == true )
		{
			ActiveCC( true );
		}
		else
		{
			ActiveCC( false );
			// The flag is stored before dialog 101 is requested, so the dialog is asked for only
			// once for as long as the PlayerPrefs key stays set.
			if( PlayerPrefs.GetInt( "CoinDisableFirst?" ) == 0 )
			{
				PlayerPrefs.SetInt( "CoinDisableFirst?", 1 );					
				DialogManager.Instance.DialogWithDelay( 101, 10 );
			}
		}
	}

	void OnTriggerEnter( Collider col )
	{
		// Only colliders tagged PlayerBody count. Hiding the coin also disables its collider, so
		// it cannot be collected again until a reset turns it back on.
		if( col.CompareTag( "PlayerBody" ) )
		{
			Singleton<IAPManager>.Instance.GotCoin();
			Singleton<AudioManager>.Instance.PlaySound( this.clip, 1.0f );
			ActiveCC( false );
		}
	}

	// private
	void ActiveCC( bool isActive )
	{	
		render.enabled	= isActive;
		col.enabled		= isActive;
	}
}
