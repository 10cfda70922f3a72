/*
 * Holds the game's shared constants: PlayerPrefs keys, tag strings, input names and animator
 * parameter hashes. It also holds a few mutable statics and the helpers that read and write saved
 * progress and settings. The helpers go straight to PlayerPrefs, storing most settings as strings
 * and coins as an int, and fall back to defaults when a key is missing. Level results are keyed by
 * selectedWorld, so that field must be set before SaveLevel or GetSavedLevel is called.
 */
using UnityEngine;

public class Constants
{
    
    /// <summary>
    /// Kept only in memory; it decides which key prefix SaveLevel and GetSavedLevel use.
    /// </summary>
    public static WORLDS selectedWorld;

    public enum WORLDS
    {
        /// <summary>
        /// Forest is pinned to 0, so Castle is 1.
        /// </summary>
        Forest=0, Castle

    }

    //tags
    public const string LEVEL_TAG = "LevelTag";

    //Scenes
    public const int MENU_SCENE = 0;
    public const int GAME_SCENE = 2;
    public const int LEVEL_SCENE = 1;

    //prefrences Names:
    public const string SAVED_COINS = "totalSavedCoins";
    /// <summary>
    /// These codes equal the Forest and Castle enum values written as strings.
    /// </summary>
    public const string FOREST_WORLD_CODE ="0";
    public const string CASTLE_WORLD_CODE ="1";
    public const string MUSIC_VOLUME_PREF = "musicVolumePref";
    public const string SOUND_VOLUME_PREF = "soundVolumePref";
    public const string MUSIC_PREF = "musicPref";
    public const string SOUND_FX_PREF = "soundPref";
    public const string LAST_SEEN_PREF = "lastSeenPref";
    /// <summary>
    /// The helpers below compare only against OK, so a stored value counts as enabled only when it
    /// is exactly "1".
    /// </summary>
    public const string OK = "1";
    public const string NOT_OK = "0";
    public const string WEAPON_NUMBER = "weaponNumber";
    public const string RATE_PREF = "ratePref";
    public const int RATE_OK = 1;
    public const int RATE_NOT_OK = 0;
    
    //prefreces for the tutorial
    public const string TUTORIAL_COMPLETE_PREF = "tutorialCompletePref";
    public const string MOVEMENT_RIGHT_PREF = "moveRightPref";
    public const string MOVEMENT_LEFT_PREF = "moveLeftPref";
    public const string JUMP_PREF = "moveJumpPref";
    public const string SHOOT_PREF = "moveShootPref";
    public const string LAST_LEVEL_SAVED = "lastLevelSaved";
    /// <summary>
    /// A static auto-property, so the selected level lives only in memory for the current run.
    /// </summary>
    public static int SELECTED_LEVEL { get; set; }

    //Skin Selection
    public const string SELECTED_SKIN = "selectedSkin";

    //Touch Pads
    public const string JUMP_BUTTON = "Jump";
    public const string FIRE_BUTTON = "Fire";
    public const string WEAPON_SELECT_BUTTON = "WeapeonSelect";
    
    public const string MOVEMENT_TOUCH_PAD = "MovementPad";
    public const string JOYSTICK = "MovementJoyStick";
    public const string JUMP_TOUCH_PAD = "JumpTouchPad";
    public const string FIRE_TOUCH_PAD = "FireTouchPad";


    //Weapon Types:
    public const string WEAPON_SELECTED_TYPE = "weapenSelected";
    /// <summary>
    /// These codes are stored under WEAPON_SELECTED_TYPE and returned by GetSelectedWeapon.
    /// </summary>
    public const string SWORD_SELECTED = "0";
    public const string PISTOL_SELECTED = "1";
    public const string MACHINE_GUN_SELECTED = "2";
    public const string BIG_GUN_SELECTED = "3";

    //Sequences
    public const string PISTOL_NAME = "p14";
    public const string MACHINE_GUN_NAME = "mg57";
    public const string SHOT_GUN_NAME = "ag30";

