using UnityEngine;
using GooglePlayGames;

public class Ball : MonoBehaviour
{
	private GameSetting gameSetting;
	private PlayerState playerState;
	
	void Start ()
	{
		//Abbiamo sistemato lo Start delle classi senza Instantiate per riferirci sempre in sicurezza agli oggetti , senza bisogno di crearli
		gameSetting = GameObject.Find ("Common").GetComponent<GameSetting>();
		playerState = GameObject.Find ("Common").GetComponent<PlayerState>();
		// This sets drag on the prefab, not on this instance, so only balls created afterwards are
		// affected.
		gameSetting.ballPrefab.GetComponent<Rigidbody2D>().drag = 1f; 
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(gameSetting.goalDone)
		{
			// After a goal, the prefab's drag is set high, so the next ball created from it starts
			// almost still.
			gameSetting.ballPrefab.GetComponent<Rigidbody2D>().drag = 30f;
		}
		// The match is made on the default name of an instantiated player prefab. Renaming that
		// prefab stops the ball-control drag from being applied.
		if(coll.collider != null && coll.collider.name == "Player(Clone)"){
			this.GetComponent<Rigidbody2D>().drag = playerState.ballControl;
		}
	}
}
