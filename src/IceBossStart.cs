/*
 * Starts the ice fight and its music when the player enters while no fight is running, and
 * destroys itself once the boss object is disabled after death.
 */
using UnityEngine;

public class IceBossStart : MonoBehaviour
{
    public IceBossFight iceBoss;
    public AudioSource audio;
    public Animator audioAnim;
    public AudioClip song;

    void Update()
    {
        if(!iceBoss.gameObject.activeInHierarchy)
        {
            Destroy(gameObject);
        }
    }

    protected void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "Player" && !iceBoss.isFighting)
        {
            audio.clip = song;
            audio.Play();
            audioAnim.SetBool("playing", true);
            iceBoss.StartFight();
        }
    }
}
