/*
 * Tracks the weekday from 0 to 6, wrapping after 6, and rolls new turnip and seed prices at start
 * and on each ChangeDay.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    private int currentWeekday;
    public Time_UI timeUI;
    public int daysWaited;
    public int seedPricing;
    public int turnipPricing;
    public List<int> dailyHighPricing;
    public List<int> dailyLowPricing;

    void Start()
    {
        GeneratePricing();
    }

    private void GeneratePricing()
    {
        // Integer Random.Range excludes its upper bound, so low 10 and high 20 give 10 to 19. The
        // seed price divides that by 1.2 to 2.0 and truncates, so 15 over 1.5 gives 10. Both lists
        // need seven entries.
        turnipPricing = Random.Range(dailyLowPricing[currentWeekday], dailyHighPricing[currentWeekday]);
        seedPricing = (int)(turnipPricing / Random.Range(1.2f, 2.0f));
    }

    public int GetTurnipPricing()
    {
        return turnipPricing;
    }

    public int GetSeedPricing()
    {
        return seedPricing;
    }

    public void ChangeDay()
    {
        if (currentWeekday < 6)
        {
            ++currentWeekday;
        }
        else
        {
            currentWeekday = 0;
        }
        timeUI.ChangeDay(currentWeekday);
        GeneratePricing();
    }
}
