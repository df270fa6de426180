/*
 * Starts the fire boss fight when the player enters this trigger while the boss is not fighting,
 * switching to the fight song and setting the audio animator's playing flag. It destroys itself
 * once the boss object is inactive.
 */
using UnityEngine;

public class FireBossStart : MonoBehaviour {

    public FireBossFight fireBoss;
    public AudioSource audio;
    public Animator audioAnim;
    public AudioClip song;

    private void Update()
    {
        if (!fireBoss.gameObject.activeInHierarchy)
        {
            Destroy(gameObject);
        }
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !fireBoss.fighting)
        {
            audio.clip = song;
            audio.Play();
            audioAnim.SetBool("playing", true);
            fireBoss.StartFight();
        }
    }
}
