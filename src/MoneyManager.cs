/*
 * Shows the player's money in the money UI at start and whenever SetMoney runs.
 */
using UnityEngine;

public class MoneyManager : MonoBehaviour
{
    public Farm_Player player;
    public Money_UI moneyUI;

    void Start() 
    {
        player = FindObjectOfType<Farm_Player>();
        SetMoney();
    }

    public void SetMoney()
    {
        moneyUI.SetMoney(player.money);
    }
}
