/*
 * Moves an enemy bullet along its local right axis on each physics step and destroys it on game
 * over, after three seconds, or on touching the player, a player bullet, the ground or a destroyer
 * trigger. A player hit lowers health by 0.1 and spawns one to three blood effects, and a hit on a
 * player bullet spawns a pooled blast at that bullet's position. The hit path uses player
 * components cached in Start, which caches them only if the game was not over then. isDestroyed is
 * set before each destroy and read through isBulletDestroyed.
 */
using UnityEngine;

public class EnemyBulletController : MonoBehaviour {
	public float bulletSpeed = 10f;
	public GameObject zombie;
	public GameObject hurtBlood;
	public GameObject blastAnimObject;
	private PlayerHealthController playerHealthScript;
	private GameObject player;	
	RangedEnemyController enemyController;
	float time;
	PlayerAudioController playerAudioController;
	SceneManger sceneManger;
	ObjectPooler objectPooler;

	public bool isDestroyed=false;

	void Start () {
		sceneManger=SceneManger.sceneMangerSingleTone;
		objectPooler=ObjectPooler.singletonObjectPooler;
		if(!Constants.isGameOver){
			player=GameObject.FindGameObjectWithTag("Player");
			playerHealthScript=player.GetComponent<PlayerHealthController>();
			playerAudioController=player.GetComponent<PlayerAudioController>();
		}
		// The invoked method destroys this bullet, so a bullet lasts at most three seconds.
		Invoke("FireAnotherBullet",3f);
	}
	
	void FixedUpdate () {
		if(!Constants.isGameOver){
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so bulletSpeed is in
			// units per second.
			transform.position+=Time.deltaTime*bulletSpeed*transform.right;			
		}else{
			Object.Destroy(this.gameObject);
		}
	}

	private void OnTriggerEnter2D(Collider2D collider){
		if(!Constants.isGameOver){
			if(sceneManger.gameState == SceneManger.GameStates.playing){
				string _tagName=collider.gameObject.tag;
				bool _leftFlag=false;
				float _zombieRotation=this.transform.eulerAngles.y;
				// _leftFlag is false only for an exact y angle of 180, and any other angle,
				// including 0, passes true to the health and blood calls.
				if(_zombieRotation==180){
					_leftFlag=false;
				}else{
					_leftFlag=true;
				}


				if(_tagName.Equals("player_head")||_tagName.Equals("player_torso")||_tagName.Equals("player_waist")||_tagName.Equals("Player_Left_hand")||_tagName.Equals("Player_Right_hand")){
					isDestroyed=true;
					playerHealthScript.DecreasePlayerHealth(0.1f,_leftFlag);
					ShowPlayerHurtBlood(_leftFlag);
					Object.Destroy(this.gameObject);

				}
				else if (_tagName.Equals("Bullet")||_tagName.Equals("CenterBullet"))
					{
						isDestroyed=true;
						objectPooler.SpawnObject("BlastAnimation",collider.gameObject.transform.position,Quaternion.identity);
						Object.Destroy(this.gameObject);

					} 
				else if (_tagName.Equals("Ground_tag")){
					isDestroyed=true;
					Object.Destroy(this.gameObject);

				}
				else if (_tagName.Equals("Enemy_bullet_destroyer")){
					isDestroyed=true;
					Object.Destroy(this.gameObject);
				}
			}
		}
	}
	private void FireAnotherBullet(){
		if(this.gameObject!=null){
			isDestroyed=true;
			Object.Destroy(this.gameObject);
		}
	}
	private void ShowPlayerHurtBlood(bool isLeft){
		// The integer overload excludes the upper bound, giving 1, 2 or 3, which is the number of
		// blood effects spawned below.
		int _randomIndex=Random.Range(1,4);
		Vector3 _locationVector;
		if(isLeft){
			_locationVector=transform.position;
		}else{
			_locationVector=transform.position;
		}
		switch(_randomIndex){
			case 1:
			Instantiate(hurtBlood,_locationVector,Quaternion.identity);			
			break;
			case 2:
			Instantiate(hurtBlood,_locationVector,Quaternion.identity);
			Instantiate(hurtBlood,_locationVector,Quaternion.identity);
			break;
			case 3:
			Instantiate(hurtBlood,_locationVector,Quaternion.identity);
			Instantiate(hurtBlood,_locationVector,Quaternion.identity);
			Instantiate(hurtBlood,_locationVector,Quaternion.identity);
			break;

		}

	}
		public bool isBulletDestroyed(){
			return isDestroyed;
		}
		void DestroyObject(){
			Destroy(this.gameObject);
		}

	
}
