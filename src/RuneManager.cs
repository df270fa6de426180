/*
 * Each frame, any boss whose object is no longer active in the hierarchy has its rune activated
 * once. When all three runes are active, the final dungeon is unlocked.
 */
using UnityEngine;

public class RuneManager : MonoBehaviour
{
    public Rune stoneRune;
    public Rune fireRune;
    public Rune iceRune;

    public GameObject stoneBoss;
    public GameObject fireBoss;
    public GameObject iceBoss;

    public bool finalDungeonUnlocked;
    // Start is called before the first frame update
    void Start()
    {
        finalDungeonUnlocked = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The activated check stops ActivateRune from running every frame after a boss is gone.
        if(!stoneBoss.activeInHierarchy && !stoneRune.activated)
        {
            stoneRune.ActivateRune();
        }
        if(!fireBoss.activeInHierarchy && !fireRune.activated)
        {
            fireRune.ActivateRune();
        }
        if(!iceBoss.activeInHierarchy && !iceRune.activated)
        {
            iceRune.ActivateRune();
        }

        if(stoneRune.activated && fireRune.activated && iceRune.activated)
        {
            finalDungeonUnlocked = true;
        }
    }
}
