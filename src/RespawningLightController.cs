/*
 * Runs the respawn effect: a light drops from above the player and stops once it has fallen past
 * them. It then fades out while the player's skeleton fades back in, and finally returns the scene
 * to play. Both fades are timer chains that re-invoke themselves every 0.18 s, and the player fade
 * is started from the light fade's fourth step. The last player step clears the game-over flag,
 * sets the playing state, shows the game panel and destroys the light.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class RespawningLightController : MonoBehaviour
{
    Boolean isTriggered = false;
    Vector3 startPosition;
    TimeBody timeBody;
    Vector3 movingPosition;
    Rigidbody2D body;
    GameObject playerObject;
    Boolean canTrigger = false;
    Boolean isStopped = false;
    SpriteRenderer lightSprite;
    int colorCounter;

    int playerColorCounter;
    SkeletonAnimation playerSkin;
    private SceneManger sceneManger;
    private LevelSoundController levelSoundController;

    void Awake()
    {
        // Silences the light's own sound when sound effects are off.
        if (!Constants.CanPlaySound())
        {
            this.GetComponent<AudioSource>().Stop();
        }
    }

    // Start is called before the first frame update
    void Start()
    {

        playerObject = GameObject.FindWithTag("Player");
        timeBody = playerObject.GetComponent<TimeBody>();
        // The light starts 10 units above the height it was placed at, lined up with the player's
        // x.
        startPosition = new Vector3(playerObject.transform.position.x, transform.position.y + 10, transform.position.z);
        movingPosition = startPosition;
        transform.position = startPosition;
        levelSoundController = GameObject.FindWithTag("LevelSoundTag").GetComponent<LevelSoundController>();
        body = GetComponent<Rigidbody2D>();
        lightSprite = this.transform.GetChild(0).GetComponent<SpriteRenderer>();
        playerSkin = playerObject.GetComponent<SkeletonAnimation>();
        sceneManger = GameObject.FindWithTag("SceneManager").GetComponent<SceneManger>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!canTrigger)
        {
            // The light stops once it is more than one unit below the player's y, and isStopped
            // makes this happen only once.
            float yPosition = transform.position.y + 1;
            if (!isStopped)
            {
                if (yPosition < playerObject.transform.position.y)
                {
                    isStopped = true;
                    StopTheLight();
                }
            }
        }

    }
    public void StopTheLight()
    {
        // FreezeAll halts the fall where the light is.
        body.constraints = RigidbodyConstraints2D.FreezeAll;
        MakeTransparentImage();
        GetComponent<AudioSource>().Stop();
        if (Constants.CanPlayMusic())
        {
            levelSoundController.PlayPausedMusic();
        }
    }

    void MakeTransparentImage()
    {
        // Each step lowers the light's alpha through 0.75, 0.6, 0.5, 0.4, 0.3, 0.2 and 0.1, then
        // to 0 from step 7 on. Step 3, 0.54 s after stopping, also begins the player fade.
        switch (colorCounter)
        {
            case 0:
                lightSprite.color = new Color(1, 1, 1, 0.75f);
                break;
            case 1:
                lightSprite.color = new Color(1, 1, 1, 0.6f);
                break;
            case 2:
                lightSprite.color = new Color(1, 1, 1, 0.5f);
                break;
            case 3:
                lightSprite.color = new Color(1, 1, 1, 0.4f);
                this.MakePlayerVisible();
                break;
            case 4:
                lightSprite.color = new Color(1, 1, 1, 0.3f);
                break;
            case 5:
                lightSprite.color = new Color(1, 1, 1, 0.2f);
                break;
            case 6:
                lightSprite.color = new Color(1, 1, 1, 0.1f);
                break;
            default:
                lightSprite.color = new Color(1, 1, 1, 0);
                // This cancels only calls already pending, and the Invoke below still queues
                // another, so the zero-alpha step repeats until MakePlayerVisible destroys this
                // object.
                CancelInvoke("MakeTransparentImage");
                break;
        }
        colorCounter++;
        Invoke("MakeTransparentImage", 0.18f);
    }

    public void MakePlayerVisible()
    {
        
        // Player alpha rises through 0, 0.2, 0.3, 0.4, 0.5, 0.6 and 0.75, then reaches 1 on the
        // eighth call, 1.26 s after the first.
        switch (playerColorCounter)
        {
            case 0:
                playerSkin.skeleton.SetColor(new Color(1, 1, 1, 0));
                break;
            case 1:
                playerSkin.skeleton.SetColor(new Color(1, 1, 1, 0.2f));
                break;
            case 2:
                playerSkin.skeleton.SetColor(new Color(1, 1, 1, 0.3f));
                break;
            case 3:
                playerSkin.skeleton.SetColor(new Color(1, 1, 1, 0.4f));
                break;
            case 4:
                playerSkin.skeleton.SetColor(new Color(1, 1, 1, 0.5f));
                break;
            case 5:
                playerSkin.skeleton.SetColor(new Color(1, 1, 1, 0.6f));
                break;
            case 6:
                playerSkin.skeleton.SetColor(new Color(1, 1, 1, 0.75f));
                break;
            default:
                playerSkin.skeleton.SetColor(new Color(1, 1, 1, 1f));
                // Play resumes here, and the game-over flag and the playing state gate enemy
                // updates such as RangedEnemyController.FixedUpdate.
                Constants.isGameOver = false;
                sceneManger.gameState = SceneManger.GameStates.playing;
                CancelInvoke("MakePlayerVisible");
                sceneManger.EnableGamePanel();
                // Destroying the light also ends both timer chains on this component.
                Destroy(gameObject);
                break;
        }
        playerColorCounter++;
        Invoke("MakePlayerVisible", 0.18f);
    }
}
