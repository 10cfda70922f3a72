/*
 * Builds the level-select screen for the chosen world. On start it picks the forest or castle
 * button list and restores each button's look from saved progress; for the forest it also scrolls
 * to the page that holds the furthest reachable level. Clicking a button whose sprite is not the
 * lock sprite stores the level in Constants and applies the selected skin to the preview player.
 * It then swaps the scroll view for the loading view and loads the game scene asynchronously while
 * a slider tracks progress. The home button loads the menu scene directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSceneManager : MonoBehaviour
{
    public ScrollSnapRect forestWorldScroll;
    public GameObject forestScroll;
    public GameObject castleScroll;
    /// <summary>
    /// Forest level buttons, indexed by zero-based level number. That index is also the key for
    /// saved progress and the value written to Constants.SELECTED_LEVEL. Each button needs an Image
    /// and the child layout LoadAllLevels reads.
    /// </summary>
    public List<GameObject> levelObejctList;
    /// <summary>
    /// Castle counterpart of levelObejctList, used whenever the selected world is not Forest.
    /// </summary>
    public List<GameObject> castleObjectList;
    public Sprite lockSprite;
    public Sprite openSpriteWithStars;
    public Sprite openSpriteWithoutStars;
    public Slider loadingSlider;
    public AsyncOperation async;
    public GameObject scrollObject;
    public GameObject loadingObject;
    public GameObject levelPlayer;
    public GameObject forestTerrain;
    public GameObject castleTerrain;
    public SkeletonAnimation playerAnimation;
    public GameObject previouesBtn;
    public GameObject nextBtn;
    

    private GameLevelModel gameLevelModel;
    /// <summary>
    /// Index where LoadAllLevels stopped: the first level with no saved result, or the last index
    /// when every level has one. It decides which forest page is shown.
    /// </summary>
    private int lastLevel;
    /// <summary>
    /// Cached in Start. onClickLevelButton treats a button as locked when its current sprite name
    /// equals this.
    /// </summary>
    private string lockSpriteName;
    private void Start()
    {
        gameLevelModel = new GameLevelModel();
        lockSpriteName = lockSprite.name;
        
        // Any world other than Forest falls to the castle branch, which swaps the visible scroll
        // and terrain before restoring the castle buttons.
        if (Constants.selectedWorld == Constants.WORLDS.Forest)
        {
            LoadAllLevels(levelObejctList);
        }
        else
        {
            forestScroll.SetActive(false);
            forestTerrain.SetActive(false);
            castleScroll.SetActive(true);
            castleTerrain.SetActive(true);
            LoadAllLevels(castleObjectList);
        }
    }

    /// <summary>
    /// Walks the buttons in order, restyling each level that has a saved result and unlocking the
    /// first one that has none, then stops. Later buttons keep the sprite set in the scene.
    /// Expected hierarchy: child 0 is the number, child 1 has three children and child 2 has two
    /// children.
    /// </summary>
    private void LoadAllLevels(List<GameObject> objectList)
    {
        for (var i = 0; i < objectList.Count; i++)
        {
            // Set before the saved check so that, after the break below, it holds the first
            // unsaved index.
            lastLevel = i;
            
            if (!string.IsNullOrEmpty(Constants.GetSavedLevel(i.ToString())))
            {
                var levelFinish = Constants.GetSavedLevel(i.ToString());

                var levelObj = objectList[i];

               
                // The saved value is parsed as an integer, and int.Parse throws on non-numeric
                // text. Values above 3 leave the button untouched. Values of 3 or less activate
                // the number and child 1, but only 1, 2 and 3 match a case below.
                if (int.Parse(levelFinish) <= 3)
                {
                    var levelNumber = levelObj.transform.GetChild(0).gameObject;
                    levelNumber.SetActive(true);
                    
                    var levelKatar = levelObj.transform.GetChild(1).gameObject;
                    levelKatar.SetActive(true);
                    
                    var katarblood = levelKatar.transform.GetChild(0).gameObject;
                    var katarWhite = levelKatar.transform.GetChild(1).gameObject;
                    var katarRed = levelKatar.transform.GetChild(2).gameObject;

                    var inActiveSign = levelObj.transform.GetChild(2).gameObject;
                    var whiteSky= inActiveSign.transform.GetChild(0).gameObject;
                    var darkSky = inActiveSign.transform.GetChild(1).gameObject;

                    switch (int.Parse(levelFinish))
                    {
                        // Value 1 sets the open sprite without stars, shows only the third child
                        // of child 1, and shows both children of the inactive sign.
                        case 1: 
                            levelObj.GetComponent<Image>().sprite = openSpriteWithoutStars;
                            katarblood.SetActive(false);
                            katarWhite.SetActive(false);
                            katarRed.SetActive(true);
                            
                            inActiveSign.SetActive(true);
                            whiteSky.SetActive(true);
                            darkSky.SetActive(true);
                            break;
                        
                        // Value 2 adds the first child of child 1 and hides the white sky, leaving
                        // only the dark one.
                        case 2: 
                            levelObj.GetComponent<Image>().sprite = openSpriteWithoutStars;
                            katarblood.SetActive(true);
                            katarWhite.SetActive(false);
                            katarRed.SetActive(true);
                            
                            inActiveSign.SetActive(true);
                            whiteSky.SetActive(false);
                            darkSky.SetActive(true);
                            break;
                        
                        // Value 3 sets the sprite with stars, shows all three children of child 1
                        // and hides the inactive sign.
                        case 3: 
                            levelObj.GetComponent<Image>().sprite = openSpriteWithStars;
                            katarblood.SetActive(true);
                            katarWhite.SetActive(true);
                            katarRed.SetActive(true);
                            inActiveSign.SetActive(false);
                            break;
                    }
                }
            }
            else
            {
                // Both cases give the same result: the first unsaved level gets the open sprite
                // and its first child shown. That sprite change is what makes it clickable.
                switch (i)
                {
                    case 0:
                        var freeObj = objectList[i];
                        freeObj.GetComponent<Image>().sprite = openSpriteWithoutStars;
                        var katarObj = freeObj.transform.GetChild(0).gameObject;
                        katarObj.SetActive(true);
                        break;

                    default:
                        if (i != 0)
                        {
                            var beforeObject = objectList[i];
                            beforeObject.GetComponent<Image>().sprite = openSpriteWithoutStars;
                            var katarObject = beforeObject.transform.GetChild(0).gameObject;
                            katarObject.SetActive(true);
                        }

                        break;
                }

                // Leaves the for loop, so only one unsaved level is unlocked per run.
                break;
            }
        }
        // There are six levels per page: lastLevel 0–5 is page 0, 6–11 is page 1, 12–17 is page 2,
        // and anything higher is page 3. For example, lastLevel 8 calls SetPage(1) and
        // SetPageSelection(1). The castle world has no page step.
        if (Constants.selectedWorld == Constants.WORLDS.Forest)
        {
             if (lastLevel >= 0 && lastLevel <= 5) {
                 forestWorldScroll.SetPage(0);
             }
             else if (lastLevel > 5 && lastLevel <= 11) {
                 forestWorldScroll.SetPage(1);
                 forestWorldScroll.SetPageSelection(1);
             }
             else if (lastLevel > 11 && lastLevel <= 17) {
                 forestWorldScroll.SetPage(2);
                 forestWorldScroll.SetPageSelection(2);
             }
             else
             {
                 forestWorldScroll.SetPage(3);
                 forestWorldScroll.SetPageSelection(3);
             }
        }
       
    }

    public void onClickLevelButton(int level)
    {
        // Set before the lock check, so it changes even when a locked button is clicked.
        Constants.SELECTED_LEVEL = level;
        GameObject levelObj;
        if (Constants.selectedWorld == Constants.WORLDS.Forest)
        {
            levelObj = levelObejctList[level];
        }
        else
        {
            levelObj = castleObjectList[level];
        }
        // The lock test compares sprite names. It therefore relies on LoadAllLevels having
        // replaced the sprite of every reachable level.
        if (!levelObj.GetComponent<Image>().sprite.name.Equals(lockSpriteName))
        {
            Constants.SELECTED_LEVEL = level;
            var skin = Constants.GetSelectedSkin();
            levelPlayer.SetActive(true);
            // The skin is applied only when an animation is assigned; the player object is shown
            // either way.
            if (playerAnimation != null)
            {
                playerAnimation.skeleton.SetSkin(skin);
               
            }

            scrollObject.SetActive(false);
            loadingObject.SetActive(true);
            StartCoroutine(LoadAsyckLevel());
        }
    }
   
    /// <summary>
    /// Starts loading Constants.GAME_SCENE and copies AsyncOperation.progress (0 to 1) to the
    /// slider every frame until the load is done.
    /// </summary>
    private IEnumerator LoadAsyckLevel ()
    {
        async = SceneManager.LoadSceneAsync(Constants.GAME_SCENE);
        while (!async.isDone)
        {
            loadingSlider.value = async.progress;
            yield return null;
        }
    }
    
    public void ClickOnHomeBtn()
    {
        SceneManager.LoadScene(
            Constants.MENU_SCENE
        );
    }

    
}
