/*
 * Interacting launches the rocket only once its amountNeeded reaches zero.
 */
using UnityEngine;

public class RocketTile : Tile
{
    public override void Interact()
    {
        if (Rocket.instance.amountNeeded == 0) {
            Rocket.instance.Launch();
        }
    }
}
