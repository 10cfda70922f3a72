using UnityEngine;

public class GameLevelModel
{
    string levelKey, levelStars; 
    /// <summary>
    /// Keeps the better result under levelKey; a level never saved counts as 0 stars.
    /// </summary>
    public void saveData(string levelKey, int stars)
    {
            string savedStars = getLevelData(levelKey);
            if (string.IsNullOrEmpty(savedStars) || int.Parse(savedStars) < stars)
            {
                PlayerPrefs.SetString(levelKey, stars.ToString());
            }
    }

    public string getLevelData(string levelKey)
    {
        // Returns an empty string when the key has never been saved.
        return PlayerPrefs.GetString(levelKey, string.Empty);
    }
}
