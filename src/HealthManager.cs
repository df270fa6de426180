/*
 * Maps hit points onto three heart icons in HealthUI and passes the restore and invincibility
 * calls straight through to it.
 */
using UnityEngine;

public class HealthManager : MonoBehaviour
{
    public HealthUI healtUI;

    public void RestoreHearts ()
    {
        healtUI.RestoreHearts();
    }

    public void showInvincible ()
    {
        healtUI.showInvincible();
    }

    public void stopInvincible ()
    {
        healtUI.stopInvincible();
    }

    /// <summary>
    /// The thresholds add up: 2 removes heart index 2, 1 also removes index 1, and 0 removes all
    /// three and returns true to signal death. 3 or more changes nothing.
    /// </summary>
    public bool UpdateHearts (int currentHp)
    {
        if(currentHp <= 2)
        {
            RemoveFirstHeart();
        }
        if(currentHp <= 1)
        {
            RemoveSecondHeart();
        }
        if(currentHp <= 0)
        {
            RemoveLastHeart();
            return true;
        }
        return false;
    }

    public void RemoveFirstHeart ()
    {
        healtUI.RemoveHeart(2);
    }

    public void RemoveSecondHeart()
    {
        healtUI.RemoveHeart(1);
    }
    public void RemoveLastHeart()
    {
        healtUI.RemoveHeart(0);
    }
}
