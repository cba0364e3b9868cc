/*
 * Tags an object with a side, Enemy by default, using the Alliance enum.
 */
using UnityEngine;

public class Team : MonoBehaviour
{
    public Alliance alliance = Alliance.Enemy;

}

public enum Alliance
{
    Player,
    Enemy
}
