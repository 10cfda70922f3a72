using UnityEngine;

public class GameLevelModel
{
    string levelKey, levelStars; 
    /// <summary>
    /// The stored stars are read with levelKey but written under "Forest_" plus levelKey; int.Parse
    /// throws when the read value is empty.
    /// </summary>
    public void saveData(string levelKey, int stars)
    {
            if (int.Parse(getLevelData(levelKey)) > stars)
            {
                PlayerPrefs.SetString("Forest_" + levelKey, stars.ToString());
            }
    }

    public string getLevelData(string levelKey)
    {
        // Returns an empty string when the key has never been saved.
        string stars = PlayerPrefs.GetString(levelKey, string.Empty);
        return stars;
    }
}
