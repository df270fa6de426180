/*
 * Starts the final boss fight when the player enters this trigger: it switches the music to the
 * fight song, sets the audio animator's playing flag and runs StartFight on the boss. It destroys
 * itself once the boss object is inactive in the hierarchy.
 */
using UnityEngine;

public class FinalFightStart : MonoBehaviour
{
    public FinalBossFight boss;
    public AudioSource audio;
    public Animator audioAnim;
    public AudioClip song;

    private void Update()
    {
        if (!boss.gameObject.activeInHierarchy)
        {
            Destroy(gameObject);
        }
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !boss.isFighting)
        {
            audio.clip = song;
            audio.Play();
            audioAnim.SetBool("playing", true);
            boss.StartCoroutine(boss.StartFight());
        }
    }
}
