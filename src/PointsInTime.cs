/*
 * Immutable snapshot of the player at one moment, made of position, rotation, state and animation
 * name. All four are set once in the constructor and exposed only through getters.
 */
using UnityEngine;

public class PointsInTime
{
    private Vector3 position;
    private Player.PlayerStates playerStates;
    private string playerAnimation;
    private Quaternion rotation;

    public PointsInTime(Vector3 position, Quaternion rotation, Player.PlayerStates playerStates, string playerAnimation)
    {
        this.position = position;
        this.rotation = rotation;
        this.playerStates = playerStates;
        this.playerAnimation = playerAnimation;
    }

    public string PlayerAnimation
    {
        get { return playerAnimation; }
    }

    public Player.PlayerStates PlayerStates
    {
        get { return playerStates; }
    }

    public Vector3 Position
    {
        get { return position; }
    }

    public Quaternion Rotation
    {
        get { return rotation; }
    }
}
