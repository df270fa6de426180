/*
 * Fades a full-screen black Image by changing its alpha a little each frame, up or down.
 * FadeInAndOut waits for a fade to black to finish and then starts the fade back without waiting
 * for it, so a caller's coroutine resumes while the screen is still clearing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
    public GameObject blackOutSquare;

    public IEnumerator FadeBlackOutSquare(bool fadeToBlack = true, int fadeSpeed = 4)
    {
        // The fade starts from the image's current alpha, and the loop tests the live alpha, so it
        // stops once the alpha passes 1 or 0. At speed 4 and 60 frames per second each frame adds
        // about 0.067, so black is reached in about 15 frames.
        Color objectColor = blackOutSquare.GetComponent<Image>().color;


        if(fadeToBlack)
        {
            while(blackOutSquare.GetComponent<Image>().color.a < 1)
            {
                float fadeAmount = objectColor.a + (fadeSpeed * Time.deltaTime);
                objectColor = new Color(objectColor.r, objectColor.g, objectColor.b, fadeAmount);
                blackOutSquare.GetComponent<Image>().color = objectColor;
                yield return null;
            }
        }
        else
        {
            while(blackOutSquare.GetComponent<Image>().color.a > 0)
            {
                float fadeAmount = objectColor.a - (fadeSpeed * Time.deltaTime);
                objectColor = new Color(objectColor.r, objectColor.g, objectColor.b, fadeAmount);
                blackOutSquare.GetComponent<Image>().color = objectColor;
                yield return null;
            }
        }
    }

    public IEnumerator FadeInAndOut (int fadeSpeed = 5)
    {
        yield return StartCoroutine(FadeBlackOutSquare(true, 4));
        StartCoroutine(FadeBlackOutSquare(false, 4));   
    }
}
