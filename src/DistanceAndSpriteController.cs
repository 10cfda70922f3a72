/*
 * Hides this object's sprite renderer and all sprite renderers found by GetComponentsInChildren
 * when the main camera is at least space units away. It shows them again once the camera comes
 * closer, checking on each physics step while the game is not over.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class DistanceAndSpriteController : MonoBehaviour {

	SpriteRenderer spriteRenderer;
	List<SpriteRenderer> childSprites;
	public float space = 80f;

	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		childSprites=transform.GetComponentsInChildren<SpriteRenderer>().ToList();
	}
		
	void FixedUpdate(){
		if(!Constants.isGameOver){	
			float dist = Vector3.Distance(Camera.main.transform.transform.position, transform.position);
			
			if(dist<space){
				// The root renderer's state gates the loop, so children are toggled only when the
				// distance crosses the threshold. For example, with space 80, a distance of 79.9
				// shows them and exactly 80 hides them.
				if(!spriteRenderer.enabled){
					spriteRenderer.enabled = true;
					foreach (SpriteRenderer childSprite in childSprites) {
						childSprite.enabled = true;
					}
				}
			}else{
				if(spriteRenderer.enabled){
					spriteRenderer.enabled = false;	
					foreach (SpriteRenderer childSprite in childSprites) {
						childSprite.enabled = false;
					}
				}
			}

		}
	}
}
