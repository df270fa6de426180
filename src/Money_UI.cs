/*
 * Writes an integer money amount into a text label as plain digits.
 */
using UnityEngine;
using TMPro;

public class Money_UI : MonoBehaviour
{
    public TextMeshProUGUI text;
    public void SetMoney(int money)
    {
        text.text = money.ToString();
    }
}
