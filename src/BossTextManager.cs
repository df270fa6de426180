/*
 * Drives the on-screen boss banner. Each message method copies a configured string and colour into
 * the text mesh, but showing and hiding the box is done separately through Activate and
 * Deactivate, so callers pair the two. LockedDoor is a coroutine that does both itself and shows
 * its message for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BossTextManager : MonoBehaviour
{
    public GameObject textBox;
    public TextMeshProUGUI mesh;
    public string stoneBoss;
    public Color stoneColor;
    public string iceBoss;
    public Color iceColor;
    public string fireBoss;
    public Color fireColor;
    public string finalBoss;
    public Color finalColor;
    public string win;
    public Color winColor;
    public string lockedDoor;
    public Color lockedColor;

    public void Activate()
    {
        textBox.SetActive(true);
    }
    public void Deactivate()
    {
        textBox.SetActive(false);
    }
    /// <summary>
    /// This only swaps the text and colour; the box stays hidden unless Activate is also called, as
    /// both boss fights do.
    /// </summary>
    public void StoneText()
    {
        mesh.text = stoneBoss;
        mesh.color = stoneColor;
    }
    public void IceText()
    {
        mesh.text = iceBoss;
        mesh.color = iceColor;
    }
    public void FireText()
    {
        mesh.text = fireBoss;
        mesh.color = fireColor;
    }
    public void FinalText()
    {
        mesh.text = finalBoss;
        mesh.color = finalColor;
    }
    public void WinText()
    {
        mesh.text = win;
        mesh.color = winColor;
    }

    public IEnumerator LockedDoor()
    {
        Activate();
        mesh.text = lockedDoor;
        mesh.color = lockedColor;
        yield return new WaitForSeconds(3);
        Deactivate();
    }
}
