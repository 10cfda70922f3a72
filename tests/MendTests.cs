/*
 * Checks two behaviours in a running game and the level model. An enemy bullet hurts the hero's
 * torso but ignores a collider tagged as an enemy torso. The level model keeps only the best
 * result saved under a key.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The slips mended in place, each through the job it broke.
/// </summary>
public class MendTests : GameTest
{
    [Fact]
    public void EnemyBulletHurtsTheHerosTorsoAndPassesAZombiesTorso()
    {
        StartGame();
        RangedEnemyController ranged = Host.Find("Ranged Zombie 1").GetComponent<RangedEnemyController>();
        // The bullet is placed far off at x 100, so only the contacts sent by hand reach it.
        GameObject bullet = Object.Instantiate(ranged.enemyBullets[0], new Vector3(100, 0, 0), Quaternion.identity);
        Host.Frame();

        bullet.SendMessage("OnTriggerEnter2D", Contact(Constants.ENEMY_TORSO_TAG));
        Assert.Equal(1f, Health);
        bullet.SendMessage("OnTriggerEnter2D", Host.Find("Torso").GetComponent<BoxCollider2D>());
        Assert.Equal(0.9f, Health, 3);
    }

    [Fact]
    public void LevelModelKeepsTheBestResultUnderTheLevelKey()
    {
        GameLevelModel model = new GameLevelModel();
        // The results 2, then 1, then 3 under one key read back as 2, 2 and 3, so a lower result
        // never replaces a higher one.
        model.saveData("00,4", 2);
        Assert.Equal("2", model.getLevelData("00,4"));
        model.saveData("00,4", 1);
        Assert.Equal("2", model.getLevelData("00,4"));
        model.saveData("00,4", 3);
        Assert.Equal("3", model.getLevelData("00,4"));
    }
}
