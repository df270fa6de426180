/*
 * Grows a planted field through five sprites and then explodes it. Each stage lasts the final
 * boss's currentGrowTime, and the object is removed animTime after the explosion is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplodingField : MonoBehaviour
{
    public Sprite start;
    public Sprite second;
    public Sprite third;
    public Sprite fourth;
    public Sprite last;

    private SpriteRenderer renderer;
    public GameObject explosion;
    public float animTime;
    public float waitingTime;

    FinalBossFight boss;

    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        renderer.sprite = start;

        boss = FindObjectOfType<FinalBossFight>();
        // The grow time is copied once, so later changes on the boss do not affect fields already
        // planted; with five waits of 1 s, the explosion starts after 5 s.
        waitingTime = boss.currentGrowTime;

        StartCoroutine(PlantField());
    }

    private IEnumerator PlantField()
    {
        yield return new WaitForSeconds(waitingTime);
        renderer.sprite = second;

        yield return new WaitForSeconds(waitingTime);
        renderer.sprite = third;

        yield return new WaitForSeconds(waitingTime);
        renderer.sprite = fourth;

        yield return new WaitForSeconds(waitingTime);
        renderer.sprite = last;

        yield return new WaitForSeconds(waitingTime);
        explosion.SetActive(true);

        yield return new WaitForSeconds(animTime);
        Destroy(gameObject);
    }
}