    //ENEMEIS
    public static readonly int ENEMEY_CAN_ATTACK_ANIM = Animator.StringToHash("canAttack");
    public static readonly int ENEMY_DEAD_ANIM = Animator.StringToHash("isDead");
    public static readonly int ENEMY_HURT_ANIM = Animator.StringToHash("isHurt");
    public static readonly int ENEMY_IDLE_ANIM = Animator.StringToHash("isGameOver");
    public static readonly int ENEMY_MOVE_ANIM = Animator.StringToHash("velocity");
    public static readonly int ENEMY_GAME_OVER = Animator.StringToHash("isGameOver");
    public const string ENEMY_UNARMED_1_NAME = "Unarmed";
    public const string ENEMY_CRAWLING_NAME = "Crawling";
    public const string ENEMY_DEFENSIVE_NAME = "Defensive";
    public const string ENEMY_WITH_MELEE = "Melee";


    /// <summary>
    /// These mutable statics are shared by every script and are not saved; they keep their values
    /// across scene loads until something changes them.
    /// </summary>
    public static int savingNumber = 0;
    public static bool isSessonStart = false;
    public static bool isGameOver = false;


    //Tags
    public const string GROUND_TAG = "Ground_tag";
    public const string CENTER_BULLET_TAG = "CenterBullet";
    public const string WALLS_TAG = "Walls";
    public const string WOODEN_BOX_TAG = "WoodenBox";

    //Player
    public const string PLAYER_TAG = "Player";
    public const string PLAYER_SWORD_TAG = "Sword";
    /// <summary>
    /// The hand tags contain "Player", so the Contains(PLAYER_TAG) checks used by the coin and the
    /// spikes accept them. The lower-case tags below, such as "player_torso", fail that
    /// case-sensitive test.
    /// </summary>
    public const string PLAYER_LEFT_HAND_TAG = "Player_Left_hand";
    public const string PLAYER_RIGHT_HAND_TAG = "Player_Right_hand";
    public const string PLAYER_BULLET_TAG = "Bullet";

    public const string PLAYER_TORSO_TAG = "player_torso";
    public const string PLAYER_HEAD_TAG = "player_head";
    public const string PLAYER_WAIST_TAG = "player_waist";
    public const string PLAYER_LEG_TAG = "";
    public const string PLAYER_FOOT_TAG = "player_feet";
    public const string PLAYER_L_F_TAG = "player_l_foot";
    public const string PLAYER_L_R_TAG = "player_r_foot";
    public const string PLAYER_BIG_BOSS_ATTACK_COLLIDER = "Player_big_boss_attack_collider";
    public const string PLAYER_MOVING_TERRAIN_COLLIDER_TAG = "PlayerMovingTerrainColliderTag";
    public const string PLAYER_WATER_COLLIDER = "Player_Water_Collider";

    //Enemies
    public const string ENEMY_SWORD_COLLIDER_TAG = "Sword_Collider";
    public const string ENEMY_TORSO_TAG = "Enemy_torso";
    public const string ENEMY_HEAD_TAG = "Enemy_head";
    public const string ENEMY_SHIELD_TAG = "Enemy_shield";

    //ranged Enemy
    public const string ENEMY_RANGED_TORSO_TAG = "Ranged_enemy_torso";
    public const string ENEMY_RANGED_HEAD_TAG = "Ranged_enemy_head";
    public const string ENEMY_RANGED_SWORD_COLLIDER = "Ranged_enemy_sword_collider";
    public const string ENEMY_BULLET = "Enemy_bullet";
    public const string ENEMY_LEG_TAG = "Enemy_leg";
    public const string Enemy_BULLET_DESTROYER = "Enemy_bullet_destroyer";
    public const string ENEMEY_BACK_COLLIDER = "EnemyBackCollider";

    public const string BIG_ENEMY_TORSO = "Big_enemy_torso";
    public const string BIG_ENEMY_HEAD = "Big_enemy_head";
    public const string BIG_ENEMY_LEG = "Big_enemy_leg";

