/*
 * A rune sprite that takes on its activated colour and sets activated when ActivateRune is called;
 * RuneManager checks that flag to unlock the final dungeon.
 */
using UnityEngine;

public class Rune : MonoBehaviour
{
    Color white;
    public Color activatedColor;
    public SpriteRenderer renderer;
    public bool activated;
    void Start()
    {
        white = new Color(255,255,255,255);
        activated = false;
        renderer = GetComponent<SpriteRenderer>();
    }

    public void ActivateRune()
    {
        renderer.color = activatedColor;
        activated = true; 
    }
}
