/*
 * Sets heart images to full or empty sprites and tints every heart while invincible. All hearts
 * start full on Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthUI : MonoBehaviour
{
    public List<Image> hearts;
    public Sprite fullHeart;
    public Sprite emptyHeart;

    private void Awake()
    {
        RestoreHearts();
    }

    public void RestoreHearts()
    {
        // Full hearts
        foreach(Image heart in hearts)
        {
            heart.sprite = fullHeart;
        }
    }

    /// <summary>
    /// The index is zero-based into hearts, and an index outside the list throws.
    /// </summary>
    public void RemoveHeart(int index)
    {
        hearts[index].sprite = emptyHeart;
    }
    /// <summary>
    /// Tints every heart cyan until stopInvincible sets them back to white.
    /// </summary>
    public void showInvincible()
    {
        
        foreach (Image heart in hearts)
        {
            heart.color = new Color(0, 255, 255, 255);
        }
    }
    public void stopInvincible()
    {
        foreach (Image heart in hearts)
        {
            heart.color = new Color(255, 255, 255, 255);
        }
    }
}