    public const string SCENE_MANAGER_TAG = "SceneManager";
    public const string COIN_GENERATOR_TAG = "CoinGenerator";
    public const string LEVEL_SOUND_TAG = "LevelSoundTag";
    /// <summary>
    /// CoinController shows its sprite on entering RightCollider and hides it on entering
    /// LeftCollider.
    /// </summary>
    public const string RIGHT_COLLIDER_TAG = "RightCollider";
    public const string LEFT_COLLIDER_TAG = "LeftCollider";
    
   
    //Level Prefrences:
    public const string FOREST_LEVEL_KEY = "00,";
    /// <summary>
    /// Each world's prefix is joined with the level string, so Forest level "3" is stored under
    /// "00,3" and Castle level "3" under "01,3".
    /// </summary>
    public const string CASTLE_LEVEL_KEY = "01,";

    #region Static Methods


  
    /// <summary>
    /// Coins are stored as an int and default to 0 when nothing has been saved.
    /// </summary>
    public static int GetSavedCoins()
    {
        return PlayerPrefs.GetInt(SAVED_COINS, 0);


    }
    // gets the skin which name the user selected from the store
    public static string GetSelectedSkin()
    {
        // An unset or empty skin falls back to "YoungBuck".
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(SELECTED_SKIN, string.Empty)))
        {
            return PlayerPrefs.GetString(SELECTED_SKIN, string.Empty);

        }
        else
        {
            return "YoungBuck";
        }
    }
    // gets the weapon which type the user selected from the store
    public static string GetSelectedWeapon()
    {
        // Only "1" and "2" map to themselves. Any other non-empty code, the sword's "0" included,
        // returns BIG_GUN_SELECTED, and an unset key returns PISTOL_SELECTED.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(WEAPON_SELECTED_TYPE, string.Empty)))
        {
            string weaponCode = PlayerPrefs.GetString(WEAPON_SELECTED_TYPE, string.Empty);
            if (weaponCode.Equals(PISTOL_SELECTED))
            {
                return PISTOL_SELECTED;
            }
            else if (weaponCode.Equals(MACHINE_GUN_SELECTED))
            {
                return MACHINE_GUN_SELECTED;
            }
            else
            {
                return BIG_GUN_SELECTED;
            }
           
        }
        else
        {
            return PISTOL_SELECTED;
        }
    }
    
    //saves the level which the user passed
    public static void SaveLevel(string level, string stars)
    {
        // The stars string is stored as given. For example, SaveLevel("14", "3") in Forest writes
        // "00,14" = "3" and also sets the key "Castle" (the enum's ToString) to "OK".
        if(selectedWorld== WORLDS.Forest)
        {
            PlayerPrefs.SetString(FOREST_LEVEL_KEY + level, stars);

            // int.Parse runs after the stars are already written, so a non-numeric level throws
            // only after that write. This check exists only in the Forest branch.
            if(int.Parse(level)==14)
            {
                PlayerPrefs.SetString(WORLDS.Castle.ToString(), "OK");
            }

        }
        else
        {
            PlayerPrefs.SetString(CASTLE_LEVEL_KEY + level, stars);
        }
    }

    //gets the number of stars the user gained at each level
    public static string GetSavedLevel(string level)
    {

        // Returns the stored stars string, or null when the selected world has no non-empty entry
        // for this level.
        if(selectedWorld== WORLDS.Forest)
        {
            if(!string.IsNullOrEmpty(PlayerPrefs.GetString(FOREST_LEVEL_KEY+ level,string.Empty)))
            {
                return PlayerPrefs.GetString(FOREST_LEVEL_KEY + level, string.Empty);

            }
            else
            {
                return null;
            }

        }else
        {
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString(CASTLE_LEVEL_KEY + level, string.Empty)))
            {
                return PlayerPrefs.GetString(CASTLE_LEVEL_KEY + level, string.Empty);

            }
            else
            {
                return null;
            }
        }

      

    }

    //gets the last saved level the user played at
    public static string GetLastSavedLevel()
    {
        string lastSavedLevel = string.Empty;

        // GetString without a default returns an empty string for a missing key, so both unset and
        // empty values give null.
        if(!string.IsNullOrEmpty(PlayerPrefs.GetString(LAST_LEVEL_SAVED)))
        {
            lastSavedLevel = PlayerPrefs.GetString(LAST_LEVEL_SAVED, string.Empty);
        }else
        {
            return null;
        }
        return lastSavedLevel;
    }

    //gets the music prefrences
    public static bool CanPlayMusic()
    {
        bool canPlayMusic = false;

        // Music is on by default: an unset key returns true, a stored "1" returns true, and any
        // other stored value returns false.
        if(!string.IsNullOrEmpty(PlayerPrefs.GetString(MUSIC_PREF)))
        {
            if((PlayerPrefs.GetString(MUSIC_PREF)).Equals(OK))
            {
                canPlayMusic = true;
            }
            else
            {
                canPlayMusic = false;
            }

        }else
        {
            canPlayMusic = true;
        }

        return canPlayMusic;


    }

    //gets the music volume
    public static float GetMusicVolume()
    {
        float musicVolume = 0.5f;

        // The volume is stored as a string and parsed here. A missing key gives 0.5, and a
        // non-numeric value makes float.Parse throw.
        if(!string.IsNullOrEmpty(PlayerPrefs.GetString(MUSIC_VOLUME_PREF)))
        {
            musicVolume = float.Parse(PlayerPrefs.GetString(MUSIC_VOLUME_PREF));
        }else
        {
            musicVolume = 0.5f;
        }

        return musicVolume;
    }

    //gets the sound prefrences
    public static bool CanPlaySound()
    {
        bool canPlayMusic = false;

        // This uses the same rules as CanPlayMusic, read from SOUND_FX_PREF: sound is on unless
        // some value other than "1" is stored.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(SOUND_FX_PREF)))
        {
            if ((PlayerPrefs.GetString(SOUND_FX_PREF)).Equals(OK))
            {
                canPlayMusic = true;
            }
            else
            {
                canPlayMusic = false;
            }

        }
        else
        {
            canPlayMusic = true;
        }

        return canPlayMusic;


    }

    //gets the sound volume
    public static float GetSoundFxVolume()
    {
        float soundVolume = 1f;

        // Defaults to full volume, 1, when unset; otherwise it is parsed like GetMusicVolume.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(SOUND_VOLUME_PREF)))
        {
            soundVolume = float.Parse(PlayerPrefs.GetString(SOUND_VOLUME_PREF));
        }
        else
        {
            soundVolume = 1f;
        }

        return soundVolume;
    }

    //tutotrial completion avoid showing the ui again to the user
    public static bool isTutotrialComplete()
    {
        bool isComplete = false;

        // Unlike the audio flags, the tutorial counts as incomplete by default: only a stored "1"
        // returns true.
        if(!string.IsNullOrEmpty(PlayerPrefs.GetString(TUTORIAL_COMPLETE_PREF, string.Empty)))
        {
            if (PlayerPrefs.GetString(TUTORIAL_COMPLETE_PREF, string.Empty).Equals(OK))
            {
                isComplete = true;

            }
            else
            {
                isComplete = false;
            }
        }
        else
        {
            isComplete = false;
        }

        return isComplete;
    }

    //gets the tutorial instructions and their prefrences
    public static bool CheckTutorialPref(string key)
    {

         // A generic flag check for any key, such as MOVEMENT_RIGHT_PREF or JUMP_PREF; it is true
         // only for a stored "1".
         bool isValid = false;

        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(key, string.Empty)))
        {
            if (PlayerPrefs.GetString(key, string.Empty).Equals( OK))
            {
                isValid = true;

            }
            else
            {
                isValid = false;
            }
        }
        else
        {
            isValid = false;
        }

        return isValid;
        
    }

    internal static int GetWeaponNumber()
    {
        // Clamps the stored int to 0 or 1: a stored 3 gives 1, while 0, a negative value or a
        // missing key gives 0.
        if (PlayerPrefs.GetInt(WEAPON_NUMBER, 0) > 0)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    #endregion
}
