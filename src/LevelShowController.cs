/*
 * Shows the current level number as one or two digit sprites when the object is enabled, then
 * fades it out and hands over to the game panel. OnEnable reads sceneManger.level, resets all
 * images to full alpha, picks the digit sprites and tells the animator whether two digits are
 * shown. After 0.4 s, ShowNumberAnim starts the number animation; 1 s later, MakeTransparentImage
 * begins a stepwise fade that reschedules itself until it calls sceneManger.EnableGamePanel.
 * OnDisable clears the animator flags, cancels pending invokes and resets the fade step, so every
 * enable replays the full sequence.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;

public class LevelShowController : MonoBehaviour
{
    /// <summary>
    /// Digit sprites in order: index n must hold the sprite for digit n, so at least ten entries
    /// are needed.
    /// </summary>
    public List<Sprite> numberSpriteList;
    public Image levelImage;
    public GameObject firstNumberImage;
    public GameObject secondNumberImage;
    public SceneManger sceneManger;
    public Animator levelShowAnimator;

    private const string CAN_SHOW_TWO_NUMBERS = "canShowTwoNumbers";
    private const string CAN_SHOW_NUMBER_ANIM = "canShowNumberAnim";
    
    private int firstNumber;
    private int secondNumber;

    private int counter;
    /// <summary>
    /// Fade step for MakeTransparentImage, from 0 to 7. It is reset only in OnDisable.
    /// </summary>
    private int colorCounter;
    /// <summary>
    /// Whether the second digit image takes part in the fade; false for one-digit levels.
    /// </summary>
    private bool canShowSecondImage;
    
    private Image firstImage;
    private Image secondImage;
    private int level;

    public void ShowNumberAnim()
    {
        levelShowAnimator.SetBool(CAN_SHOW_NUMBER_ANIM, true);
        Invoke("MakeTransparentImage", 1f);
    }
    
    private void OnEnable()
    {
        StartProcess();
    }

    private void StartProcess()
    {
        
        // sceneManger.level is zero-based, so level 0 is displayed as 1.
        level = sceneManger.level + 1;
        // The Image components are looked up once and kept across enables.
        if (firstImage == null)
        {
            firstImage = firstNumberImage.GetComponent<Image>();
        }

        if (secondImage == null)
        {
            secondImage = secondNumberImage.GetComponent<Image>();
        }

        // Full alpha is restored here because a previous run may have faded these images to 0.
        firstImage.color = new Color(1f, 1f, 1f, 1f);
        secondImage.color = new Color(1f, 1f, 1f, 1f);
        levelImage.color = new Color(1f, 1f, 1f, 1f);


        // Level 7 takes the one-digit path. Level 12 splits into the characters '1' and '2',
        // giving sprites 1 and 2. Only the first two characters are used, so a three-digit level
        // would show its first two digits.
        if (level.ToString().Length < 2) {
            levelShowAnimator.SetBool(CAN_SHOW_TWO_NUMBERS, false);
            SetNumbmerSprite(firstImage, level);
            canShowSecondImage = false;
        } else {
            levelShowAnimator.SetBool(CAN_SHOW_TWO_NUMBERS, true);
            var digits = level.ToString().ToList();
            firstNumber = (int) char.GetNumericValue(digits[0]);
            secondNumber = (int) char.GetNumericValue(digits[1]);
            SetNumbmerSprite(firstImage, firstNumber);
            SetNumbmerSprite(secondImage, secondNumber);
            canShowSecondImage = true;
        }

        // Delays the number animation by 0.4 s; the fade starts 1 s after that.
        Invoke("ShowNumberAnim", 0.4f);
    }

    /// <summary>
    /// Cancelling the pending invokes stops a disable in mid-sequence from later fading the images
    /// or calling EnableGamePanel.
    /// </summary>
    private void OnDisable()
    {
        levelShowAnimator.SetBool(CAN_SHOW_NUMBER_ANIM, false);
        levelShowAnimator.SetBool(CAN_SHOW_TWO_NUMBERS, false);
        canShowSecondImage = false;
        
        CancelInvoke("ShowNumberAnim");
        CancelInvoke("MakeTransparentImage");
        CancelInvoke("ShowNumberAnim");
        CancelInvoke("StartProcess");
        
        colorCounter = 0;
    }

    /// <summary>
    /// Values outside 0–9 match no case and leave the sprite unchanged.
    /// </summary>
    private void SetNumbmerSprite(Image numberImage, int number)
    {
        switch (number)
        {
            case 0:
                numberImage.sprite = numberSpriteList[0];
                break;
            case 1:
                numberImage.sprite = numberSpriteList[1];
                break;
            case 2:
                numberImage.sprite = numberSpriteList[2];
                break;
            case 3:
                numberImage.sprite = numberSpriteList[3];
                break;
            case 4:
                numberImage.sprite = numberSpriteList[4];
                break;
            case 5:
                numberImage.sprite = numberSpriteList[5];
                break;
            case 6:
                numberImage.sprite = numberSpriteList[6];
                break;
            case 7:
                numberImage.sprite = numberSpriteList[7];
                break;
            case 8:
                numberImage.sprite = numberSpriteList[8];
                break;
            case 9:
                numberImage.sprite = numberSpriteList[9];
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each call sets the alpha for the current step (0.75, 0.6, 0.5, 0.4, 0.3, 0.2, 0.1),
    /// increments colorCounter and schedules itself 0.18 s later. Step 7 sets alpha 0 and calls
    /// EnableGamePanel, about 2.66 s after enable (0.4 + 1 + 7 × 0.18).
    /// </summary>
    public void MakeTransparentImage()
    {
        switch (colorCounter)
        {
            case 0: 
                levelImage.color = new Color(1f, 1f, 1f, 0.75f);
                firstImage.color = new Color(1f, 1f, 1f, 0.75f);
                
                if (canShowSecondImage)
                {
                     secondImage.color = new Color(1f, 1f, 1f, 0.75f);
                }
              
                break;

            case 1: 

                levelImage.color = new Color(1f,1f,1f,0.6f);
                firstImage.color = new Color(1f,1f,1f,0.6f);
                
                if (canShowSecondImage)
                {
                    secondImage.color = new Color(1f, 1f, 1f, 0.6f);
                }
                break;
            
            case 2:

                levelImage.color = new Color(1f,1f,1f,0.5f);
                firstImage.color = new Color(1f,1f,1f,0.5f);
               
                if (canShowSecondImage)
                {
                    secondImage.color = new Color(1f, 1f, 1f, 0.5f);
                }
                break;
            
            case 3:
                levelImage.color = new Color(1f,1f,1f,0.4f);
                firstImage.color = new Color(1f,1f,1f,0.4f);
               
                if (canShowSecondImage)
                {
                    secondImage.color = new Color(1f, 1f, 1f, 0.4f);
                }
                break;
            
            case 4:
                levelImage.color = new Color(1f,1f,1f,0.3f);
                firstImage.color = new Color(1f,1f,1f,0.3f);
                if (canShowSecondImage)
                {
                    secondImage.color = new Color(1f, 1f, 1f, 0.3f);
                }
                break;
            
            case 5:
                levelImage.color = new Color(1f,1f,1f,0.2f );
                firstImage.color = new Color(1f,1f,1f,0.2f );
                if (canShowSecondImage)
                {
                    secondImage.color = new Color(1f, 1f, 1f, 0.2f);
                }
                break;
            
            case 6:
                levelImage.color = new Color(1f,1f,1f,0.1f );
                firstImage.color = new Color(1f,1f,1f,0.1f );
                if (canShowSecondImage)
                {
                    secondImage.color = new Color(1f, 1f, 1f, 0.1f);
                }
                break;
            
            case 7:

                // Returns before the increment and reschedule, ending the chain. colorCounter
                // stays at 7 until OnDisable.
                CancelInvoke("MakeTransparentImage");
                levelImage.color = new Color(1f,1f,1f,0f);
                firstImage.color = new Color(1f,1f,1f,0f );

                if (canShowSecondImage)
                {
                    secondImage.color = new Color(1f, 1f, 1f, 0f);
                }
                sceneManger.EnableGamePanel();
                return;
        }

        colorCounter++;
        Invoke("MakeTransparentImage", 0.18f);
    }
}
