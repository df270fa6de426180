/*
 * Shows the icon for a weekday; the weekday number indexes weekdayIcons directly, so 0 selects the
 * first sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Time_UI : MonoBehaviour
{
    [SerializeField] List<Sprite> weekdayIcons;

    public Image dayIcon;
    public void ChangeDay(int weekday)
    {
        dayIcon.sprite = weekdayIcons[weekday];
    }
}
