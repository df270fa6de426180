/*
 * Lets the player end the day at the bed. While the player is inside its trigger, pressing E fades
 * the screen out and advances the weekday and its prices through TimeManager. It then adds one
 * waited day to every plowed cell through FarmManager and fades back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bed_Logic : MonoBehaviour
{
    TimeManager timeManager;
    FarmManager farmManager;
    public Animator fadeAnim;
    bool inRange;

    void Start()
    {
        timeManager = GameManager.instance.timeManager;
        farmManager = GameManager.instance.farmManager;
    }

    void Update()
    {
        if (inRange && Input.GetKeyDown(KeyCode.E))
        {
            // A press during the fade starts it again instead of passing a second day.
            StopAllCoroutines();
            StartCoroutine(ChangeDay());
        }
    }

    protected void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player") {
            inRange = true;
        }
    }

    protected void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player") {
            inRange = false;
        }
    }

    IEnumerator ChangeDay()
    {
        fadeAnim.SetTrigger("Start");
        // The day changes only after the one-second wait, while the screen is faded out.
        yield return new WaitForSeconds(1.0f);
        timeManager.ChangeDay();
        farmManager.UpdateDaysWaited();
        fadeAnim.SetTrigger("End");
    }
}
