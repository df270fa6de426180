/*
 * Places an icicle strike on the player: the object tracks the player's position each physics
 * step, then freezes, and after a delay shows the icicle and removes itself. Both wait lengths
 * come from the ice boss's currentBurrowedTime, read when each wait begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigIcicle : MonoBehaviour
{
    public float animTime = 1f;
    public GameObject aimCircle;
    public GameObject icicle;

    public bool following;
    public GameObject player;
    public Vector3 playerPos;

    public IceBossFight boss;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        boss = FindObjectOfType<IceBossFight>();
        following = true;

        StartCoroutine(IcicleAttack());
    }

    private void FixedUpdate()
    {
        if (following)
        {
            // z is forced to 0 so the marker stays on the 2D plane.
            playerPos = new Vector3(player.transform.position.x, player.transform.position.y, 0);
            transform.position = playerPos;
        }
        
    }

    private IEnumerator IcicleAttack()
    {
        aimCircle.SetActive(true);

        // Tracking lasts currentBurrowedTime seconds, then the marker stays put for half that
        // again; with 2 s the player gets 2 s of tracking and 1 s of warning.
        yield return new WaitForSeconds(boss.currentBurrowedTime);
        following = false;

        yield return new WaitForSeconds(boss.currentBurrowedTime * 0.5f);

        aimCircle.SetActive(false);
        icicle.SetActive(true);

        yield return new WaitForSeconds(animTime);
        Destroy(gameObject);
    }
}
