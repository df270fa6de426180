/*
 * Resets the game after a player death. Every boss still active is returned to its pre-fight
 * state, the screen fades, the music restarts and the player is moved to the respawn point.
 * Defeated bosses are disabled, so they are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// Needed for scenemanager
using UnityEngine.SceneManagement;
//Needed for sprites
using UnityEngine.UI;
using TMPro;
public class RespawnManager : MonoBehaviour
{
    public GameObject player;
    public StoneBossFight stoneBoss;
    public FireBossFight fireBoss;
    public IceBossFight iceBoss;
    public FinalBossFight finalBoss;
    
    
    public GameObject respawnPoint;
    private Vector3 respawnPosition;
    public FadeManager fadeManager;
    public AudioSource audio;
    public Animator audioAnim;
    public AudioClip song;
    

    // Start is called before the first frame update
    void Start()
    {
        // The position is copied, with z forced to 0, before the marker object is destroyed,
        // because the marker is gone afterwards.
        respawnPosition = new Vector3(respawnPoint.transform.position.x, respawnPoint.transform.position.y, 0);
        Destroy(respawnPoint);
        fadeManager = TitanManager.instance.fadeManager;
    }

    public void Respawn ()
    {
        if(stoneBoss.gameObject.activeInHierarchy)
        {
            stoneBoss.SetUpFight();
        }
        if(fireBoss.gameObject.activeInHierarchy)
        {
            fireBoss.SetupFight();
        }
        if(iceBoss.gameObject.activeInHierarchy)
        {
            iceBoss.SetupFight();
        }
        if(finalBoss.gameObject.activeInHierarchy)
        {
            finalBoss.SetupFight();
        }
        StartCoroutine(RespawnPlayer());
    }
    
    IEnumerator RespawnPlayer()
    {
        StartCoroutine(fadeManager.FadeInAndOut());
        audioAnim.SetBool("playing", false);
        // The clip is swapped and the player moved 0.2 seconds into the fade to black.
        yield return new WaitForSeconds(0.2f);
        audio.clip = song;
        audio.Play();
        audioAnim.SetBool("playing", true);
        player.transform.position = respawnPosition;
    }
}
