/*
 * Starts the stone fight and its music when the player enters while the boss is not fighting, and
 * destroys itself once the boss object is disabled.
 */
using UnityEngine;

public class StoneFightStart : MonoBehaviour
{
    public StoneBossFight boss;
    public AudioSource audio;
    public Animator audioAnim;
    public AudioClip song;
    void Update()
    {
        if(!boss.gameObject.activeInHierarchy)
        {
            Destroy(gameObject);
        }
    }

    protected void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "Player" && !boss.fighting)
        {
            audio.clip = song;
            audio.Play();
            audioAnim.SetBool("playing", true);
            boss.ActivateFight();
        }
    }
}
