/*
 * Activates the cross-fader object and asks the level loader to load the start scene.
 */
using UnityEngine;

public class StartGameButton : MonoBehaviour
{
    public LevelLoader loader;
    public GameObject crossFader;

    public void StartGame()
    {
        crossFader.SetActive(true);
        loader.LoadStart();
    }
}
