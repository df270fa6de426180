/*
 * Door to the final dungeon. While the rune manager reports it unlocked, a player who enters is
 * faded, given PickUpArrow and moved to the destination after 0.2 seconds; otherwise the
 * locked-door message runs for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalBossEntrance : MonoBehaviour
{
    public GameObject DestinedPosition;
    public RuneManager runeManager;
    public FadeManager fadeManager;
    public BossTextManager textManager;
    private Vector3 teleportPosition;

    // Start is called before the first frame update
    void Start()
    {
        teleportPosition = DestinedPosition.transform.position;
        // The managers are taken from the TitanManager singleton, which replaces anything set in
        // the Inspector and relies on its Awake having run first.
        runeManager = TitanManager.instance.runeManager;
        fadeManager = TitanManager.instance.fadeManager;
        textManager = TitanManager.instance.textManager;
    }

    protected void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "Player")
        {
            if(runeManager.finalDungeonUnlocked)
            {
                StartCoroutine(MovePlayer(collision));
            }
            else
            {
                StartCoroutine(textManager.LockedDoor());
            }
        }
    }

    IEnumerator MovePlayer(Collider2D collision)
    {
        StartCoroutine(fadeManager.FadeInAndOut());
        collision.GetComponent<Titan_PlayerController>().PickUpArrow();
        yield return new WaitForSeconds(0.2f);
        collision.transform.position = teleportPosition;
    }
}
