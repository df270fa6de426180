/*
 * Runs the giant turnip attack: it shows the channel circle for the given time, then moves the
 * turnip toward a point one unit right of this object and hides it back at its start.
 * FinalBossFight yields on GiantTurnipAttack, so its pattern waits until the move ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiantTurnip : MonoBehaviour
{
    public GameObject channelCircle;
    public GameObject giantTurnip;
    public float speed;
    public float waitTime;

    Vector3 giantTurnipStart;
    Vector3 destinationPos;

    void Start()
    {
        giantTurnipStart = new Vector3(giantTurnip.transform.position.x, giantTurnip.transform.position.y, 0);
        // The target is fixed once in Start, so moving this object later does not move the target.
        destinationPos = new Vector3(transform.position.x + 1f, transform.position.y, 0);
    }

    public IEnumerator GiantTurnipAttack(float channelTime)
    {
        channelCircle.SetActive(true);
        yield return new WaitForSeconds(channelTime);
        channelCircle.SetActive(false);

        giantTurnip.SetActive(true);
        yield return StartCoroutine(MoveTurnip());
        giantTurnip.SetActive(false);
        // Moving the turnip back means the next attack starts from the same place.
        giantTurnip.transform.position = giantTurnipStart;
    }

    public IEnumerator MoveTurnip()
    {
        // MoveTowards lands exactly on the target once the remaining distance fits in one step, so
        // this equality check ends the loop.
        while(giantTurnip.transform.position != destinationPos)
        {
            // The step uses the frame's deltaTime while the loop waits waitTime between steps, so
            // the real speed depends on both values.
            float step = speed * Time.deltaTime;
            giantTurnip.transform.position = Vector3.MoveTowards(giantTurnip.transform.position, destinationPos, step);
            yield return new WaitForSeconds(waitTime);
        }
    }
}
