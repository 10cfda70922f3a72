/*
 * Draws an immediate-mode GUI box at a fixed screen position, its width scaled by curHealth over
 * maxHealth; Update reapplies the clamp each frame with a zero adjustment.
 */
using UnityEngine;

public class EnemyHealthSlider : MonoBehaviour
{
    public int maxHealth = 100;
    public int curHealth = 100;
    public float healthBarLength;
    void Start()
    {
        healthBarLength = Screen.width / 6;
    }

    void Update()
    {
        AddjustCurrentHealth(0);
    }

    void OnGUI()
    {
        GUI.Box(new Rect(700, 10, healthBarLength, 20), curHealth + "/" + maxHealth);
    }
    public void AddjustCurrentHealth(int adj)
    {
        curHealth += adj;

        if (curHealth < 0)
            curHealth = 0;

        if (curHealth > maxHealth)
            curHealth = maxHealth;

        if (maxHealth < 1)
            maxHealth = 1;

        // Screen.width / 6 is integer division: at width 1000 the full bar is 166, and at 50 of
        // 100 health it is 83.
        healthBarLength = (Screen.width / 6) * ((float)curHealth / maxHealth);
    }
}
