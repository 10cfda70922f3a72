using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The slips mended in place, each through the job it broke.
/// </summary>
public class MendTests : GameTest
{
    static float Health() => Find<Slider>("HealthSlider").value;

    [Fact]
    public void EnemyBulletHurtsTheHerosTorsoAndPassesAZombiesTorso()
    {
        StartGame();
        RangedEnemyController ranged = Host.Find("Ranged Zombie 1").GetComponent<RangedEnemyController>();
        GameObject bullet = Object.Instantiate(ranged.enemyBullets[0], new Vector3(100, 0, 0), Quaternion.identity);
        Host.Frame();

        bullet.SendMessage("OnTriggerEnter2D", Contact(Constants.ENEMY_TORSO_TAG));
        Assert.Equal(1f, Health());
        bullet.SendMessage("OnTriggerEnter2D", Host.Find("Torso").GetComponent<BoxCollider2D>());
        Assert.Equal(0.9f, Health(), 3);
    }

    [Fact]
    public void CastleWorldShowsTheCastleMapAndOpensItsFirstLevel()
    {
        Constants.selectedWorld = Constants.WORLDS.Castle;
        Host.LoadScene(Constants.LEVEL_SCENE);
        Host.Frame();
        LevelSceneManager map = Find<LevelSceneManager>("LevelSceneManager");
        Assert.True(map.castleScroll.activeSelf && map.castleTerrain.activeSelf);
        Assert.False(map.forestScroll.activeSelf || map.forestTerrain.activeSelf);
        Assert.Equal("Lock", map.levelObejctList[0].GetComponent<Image>().sprite.name);

        map.onClickLevelButton(0);
        Host.Frame(3);
        Assert.Equal(Constants.GAME_SCENE, Host.ActiveScene);
    }

    [Fact]
    public void SaveMeRewindsTheHeroOverItsRecordedPath()
    {
        SceneManger game = StartGame();
        GameObject hero = GameObject.FindWithTag(Constants.PLAYER_TAG);
        hero.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        Host.Seconds(1f);
        hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        float travelled = hero.transform.position.x;

        game.GameOver();
        game.ClickOnSaveMeBtn();
        Host.Frame(10);
        Assert.InRange(hero.transform.position.x, 0.1f, travelled - 0.5f);
        Host.Seconds(4f);
        Assert.Equal(0f, hero.transform.position.x, 1);
        Assert.False(hero.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void DeadBossHasNoCollidersLeft()
    {
        Constants.selectedWorld = Constants.WORLDS.Castle;
        StartGame();
        BossEnemyController boss = Find<BossEnemyController>("Boss");
        for (int i = 0; i < 10; i++)
        {
            boss.PlayerEnemyHurtAnimation(10);
        }
        Assert.All(boss.GetComponentsInChildren<Collider2D>(), c => Assert.False(c.enabled));
    }

    [Fact]
    public void SavedHeroShowsAFullHealthBar()
    {
        StartGame();
        PlayerHealthController health = GameObject.FindWithTag(Constants.PLAYER_TAG).GetComponent<PlayerHealthController>();
        health.DecreasePlayerHealth(0.6f, true);
        health.CompletePlayerHealth();
        Assert.Equal(1f, Health());
    }

    [Fact]
    public void LevelModelKeepsTheBestResultUnderTheLevelKey()
    {
        GameLevelModel model = new GameLevelModel();
        model.saveData("00,4", 2);
        Assert.Equal("2", model.getLevelData("00,4"));
        model.saveData("00,4", 1);
        Assert.Equal("2", model.getLevelData("00,4"));
        model.saveData("00,4", 3);
        Assert.Equal("3", model.getLevelData("00,4"));
    }

    [Fact]
    public void ZoomItemZoomsTheCameraEachFrameWhileItsFlagIsSet()
    {
        StartGame();
        Camera.main.orthographicSize = 10f;
        UpPositionItemController zoom = Scenes.Make("ZoomItem").AddComponent<UpPositionItemController>();
        zoom.increament = 1f;
        zoom.timeLerp = 5f;
        zoom.shouldZoomIn = true;
        Host.Frame(5);
        float zoomedIn = Camera.main.orthographicSize;
        Assert.InRange(zoomedIn, 9f, 9.9f);

        zoom.shouldZoomIn = false;
        zoom.shouldZoomOut = true;
        Host.Frame(5);
        Assert.True(Camera.main.orthographicSize > zoomedIn);
    }

    [Fact]
    public void ReduceEnemyHealthHurtsEachKindOfEnemy()
    {
        StartGame();
        BossEnemyController boss = Scenes.Boss(Host.Find("Forest Level 1"), 80);
        Host.Frame();
        EnemyController zombie = Find<EnemyController>("Zombie Unarmed");
        RangedEnemyController ranged = Find<RangedEnemyController>("Ranged Zombie 1");

        zombie.ReduceEnemyHealth(50);
        ranged.ReduceEnemyHealth(50);
        boss.ReduceEnemyHealth(10);
        Assert.True(zombie.isHurt && ranged.isHurt && boss.isHurt);
        zombie.ReduceEnemyHealth(50);
        Assert.True(zombie.isDead);
    }
}
