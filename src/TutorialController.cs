/*
 * Runs the tutorial. Start hides the HUD and the combat buttons and shows only the move hint.
 * ChangeToShoot and ChangeToJump switch hints and set the matching animator bools.
 * ShowReadyMessage marks the tutorial complete and fades the ready images out. When the fade
 * finishes, StartBattle restores the HUD and starts the game through sceneManger. ClickOnSkipBtn
 * reaches a similar end state at any point and cancels a pending fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{

    public Animator tutorialAnimator;
    public GameObject handObject, healthSlider, coinsObject, pauseObject, weaponChangeObject;
    public GameObject moveLeftRightObejct, shootObject, jumpObject, readyObject;
    public GameObject jumpButton, fireButton;
    public SceneManger sceneManger;

    private const string ANIM_SHOOT_BOOL = "canGoToShoot";
    private const string ANIM_JUMP_BOOL = "canGoToJump";

    /// <summary>
    /// Cached in Start; readyObject's first child must carry an Image.
    /// </summary>
    Image readyImage, prepareImage;

    /// <summary>
    /// Opacity starts at 1 and drops by 0.07 per fade step, so about fifteen steps bring it to zero
    /// or below.
    /// </summary>
    float opacity = 1;

    // Use this for initialization
    void Start()  
    {
        if (!Constants.CanPlayMusic())
        {
            GetComponent<AudioSource>().Stop();
        }


        healthSlider.SetActive(false);
        coinsObject.SetActive(false);
        pauseObject.SetActive(false);
        jumpButton.SetActive(false);
        fireButton.SetActive(false);
        weaponChangeObject.SetActive(false);


        moveLeftRightObejct.SetActive(true);
        shootObject.SetActive(false);
        jumpObject.SetActive(false);

        readyImage = readyObject.GetComponent<Image>();
        prepareImage = readyObject.transform.GetChild(0).gameObject.GetComponent<Image>();
        
    }


    public void ChangeToShoot()
    {
        shootObject.SetActive(true);
        moveLeftRightObejct.SetActive(false);
        jumpObject.SetActive(false);
        fireButton.SetActive(true);
        tutorialAnimator.SetBool(ANIM_SHOOT_BOOL, true);
        tutorialAnimator.SetBool(ANIM_JUMP_BOOL, false);


    }

    public void ChangeToJump()
    {
        jumpButton.SetActive(true);
        jumpObject.SetActive(true);
        shootObject.SetActive(false);
        moveLeftRightObejct.SetActive(false);
        tutorialAnimator.SetBool(ANIM_JUMP_BOOL, true);
        tutorialAnimator.SetBool(ANIM_SHOOT_BOOL, false);
    }



    public void ShowReadyMessage()
    {
        PlayerPrefs.SetString("tutorialCompletePref", "1");
        shootObject.SetActive(false);
        jumpObject.SetActive(false);
        moveLeftRightObejct.SetActive(false);
        readyObject.SetActive(true);
        // The first fade step runs after 0.5 s and later steps every 0.2 s, so the battle starts
        // roughly 3.5 s after this call. RemoveColor is invoked by name, so renaming it breaks the
        // fade.
        Invoke("RemoveColor", 0.5f);
    }

    public void RemoveColor()
    {
        if (readyImage.color.a > 0)
        {
            opacity -= 0.07f;
            readyImage.color = new Color(1, 1, 1, opacity);
            prepareImage.color = new Color(1, 1, 1, opacity);
            Invoke("RemoveColor", 0.2f);
        }
        else
        {
            StartBattle();
            // Clears any further pending RemoveColor calls once the fade is done.
            CancelInvoke("RemoveColor");
        }
    }
    public void ClickOnSkipBtn()
    {
        PlayerPrefs.SetString("tutorialCompletePref", "1");
        sceneManger.StartGameAfterTutorial();
        healthSlider.SetActive(true);
        coinsObject.SetActive(true);
        // The weapon-change button appears only when Constants.GetWeaponNumber reports more than
        // zero.
        if(Constants.GetWeaponNumber()>0)
        { 
            weaponChangeObject.SetActive(true); 
        }
        jumpButton.SetActive(true);
        fireButton.SetActive(true);
        pauseObject.SetActive(true); 
        jumpObject.SetActive(false);
        shootObject.SetActive(true);
        readyObject.SetActive(false);
        handObject.SetActive(false);
        // Stops a running fade so it cannot call StartBattle after the skip.
        if (IsInvoking("RemoveColor"))
        {
            CancelInvoke("RemoveColor");
        }
        gameObject.SetActive(false);
    }

    private void StartBattle()
    {
        sceneManger.StartGameAfterTutorial();
        healthSlider.SetActive(true);
        coinsObject.SetActive(true);
        if (Constants.GetWeaponNumber() > 0)
        {
            weaponChangeObject.SetActive(true);
        }
        pauseObject.SetActive(true);
        jumpObject.SetActive(false);
        shootObject.SetActive(false);
        readyObject.SetActive(false);
        handObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
