/*
 * Holds the single shared instance through which other scripts reach the manager components on
 * this object and the player found in the scene. The references are filled in Awake, so they are
 * ready when other scripts read them in Start.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public ItemManager itemManager;
    public TileManager tileManager;
    public UI_Manager uiManager;
    public TimeManager timeManager;
    public FarmManager farmManager;
    public MoneyManager moneyManager;
    public DialogueManager dialogueManager;
    public ShopManager shopManager;
    public Farm_Player player;

    private void Awake()
    {
        // A second GameManager destroys its own object and leaves instance on the first one.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
        itemManager = GetComponent<ItemManager>();
        tileManager = GetComponent<TileManager>();
        uiManager = GetComponent<UI_Manager>();
        timeManager = GetComponent<TimeManager>();
        farmManager = GetComponent<FarmManager>();
        moneyManager = GetComponent<MoneyManager>();
        dialogueManager = GetComponent<DialogueManager>();
        shopManager = GetComponent<ShopManager>();

        player = FindObjectOfType<Farm_Player>();
    }

}
