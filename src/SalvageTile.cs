/*
 * A tile holding one salvage item that Search must reveal before Interact can claim it. Search
 * spawns a marker particle just above the tile, and Interact hides that particle and applies the
 * reward once. salvageType picks both the particle prefab and the reward: 1 powers the rocket, 2
 * raises player speed, 3 raises radar range, and any other value adds 100 score.
 */
using UnityEngine;

public class SalvageTile : Tile
{
    public float itemWeight;
    public int salvageType;

    private bool found;
    private bool collected = false;
    private GameObject particle;

    public override void Interact()
    {
        if(found && !collected)
        {
            collected = true;
            if(particle) particle.SetActive(false);
            switch (salvageType)
            {
                case 1:
                    Rocket.instance.PowerOn();
                    break;

                case 2:
                    PlayerStats.Instance.speed +=1;
                    break;

                case 3:
                    PlayerStats.Instance.radarRange+=1;
                    break;
                default:
                    GameManager.Instance.Score += 100;
                    break;
            }
        }
    }

    public override void Search()
    {
        if (!found)
        {
            particle = Instantiate(ParticleHolder.instance.particleTypes[salvageType]);
            particle.transform.position = transform.position + new Vector3(0, 0.5f);
            particle.SetActive(true);
            found = true;
        }
    }
}
