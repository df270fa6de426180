/*
 * Runs the old man's talk and shop through flags checked every frame plus button callbacks. The
 * first E press in range plays the introduction. After that, each press opens the shop, plays the
 * start dialogue once and then shows the buy, sell, info and exit buttons. Each button path adds
 * result sentences to a dialogue and starts it. Once a closing dialogue is heard, Update clears
 * those sentences, refreshes the money display, hides the chat box and lets the player walk again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OldManChat : MonoBehaviour
{
    //Trigger
    public bool inRange;
    public bool firstChatDone;

    //Shop
    public bool shopTalking;
    public bool shopping;

    //Dialogue
    public Dialogue firstDialogue;
    public Dialogue shopStartDialogue;
    public bool shopStartDone;
    public Dialogue shopBuyOneDialogue;
    public Dialogue shopBuyTwoDialogue;
    public Dialogue shopBuyEndDialogue;
    public Dialogue shopSellDialogue;
    public Dialogue shopInfoDialogue;
    public Dialogue shopEndDialogue;
    public bool buying;

    public string item;
    public int count;

    /// <summary>
    /// Filled in Start so ResetHeard can clear every shop dialogue. firstDialogue is not in this
    /// list, so the introduction stays heard and later visits go straight to the shop.
    /// </summary>
    public List<Dialogue> shopDialogues;

    //GameObjects
    public GameObject chatBox;
    public GameObject continueButton;
    public GameObject buyButton;
    public GameObject sellButton;
    public GameObject infoButton;
    public GameObject exitButton;
    public GameObject turnipButton;
    public GameObject seedButton;
    public GameObject oneButton;
    public GameObject tenButton;
    public GameObject maxButton;

    //Game Manager
    public Farm_PlayerController player;
    private DialogueManager diaManager;
    private ShopManager shopManager;

    void Start()
    {
        // Clearing heard here makes the introduction play again each time this object starts.
        firstDialogue.heard = false;
        firstChatDone = false;
        shopTalking = false;
        shopStartDone = false;
        shopping = false;

        shopDialogues.Add(shopStartDialogue);
        shopDialogues.Add(shopInfoDialogue);
        shopDialogues.Add(shopEndDialogue);
        shopDialogues.Add(shopBuyOneDialogue);
        shopDialogues.Add(shopBuyTwoDialogue);
        shopDialogues.Add(shopBuyEndDialogue);
        shopDialogues.Add(shopSellDialogue);

        diaManager = GameManager.instance.dialogueManager;
        shopManager = GameManager.instance.shopManager;
        player = FindObjectOfType<Farm_PlayerController>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && inRange)
        {
            if (!firstChatDone)
            {
                firstChatDone = true;
                SetupChat();
                TriggerDialogue(firstDialogue);
            }
            // On the first press heard is still false, so the shop does not open in the same frame
            // as the introduction.
            if (firstDialogue.heard)
            {
                SetupChat();
                shopTalking = true;
            }
        }

        if (shopTalking)
        {
            // shopStartDone keeps the start dialogue from being triggered again every frame while
            // it plays; shopping likewise sets up the buttons only once.
            if (!shopStartDialogue.heard && !shopStartDone)
            {
                shopStartDone = true;
                TriggerDialogue(shopStartDialogue);
            } 
            else if (shopStartDialogue.heard && !shopping)
            {
                shopping = true;
                SetupShopButton();
            }
        }

        // The info, sell and buy-end texts are built at runtime, so they are cleared once heard;
        // otherwise the next visit would repeat old lines.
        if (shopInfoDialogue.heard || shopEndDialogue.heard || shopSellDialogue.heard || shopBuyEndDialogue.heard)
        {
            shopInfoDialogue.sentences.Clear();
            shopSellDialogue.sentences.Clear();
            shopBuyEndDialogue.sentences.Clear();
            shopTalking = false;
        }

        // This runs on every frame where the introduction is heard and no shop talk is going on,
        // so it also closes the chat right after the introduction ends.
        if (firstDialogue.heard && !shopTalking)
        {
            shopManager.UpdatePlayerMoney();
            ResetHeard();
            chatBox.SetActive(false);
            shopStartDone = false;
            shopping = false;
            player.canWalk = true;
        }
    }

    public void TriggerDialogue(Dialogue dialogue)
    {
        diaManager.StartDialogue(dialogue);
    }

    private void SetupChat()
    {
        chatBox.SetActive(true);
        player.StopWalk();
    }

    /// <summary>
    /// Leaves only the continue button visible, so a result dialogue can be clicked through.
    /// </summary>
    private void ResetButtons()
    {
        continueButton.SetActive(true);
        buyButton.SetActive(false);
        sellButton.SetActive(false);
        infoButton.SetActive(false);
        exitButton.SetActive(false);
        turnipButton.SetActive(false);
        seedButton.SetActive(false);
        oneButton.SetActive(false);
        tenButton.SetActive(false);
        maxButton.SetActive(false);
    }

    private void ResetHeard()
    {
        foreach (var item in shopDialogues)
        {
            item.heard = false;
        }
    }

    private void SetupShopButton()
    {
        continueButton.SetActive(false);
        buyButton.SetActive(true);
        sellButton.SetActive(true);
        infoButton.SetActive(true);
        exitButton.SetActive(true);
    }

    private void SetupBuyButtonOne()
    {
        ResetButtons();

        continueButton.SetActive(false);
        turnipButton.SetActive(true);
        seedButton.SetActive(true);
    }

    private void SetupBuyButtonTwo()
    {
        ResetButtons();

        continueButton.SetActive(false);
        oneButton.SetActive(true);
        tenButton.SetActive(true);
        maxButton.SetActive(true);
    }

    public void BuyButton()
    {
        SetupBuyButtonOne();
        TriggerDialogue(shopBuyOneDialogue);
    }

    public void BuyTurnipButton()
    {
        // item and count carry the choice across the two button steps until BuyButtonEnd reads
        // them.
        item = "turnip";
        SetupBuyButtonTwo();
        TriggerDialogue(shopBuyTwoDialogue);
    }

    public void BuySeedButton()
    {
        item = "seeds";
        SetupBuyButtonTwo();
        TriggerDialogue(shopBuyTwoDialogue);
    }

    public void BuyOneButton()
    {
        count = 1;
        BuyButtonEnd();
    }

    public void BuyTenButton()
    {
        count = 10;
        BuyButtonEnd();
    }

    public void BuyMaxButton()
    {
        // Asks for 99; the player's buy methods refuse the whole order if it costs more than the
        // money held.
        count = 99;
        BuyButtonEnd();
    }

    /// <summary>
    /// Adds one result sentence, then starts shopBuyEndDialogue; 10 turnips at 12 each report a sum
    /// of 120. If item is neither value, no sentence is added but the dialogue still starts.
    /// </summary>
    public void BuyButtonEnd()
    {
        if (item == "turnip")
        {
            if (shopManager.BuyTurnips(count))
            {
                int sum = count * shopManager.GetCurrentTurnipPricing();
                shopBuyEndDialogue.sentences.Add("Du hast " + count.ToString() + " Rüben für " + sum.ToString() + " gekauft.");
            }
            else
            {
                shopBuyEndDialogue.sentences.Add("Dein Geld reicht leider nicht für diesen Einkauf aus.");
            }
        }
        else if (item == "seeds")
        {
            if (shopManager.BuySeeds(count))
            {
                int sum = count * shopManager.GetCurrentSeedPricing();
                shopBuyEndDialogue.sentences.Add("Du hast " + count.ToString() + " Samen für " + sum.ToString() + " gekauft.");
            }
            else
            {
                shopBuyEndDialogue.sentences.Add("Dein Geld reicht leider nicht für diesen Einkauf aus.");
            }
        }
        ResetButtons();
        TriggerDialogue(shopBuyEndDialogue);
    }

    public void SellButton()
    {
        // Profit uses the current turnip price, the same one SellTurnips paid with.
        int sold = shopManager.SellTurnips();
        int profit = sold * shopManager.GetCurrentTurnipPricing();
        shopSellDialogue.sentences.Add("Du hast " + sold.ToString() + " Rüben verkauft und damit " + profit.ToString() + " verdient.");
        ResetButtons();
        TriggerDialogue(shopSellDialogue);
    }

    public void InfoButton()
    {
        int turnipPrice = shopManager.GetCurrentTurnipPricing();
        int seedPrice = shopManager.GetCurrentSeedPricing();
        shopInfoDialogue.sentences.Add("Der aktuelle Preis für Rüben beträgt " + turnipPrice.ToString() + ".");
        shopInfoDialogue.sentences.Add("Hingegen beträgt der aktuelle Preis für Rüben Samen " + seedPrice.ToString() + ".");
        ResetButtons();
        TriggerDialogue(shopInfoDialogue);
    }

    public void ExitButton()
    {
        ResetButtons();
        TriggerDialogue(shopEndDialogue);
    }

    /// <summary>
    /// inRange follows the player entering and leaving the trigger, and E starts a chat only while
    /// it is true.
    /// </summary>
    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            inRange = true;
        }
    }

    protected void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            inRange = false;
        }
    }
}
