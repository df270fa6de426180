using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows shield turnips and hides them one at a time, last in the list first.
/// </summary>
public class TurnipShield : MonoBehaviour
{
    public List<GameObject> turnips;

    List<GameObject> currentTurnips;

    // Start is called before the first frame update
    void Start()
    {
        currentTurnips = new List<GameObject>();
        SetTurnips();
    }

    void SetTurnips()
    {
        currentTurnips.Clear();
        foreach(GameObject obj in turnips)
        {
            currentTurnips.Add(obj);
        }
    }

    /// <summary>
    /// Lists every turnip again, so the turnips still left are not listed twice.
    /// </summary>
    public void ActivateTurnips()
    {
        SetTurnips();
        foreach(GameObject obj in currentTurnips)
        {
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing when the list is empty.
    /// </summary>
    public void LoseTurnip()
    {
        if(currentTurnips.Count > 0)
        {
            int turnipIndex = currentTurnips.Count - 1;
            currentTurnips[turnipIndex].SetActive(false);
            currentTurnips.RemoveAt(turnipIndex);
        }
    }
}
