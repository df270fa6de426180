/*
 * Loads the titan level when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class TitanTransition : MonoBehaviour
{
    public LevelLoader loader;

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            loader.LoadTitanLevel();
        }
    }
}
