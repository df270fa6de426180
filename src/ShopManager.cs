/*
 * Connects the shop dialogue to the player. Prices come from TimeManager's current values, and
 * purchases and sales go to Farm_Player with those prices. UpdatePlayerMoney pushes the money to
 * the display through MoneyManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    private TimeManager timeManager;
    private MoneyManager moneyManager;
    private Farm_Player player;

    void Start()
    {
        timeManager = GameManager.instance.timeManager;
        moneyManager = GameManager.instance.moneyManager;
        player = GameManager.instance.player;
    }

    public int SellTurnips()
    {
        return player.SellTurnips(GetCurrentTurnipPricing());
    }

    public bool BuyTurnips(int count)
    {
        return player.BuyTurnips(GetCurrentTurnipPricing(), count);
    }

    public bool BuySeeds(int count)
    {
        return player.BuySeeds(GetCurrentSeedPricing(), count);
    }

    /// <summary>
    /// Trades do not refresh the display; OldManChat calls this when the chat closes.
    /// </summary>
    public void UpdatePlayerMoney()
    {
        moneyManager.SetMoney();
    }

    public int GetCurrentTurnipPricing()
    {
        return timeManager.turnipPricing;
    }

    public int GetCurrentSeedPricing()
    {
        return timeManager.seedPricing;
    }
}
