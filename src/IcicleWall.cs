/*
 * One icicle of the wall. Each Icicle-tagged trigger costs one hit point, and the icicle disables
 * itself at zero.
 */
using UnityEngine;

public class IcicleWall : MonoBehaviour
{
    public int maxIcicleHP;
    public int currentIcicleHP;
    public void RestoreIcicleHP()
    {
        currentIcicleHP = maxIcicleHP;
    }

    /// <summary>
    /// Only the maximum changes here; the current value catches up on the next RestoreIcicleHP.
    /// </summary>
    public void ChangeIcicleHP(int hp)
    {
        maxIcicleHP = hp;
    }

    protected void OnTriggerEnter2D(Collider2D collision) {
        Debug.Log(collision.tag);
        if(collision.tag == "Icicle")
        {
            currentIcicleHP--;
            if(currentIcicleHP <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
