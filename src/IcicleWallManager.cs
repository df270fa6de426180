/*
 * Applies wall-wide operations to every listed icicle. UpdateHealth sets their maximum,
 * RebuildWall reactivates them at full hit points, and pressing O rebuilds the wall at any time.
 */
using System.Collections.Generic;
using UnityEngine;

public class IcicleWallManager : MonoBehaviour
{
    public List<GameObject> icicles;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.O))
        {
            RebuildWall();
        }
    }

    /// <summary>
    /// Call this after UpdateHealth so that the new maximum is applied.
    /// </summary>
    public void RebuildWall ()
    {
        foreach(GameObject icicle in icicles)
        {
            icicle.SetActive(true);
            icicle.GetComponent<IcicleWall>().RestoreIcicleHP();
        }
    }

    public void UpdateHealth(int health)
    {
        foreach(GameObject icicle in icicles)
        {
            icicle.GetComponent<IcicleWall>().ChangeIcicleHP(health);
        }
    }
}
