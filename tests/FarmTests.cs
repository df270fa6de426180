/*
 * Drives the farm game through whole scenes with xUnit. Each test loads a scene by index, acts as
 * a player would (moving for a number of seconds, pressing keys, clicking buttons by their object
 * name) and advances time with Engine.Run or Engine.Step. It then checks positions, tile names,
 * slot contents, shown texts or the scene index. The private helpers chain these steps: one walks
 * to the field cell, one spends a night in the bed and returns, and the others click dialogues
 * forward to the choices or the shop. Game state is read through GameManager.instance and lookups
 * of scene objects, so every test depends only on the scene it loaded itself.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FarmTests
{
    /// <summary>
    /// The tile cell that pressing E acts on after WalkToField, as the farming tests assert.
    /// </summary>
    static readonly Vector3Int Cell = new Vector3Int(4, 2, 0);

    /// <summary>
    /// These properties are evaluated on every access, not cached, so they follow whichever scene
    /// the test loaded last.
    /// </summary>
    static TileManager Tiles => GameManager.instance.tileManager;

    static Farm_Player Farmer => Play.Find<Farm_Player>();

    /// <summary>
    /// Single throws when no text, or more than one, carries that object name, so a renamed or
    /// doubled label fails the test here.
    /// </summary>
    static string Shown(string name) => Object.FindObjectsOfType<TextMeshProUGUI>().Single(t => t.gameObject.name == name).text;

    static void WalkToField()
    {
        // Move takes a direction and seconds. At the 2.5 units per second the walking test
        // asserts, this is about 4.5 units right and 2.5 up, ending where E acts on Cell.
        Play.Move(1, 0, 1.8f);
        Play.Move(0, 1, 1f);
    }

    static void UseSlot(KeyCode slot)
    {
        // The number key chooses the toolbar slot first, so E then uses that slot's item.
        Play.Press(slot);
        Play.Press(KeyCode.E);
    }

    /// <summary>
    /// Sleeps in the bed for one night and comes back to where the player stood.
    /// </summary>
    static void Sleep()
    {
        // The spot is saved so the player comes back to it, keeping Cell in reach for the next
        // UseSlot.
        Vector3 back = Farmer.transform.position;
        Play.Teleport(Play.Find<Bed_Logic>().transform.position);
        Play.Press(KeyCode.E);
        Engine.Run(1.1f);
        Play.Teleport(back);
    }

    static FarmerStarterDialogue ReachChoices()
    {
        Play.Load(1);
        Play.Move(0, 1, 1f);
        FarmerStarterDialogue farmer = Play.Find<FarmerStarterDialogue>();
        DialogueManager dialogue = Play.Find<DialogueManager>();
        Assert.True(farmer.chatBox.activeSelf);
        Assert.False(farmer.player.canWalk);
        Assert.Equal(Vector2.zero, farmer.player.rb.velocity);
        // One Engine.Step must add exactly one character, so the sentence is typed one letter per
        // frame.
        int typed = dialogue.dialogueText.text.Length;
        Engine.Step();
        Assert.Equal(typed + 1, dialogue.dialogueText.text.Length);
        foreach (string sentence in farmer.startDialogue.sentences)
        {
            // Two seconds must be enough for each sentence to finish, so the text is whole before
            // Continue is clicked.
            Engine.Run(2);
            Assert.Equal(sentence, dialogue.dialogueText.text);
            Play.Click("Continue");
        }
        Assert.True(farmer.buttonChoice1.activeSelf && farmer.buttonChoice2.activeSelf);
        Assert.False(farmer.continueButton.activeSelf);
        return farmer;
    }

    static void Talk()
    {
        // Waits out the typing before Continue, the same pacing ReachChoices shows is enough.
        Engine.Run(2);
        Play.Click("Continue");
    }

    /// <summary>
    /// Walks to the old man and hears his greeting, during which the player stands still.
    /// </summary>
    static OldManChat Greet()
    {
        Play.Load(2);
        OldManChat oldMan = Play.Find<OldManChat>();
        // After 1.8 seconds up the player is close enough for E to start the greeting, and the two
        // Talk calls click through it.
        Play.Move(0, 1, 1.8f);
        Play.Press(KeyCode.E);
        Assert.False(oldMan.player.canWalk);
        Talk();
        Talk();
        return oldMan;
    }

    static void OpenShop()
    {
        // E restarts the talk, and one Talk moves past its first line, after which the shop
        // buttons show.
        Play.Press(KeyCode.E);
        Talk();
    }

    [Fact]
    public void TitleStartFadesIntoTheIntro()
    {
        Play.Load(0);
        Play.Click("Start");
        Assert.True(Play.Find<StartGameButton>().crossFader.activeSelf);
        // At 0.9 seconds the scene is still 0 and by 1.1 seconds it is 1, so the fade switches
        // scenes between those times.
        Engine.Run(0.9f);
        Assert.Equal(0, Engine.SceneIndex);
        Engine.Run(0.2f);
        Assert.Equal(1, Engine.SceneIndex);
        Assert.NotNull(Play.Find<FarmerStarterDialogue>());
    }

    [Fact]
    public void IntroChoiceOneRepliesAndLoadsTheFarm()
    {
        FarmerStarterDialogue farmer = ReachChoices();
        Play.Click("Choice1");
        Assert.False(farmer.buttonChoice1.activeSelf);
        Talk();
        Assert.False(farmer.chatBox.activeSelf);
        Engine.Run(1.1f);
        Assert.Equal(2, Engine.SceneIndex);
    }

    [Fact]
    public void IntroChoiceTwoRepliesAndLetsThePlayerWalkOn()
    {
        FarmerStarterDialogue farmer = ReachChoices();
        Play.Click("Choice2");
        Talk();
        Assert.False(farmer.chatBox.activeSelf);
        Vector3 before = farmer.player.transform.position;
        // One second of walking right must move the player 2.5 units, compared to three decimal
        // places.
        Play.Move(1, 0, 1);
        Assert.Equal(before.x + 2.5f, farmer.player.transform.position.x, 3);
        // Unlike choice 1, this choice keeps scene 1 loaded.
        Engine.Run(1.5f);
        Assert.Equal(1, Engine.SceneIndex);
    }

    [Fact]
    public void FarmWalkingMovesAnimatesAndTheCameraFollows()
    {
        Play.Load(2);
        Farm_PlayerController player = Play.Find<Farm_PlayerController>();
        Transform camera = Play.Find<CameraFollow>().transform;
        Vector3 offset = camera.position - player.transform.position;
        Engine.SetAxis("Horizontal", 1);
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1);
        // For axes (1, 1), Speed holds the raw input length √2 ≈ 1.414, while Horizontal and
        // Vertical each hold the normalized 1/√2 ≈ 0.707. The velocity is still 2.5, so walking
        // diagonally is not faster.
        Assert.Equal(1.414f, player.animator.GetFloat("Speed"), 3);
        Assert.Equal(0.707f, player.animator.GetFloat("Horizontal"), 3);
        Assert.Equal(0.707f, player.animator.GetFloat("Vertical"), 3);
        Assert.Equal(2.5f, player.rb.velocity.magnitude, 3);
        Assert.Equal(1.732f, player.transform.position.x, 3);
        // With the axes back at 0, after two frames the camera must again sit at the offset it had
        // before walking.
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 0);
        Engine.Step(2);
        Assert.Equal(player.transform.position + offset, camera.position);
    }

    [Fact]
    public void FarmDoorTakesThePlayerToTheHouseBehindTheFade()
    {
        Play.Load(2);
        // 1.5 seconds left reaches the door, which sets the fade's Start flag. Half a second later
        // the player is at the house waypoint and End is set.
        Play.Move(-1, 0, 1.5f);
        Door door = Play.Find<Door>();
        Assert.True(door.fadeAnim.GetBool("Start"));
        Engine.Run(0.5f);
        Assert.Equal(door.houseWaypoint.transform.position, Farmer.transform.position);
        Assert.True(door.fadeAnim.GetBool("End"));
    }

    [Fact]
    public void BedEndsTheDayWithNewPricesAndAgedTiles()
    {
        Play.Load(2);
        WalkToField();
        Play.Press(KeyCode.E);
        TimeManager time = GameManager.instance.timeManager;
        Sleep();
        Assert.Equal("Dienstag", time.timeUI.dayIcon.sprite.name);
        // Index 1 is the second day, Dienstag. The upper end is one below dailyHighPricing[1], so
        // the test treats that value as excluded.
        Assert.InRange(time.turnipPricing, time.dailyLowPricing[1], time.dailyHighPricing[1] - 1);
        // Seeds cost between half and 1/1.2 of the turnip price, both truncated: a turnip price of
        // 30 allows 15 to 25.
        Assert.InRange(time.seedPricing, (int)(time.turnipPricing / 2f), (int)(time.turnipPricing / 1.2f));
        // Cell was plowed before the night, so one night counts as one day waited.
        Assert.Equal(1, GameManager.instance.farmManager.GetDaysWaited(Cell));
    }

    [Fact]
    public void WeekdayWrapsAfterTheSeventhDay()
    {
        Play.Load(2);
        // Seven nights from the first day lead back to Montag, so the weekday wraps after seven.
        for (int day = 0; day < 7; day++)
        {
            Sleep();
        }
        Assert.Equal("Montag", GameManager.instance.timeManager.timeUI.dayIcon.sprite.name);
    }

    [Fact]
    public void FarmingPlowsPlantsWatersGrowsAndHarvests()
    {
        Play.Load(2);
        Inventory toolbar = Farmer.inventory.toolbar;
        WalkToField();
        // E before any number key plows Cell.
        Play.Press(KeyCode.E);
        Assert.Equal("Summer_Plowed", Tiles.GetTileName(Cell));
        UseSlot(KeyCode.Alpha2);
        Assert.Equal("seed_planted", Tiles.GetTileName(Cell));
        // Planting takes one of the five starting seeds from slot index 1, whose label is Count2.
        Assert.Equal(4, toolbar.slots[1].count);
        Assert.Equal("4", Shown("Count2"));
        // After one night, slot 3 turns the seed half grown, and the next night alone makes it
        // grown.
        Sleep();
        UseSlot(KeyCode.Alpha3);
        Assert.Equal("seed_halfgrown", Tiles.GetTileName(Cell));
        Sleep();
        Assert.Equal("seed_grown", Tiles.GetTileName(Cell));
        UseSlot(KeyCode.Alpha4);
        // Harvesting with slot 4 resets the tile to Interactable and puts one Turnip in slot index
        // 3.
        Assert.Equal("Interactable", Tiles.GetTileName(Cell));
        Assert.Equal("Turnip", toolbar.slots[3].itemName);
        Assert.Equal("1", Shown("Count4"));
    }

    [Fact]
    public void FarmingNeedsTheRightToolTileAndNights()
    {
        Play.Load(2);
        Inventory toolbar = Farmer.inventory.toolbar;
        WalkToField();
        // Seeds on an unplowed tile change nothing and keep all five seeds.
        UseSlot(KeyCode.Alpha2);
        Assert.Equal("Interactable", Tiles.GetTileName(Cell));
        Assert.Equal(5, toolbar.slots[1].count);
        UseSlot(KeyCode.Alpha1);
        // Slot 3 on a plowed, empty tile leaves it plowed.
        UseSlot(KeyCode.Alpha3);
        Assert.Equal("Summer_Plowed", Tiles.GetTileName(Cell));
        UseSlot(KeyCode.Alpha2);
        // Slot 3 on the day of planting does not grow the seed, and growth waits for a night.
        UseSlot(KeyCode.Alpha3);
        Assert.Equal("seed_planted", Tiles.GetTileName(Cell));
        Sleep();
        Play.Press(KeyCode.E);
        Engine.Run(1);
        Assert.Equal("seed_halfgrown", Tiles.GetTileName(Cell));
        Sleep();
        // The hoe neither undoes a grown crop nor leaves slot 0.
        UseSlot(KeyCode.Alpha1);
        Assert.Equal("seed_grown", Tiles.GetTileName(Cell));
        Assert.Equal("Hoe", toolbar.slots[0].itemName);

        // At x = -0.5 the player must act on cell -1, which flooring gives, whereas truncation
        // toward zero would give cell 0.
        Vector3Int left = new Vector3Int(-1, 2, 0);
        Tiles.interactableMap.SetTile(left, Tiles.interactableTile);
        Play.Teleport(new Vector3(-0.5f, 2.5f, 0));
        Play.Press(KeyCode.E);
        Assert.Equal("Summer_Plowed", Tiles.GetTileName(left));
    }

    [Fact]
    public void ToolbarKeysMoveTheHighlightAndSlotsShowTheirItems()
    {
        Play.Load(2);
        // Key 3 moves the single highlight to Highlight3 and selects slot index 2, so key numbers
        // run one above slot indices.
        Play.Press(KeyCode.Alpha3);
        Image highlight = Object.FindObjectsOfType<Image>().Single(i => i.gameObject.name.StartsWith("Highlight"));
        Assert.Equal("Highlight3", highlight.gameObject.name);
        Inventory toolbar = Farmer.inventory.toolbar;
        Assert.Same(toolbar.slots[2], toolbar.selectedSlot);
        Slots_UI seeds = GameManager.instance.uiManager.slots[1];
        Assert.Equal("Seeds", seeds.itemIcon.sprite.name);
        Assert.Equal("5", seeds.quantityText.text);
        // An empty slot hides its icon with alpha 0 and shows no count.
        Slots_UI empty = GameManager.instance.uiManager.slots[3];
        Assert.Null(empty.itemIcon.sprite);
        Assert.Equal(0, empty.itemIcon.color.a);
        Assert.Equal("", empty.quantityText.text);
    }

    [Fact]
    public void WalkingOverAnItemPutsItIntoTheBackpack()
    {
        Play.Load(2);
        // One second down picks up the turnip on that path. Its object is destroyed, and
        // FindObjectsOfType skips destroyed objects, so none is found.
        Play.Move(0, -1, 1);
        Assert.Equal("Turnip", Farmer.inventory.backpack.slots[0].itemName);
        Assert.Equal(1, Farmer.inventory.backpack.slots[0].count);
        Assert.Empty(Object.FindObjectsOfType<Collectable>());
    }

    [Fact]
    public void DroppedItemsLandAroundThePlayerPushedOutwardAndItemsAreFoundByName()
    {
        Play.Load(2);
        Farmer.DropItem(Farmer.turnip, 3);
        // Filtering on the copy name leaves out any Turnip not made by the drop.
        Item[] dropped = Object.FindObjectsOfType<Item>().Where(i => i.gameObject.name == "Turnip(Clone)").ToArray();
        Assert.Equal(3, dropped.Length);
        foreach (Item item in dropped)
        {
            // The implicit Vector2 conversion drops z, so the spread is measured in the plane.
            // Each item must lie within 1.25 units and move at twice its offset.
            Vector2 offset = item.transform.position - Farmer.transform.position;
            Assert.InRange(offset.magnitude, 0, 1.25f);
            Assert.Equal(offset * 2, item.rb.velocity);
        }
        ItemManager items = GameManager.instance.itemManager;
        Assert.Same(Farmer.turnip, items.GetItemByName("Turnip"));
        Assert.Null(items.GetItemByName("Axe"));
    }

    [Fact]
    public void InventoryStacksEmptiesAndSellsAcrossBackpackAndToolbar()
    {
        Play.Load(2);
        InventoryManager inventory = Farmer.inventory;
        // The two turnips stack in backpack slot 0, while the seeds take slot 1.
        inventory.Add("Backpack", Farmer.turnip);
        inventory.Add("Backpack", Farmer.turnipSeeds);
        inventory.Add("Backpack", Farmer.turnip);
        Assert.Equal(2, inventory.backpack.slots[0].count);
        Assert.Equal("Seeds", inventory.backpack.slots[1].itemName);
        inventory.Add("Toolbar", Farmer.turnip);
        Assert.Equal("Turnip", inventory.toolbar.slots[3].itemName);
        Inventory.Slot seeds = inventory.toolbar.slots[1];
        // Five removals use up the five starting seeds, which clears both the name and the icon.
        for (int i = 0; i < 5; i++)
        {
            seeds.RemoveItem();
        }
        Assert.Equal("", seeds.itemName);
        Assert.Null(seeds.icon);
        // SellItem counts across both bags: 2 in the backpack plus 1 in the toolbar gives 3. Both
        // turnip slots empty, and the seed slot is left alone.
        Assert.Equal(3, inventory.SellItem(Farmer.turnip));
        Assert.Equal("", inventory.backpack.slots[0].itemName);
        Assert.Equal("", inventory.toolbar.slots[3].itemName);
        Assert.Equal(1, inventory.backpack.slots[1].count);
    }

    [Fact]
    public void ShopGreetsThenBuysSellsInformsAndSaysGoodbye()
    {
        OldManChat oldMan = Greet();
        Assert.False(oldMan.chatBox.activeSelf);
        Assert.True(oldMan.player.canWalk);

        OpenShop();
        Assert.True(oldMan.buyButton.activeSelf && oldMan.sellButton.activeSelf && oldMan.infoButton.activeSelf && oldMan.exitButton.activeSelf);
        // Buying 10 turnips at price p shows 10·p and takes it from the starting 500 once Continue
        // closes the talk.
        int price = GameManager.instance.timeManager.turnipPricing;
        Play.Click("Buy");
        Play.Click("Turnip");
        Play.Click("Ten");
        Engine.Run(2);
        Assert.Equal("Du hast 10 Rüben für " + 10 * price + " gekauft.", Shown("Dialogue"));
        Assert.Equal(10, Farmer.inventory.backpack.slots[0].count);
        Play.Click("Continue");
        Assert.Equal((500 - 10 * price).ToString(), Shown("MoneyText"));
        Assert.False(oldMan.chatBox.activeSelf);

        Farmer.inventory.Add("Toolbar", Farmer.turnip);
        GameManager.instance.uiManager.RefreshAll();
        Assert.Equal("1", Shown("Count4"));
        OpenShop();
        // Selling takes every turnip, the ten bought plus the one in the toolbar: 500 − 10·p +
        // 11·p = 500 + p.
        Play.Click("Sell");
        Talk();
        Assert.Equal((500 + price).ToString(), Shown("MoneyText"));
        Assert.Equal("", Shown("Count4"));
        OpenShop();
        // Info first gives the turnip price, then after Talk a line ending in the seed price.
        Play.Click("Info");
        Engine.Run(2);
        Assert.Equal("Der aktuelle Preis für Rüben beträgt " + price + ".", Shown("Dialogue"));
        Talk();
        Engine.Run(2);
        Assert.EndsWith(" " + GameManager.instance.timeManager.seedPricing + ".", Shown("Dialogue"));
        Play.Click("Continue");
        OpenShop();
        Play.Click("Exit");
        Engine.Run(2);
        Assert.Equal(oldMan.shopEndDialogue.sentences.Last(), Shown("Dialogue"));
        Play.Click("Continue");
        Assert.False(oldMan.chatBox.activeSelf);
    }

    [Fact]
    public void ShopRefusesWithoutMoneySellsNothingAndForgetsLastVisitsLines()
    {
        OldManChat oldMan = Greet();
        OpenShop();
        // The most seeds cost more than 500, so the shop refuses and neither money nor the
        // backpack changes.
        Play.Click("Buy");
        Play.Click("Seed");
        Play.Click("Max");
        Engine.Run(2);
        Assert.Equal("Dein Geld reicht leider nicht für diesen Einkauf aus.", Shown("Dialogue"));
        Play.Click("Continue");
        Assert.Equal(500, Farmer.money);
        Assert.Equal("", Farmer.inventory.backpack.slots[0].itemName);
        OpenShop();
        // Selling with no turnips still answers, with a count of 0 and earnings of 0.
        Play.Click("Sell");
        Engine.Run(2);
        Assert.Equal("Du hast 0 Rüben verkauft und damit 0 verdient.", Shown("Dialogue"));
        Play.Click("Continue");
        // The sell lines are cleared when the talk closes and built again on the next Sell, so
        // only one line is there.
        Assert.Empty(oldMan.shopSellDialogue.sentences);
        OpenShop();
        Play.Click("Sell");
        Assert.Single(oldMan.shopSellDialogue.sentences);
    }

    [Fact]
    public void PortalLoadsTheTitanWorld()
    {
        Play.Load(2);
        // Right for 2.4 seconds, then down for 1.8, reaches the portal, and one second later scene
        // 3 is loaded.
        Play.Move(1, 0, 2.4f);
        Play.Move(0, -1, 1.8f);
        Engine.Run(1);
        Assert.Equal(3, Engine.SceneIndex);
        Assert.NotNull(Play.Find<TitanManager>());
    }

    [Fact]
    public void DialogueTriggerPlaysThroughTheDialogueManager()
    {
        Play.Load(2);
        DialogueTrigger sign = Play.Find<DialogueTrigger>();
        // Clicking the sign shows the dialogue's name and, after the typing, its first sentence.
        // Moving on through the shared DialogueManager marks the dialogue as heard.
        Play.Click("Sign");
        Assert.Equal(sign.dialogue.name, Shown("Name"));
        Engine.Run(2);
        Assert.Equal(sign.dialogue.sentences[0], Shown("Dialogue"));
        GameManager.instance.dialogueManager.DisplayNextSentence();
        Assert.True(sign.dialogue.heard);
    }
}
