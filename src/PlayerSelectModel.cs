/*
 * Describes a selectable character as a name, a skin name and a price string, and builds the fixed
 * catalogue of characters on demand. FillPlayerList is an instance method, so the parameterless
 * constructor lets an empty model be created just to call it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSelectModel
{
    private string playerName;
    private string playerSkinName;
    /// <summary>
    /// The price is kept as text, and the first catalogue entry uses the non-numeric value "free",
    /// so code that parses it as a number must handle that case.
    /// </summary>
    private string coins;

    public PlayerSelectModel() { }

    public PlayerSelectModel(string playerName, string playerSkinName, string coins)
    {
        this.playerName = playerName;
        this.playerSkinName = playerSkinName;
        this.coins = coins;
    }

    public List<PlayerSelectModel> FillPlayerList()
    {
        // A new list of thirteen entries is built on every call, so changes to one returned list
        // do not affect later calls.
        List<PlayerSelectModel> playerValue = new List<PlayerSelectModel>() {
            new PlayerSelectModel("Killer","YoungBuck","free"),
            new PlayerSelectModel("Hero", "PamelaFrost-04","3000"),
            new PlayerSelectModel("Burdy","BuckMatthews","1000"),
            new PlayerSelectModel("Norish","PamelaFrost-03","700"),
            new PlayerSelectModel("Gurd","ChuckMatthews","1200"),
            new PlayerSelectModel("Docky", "DuckMatthews","2000"),
            new PlayerSelectModel("Fredy","GabrielCaine","500"),
            new PlayerSelectModel("Sheeni","PamelaFrost-02","1000"),
            new PlayerSelectModel("Buck","BeardyBuck","2000"),
            new PlayerSelectModel("Ritey","PamelaFrost","1300"),
            new PlayerSelectModel("Terminator","TurboTed-Green","3500"),
            new PlayerSelectModel("Sara","PamelaFrost-05","500"),
            new PlayerSelectModel("Frank","TruckMatthews","1500")
        };
        return playerValue;
    }

    public string PlayerName
    {
        get
        {
            return playerName;
        }
        set
        {
            playerName = value;
        }
    }

    public string PlayerSkinName
    {
        get
        {
            return playerSkinName;
        }
        set
        {
            playerSkinName = value;
        }
    }

    public string Coins
    {
        get
        {
            return coins;
        }
        set
        {
            coins = value;
        }
    }
}
