/*
 * Copies its force onto every listed Wind at Start, and again in the editor whenever values
 * change.
 */
using UnityEngine;

public class WindBullet : Bullet
{
    public Wind[] winds;
    public float force = 1000f;

    void Start()
    {
        foreach (var wind in winds)
        {
            wind.force = this.force;
        }
    }

    void OnValidate()
    {
        Start();
    }
}
