/*
 * Fades a blood sprite through four inspector colors, one step every 0.2 seconds starting at
 * Start, and destroys it on the fifth step, about 0.8 seconds in.
 */
using UnityEngine;

public class DeathBloodController : MonoBehaviour {

    public Color color75, color50, color25, color00;
    SpriteRenderer bloodSprite;

    int colorCounter;

	// Use this for initialization
	void Start () {

        bloodSprite = GetComponent<SpriteRenderer>();
        DecreaseColor();
		
	}

    void DecreaseColor()
    {
        // Counts 1 to 4 pick color75, color50, color25 and color00; a count of 5 destroys the
        // object.
        colorCounter += 1;

        if(colorCounter<5)
        {
            if(colorCounter==1)
            {
                bloodSprite.color = color75;
            }else if(colorCounter==2)
            {
                bloodSprite.color = color50;

            }else if(colorCounter==3)
            {
                bloodSprite.color = color25;
            }else if(colorCounter==4)
            {
                bloodSprite.color = color00;
            }
        }else
        {
            DestroyGameobject();
            CancelInvoke();
        }

        Invoke("DecreaseColor", 0.2f);

    }

    void DestroyGameobject()
    {
        Destroy(this.gameObject);
    }
}
