/*
 * Loads scenes by build index behind a transition. Each public Load method starts the same
 * coroutine, which fires the transition animation and turns the audio flag off, waits
 * transitionTime, then loads the scene and turns the audio flag back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class LevelLoader : MonoBehaviour
{
    public int startIndex = 1;
    public int farmingIndex = 2;
    public int titanIndex = 3;

    public Animator transition;
    public Animator audioAnim;
    public float transitionTime = 1f;

    private void Update()
    {
        
    }

    public void LoadFarmLevel()
    {
        StartCoroutine(LoadLevel(farmingIndex));
    }

    public void LoadTitanLevel()
    {
        StartCoroutine(LoadLevel(titanIndex));
    }

    public void LoadStart()
    {
        StartCoroutine(LoadLevel(startIndex));
    }

    IEnumerator LoadLevel(int levelIndex)
    {
        transition.SetTrigger("Start");
        audioAnim.SetBool("playing", false);

        yield return new WaitForSeconds(transitionTime);

        // SceneManager.LoadScene finishes loading on the next frame, so the following line still
        // runs on this object.
        SceneManager.LoadScene(levelIndex);
        audioAnim.SetBool("playing", true);
    }

    
}
