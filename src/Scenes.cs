/*
 * Builds each scene's objects in code, chosen by index: Build makes a fresh Canvas, clears the
 * prefab holder and hands off to one of four builders, and an index outside 0..3 leaves only the
 * Canvas. Each builder composes the small helpers at the end (Make, Box, Wall, Hazard, MakeButton,
 * Text, MakeImage) and wires the game's components through their public fields, or through
 * SetPrivate for non-public ones. The titan world's builders share static fields (music, its
 * Animator, the outside song, the boss texts and the player), so Titan sets them before the arena
 * builders that copy them. Templates hang under one inactive holder made on first use in each
 * scene. All positions passed to Make are world coordinates.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using TMPro;

/// <summary>
/// The start: builds in code what each scene file would hold, from the game's own scripts with
/// placeholder sprites, clips and tiles. 0 title, 1 intro, 2 farm, 3 titan world. UI sits under
/// "Canvas"; prefabs are templates under the inactive "Prefabs" object and never run themselves.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Recreated by every Build call, so each scene's UI hangs under its own "Canvas" and the
    /// builders pass it as the parent of every screen element.
    /// </summary>
    static Transform canvas;
    /// <summary>
    /// Build sets this back to null, so Prefabs makes a fresh inactive holder for the new scene
    /// instead of reusing the last scene's.
    /// </summary>
    static Transform prefabs;

    // Shared by the titan world's builders.
    static GameObject player;
    /// <summary>
    /// Set by Titan before any arena is built; Entrance and the arena builders copy it into every
    /// door, fight start and boss, so they all share this one AudioSource.
    /// </summary>
    static AudioSource music;
    static Animator musicAnim;
    /// <summary>
    /// The song the titan world starts with; every dungeon door and the respawn manager get this
    /// same clip as their song.
    /// </summary>
    static AudioClip outsideSong;
    static BossTextManager texts;

    /// <summary>
    /// An index with no matching case builds nothing beyond the Canvas. The titan static fields are
    /// not cleared here, so they keep the values of the last titan build.
    /// </summary>
    public static void Build(int index)
    {
        canvas = Make("Canvas", 0, 0).transform;
        prefabs = null;
        switch (index)
        {
            case 0: Title(); break;
            case 1: Intro(); break;
            case 2: Farm(); break;
            case 3: Titan(); break;
        }
    }

    /// <summary>
    /// Title: the "Start" button; the cross-fader stays hidden until it is clicked.
    /// </summary>
    static void Title()
    {
        // False keeps the cross-fader object hidden while the title is built.
        LevelLoader loader = Loader("TitleTheme", false);
        StartGameButton menu = Make("Menu", 0, 0, canvas).AddComponent<StartGameButton>();
        menu.loader = loader;
        menu.crossFader = loader.transition.gameObject;
        // MakeButton defaults to active, so "Start" is clickable at once; it calls StartGame on
        // the menu that already holds the loader and the fader.
        MakeButton("Start", menu.transform, menu.StartGame);
    }

    /// <summary>
    /// Intro: the player at (0, 0) and the farmer at (0, 4), whose reach is a 2.5 × 2.5 trigger
    /// around a 1 × 1 body. The chat box holds the texts and the buttons Continue, Choice1, Choice2.
    /// </summary>
    static void Intro()
    {
        // The fader is active here. Loader also makes the music object, so FarmTheme is playing as
        // soon as the intro is built.
        LevelLoader loader = Loader("FarmTheme", true);
        FarmPlayer();
        GameObject chatBox = Make("ChatBox", 0, 0, canvas);
        // The Name and Dialogue texts are made under the chat box, so hiding the box at the end
        // hides them too.
        DialogueManager dialogue = Dialogues(Make("DialogueManager", 0, 0), chatBox.transform);

        GameObject farmer = Make("Farmer", 0, 4);
        // Two BoxCollider2D components on one object: the solid 1 × 1 body and the larger 2.5 ×
        // 2.5 trigger, both centred on the farmer.
        Box(farmer, 1, 1, false);
        Box(farmer, 2.5f, 2.5f, true);
        FarmerStarterDialogue chat = farmer.AddComponent<FarmerStarterDialogue>();
        chat.startDialogue = Talk("Bauer", "Hallo! Du musst der neue Bauer sein.", "Mein Hof braucht dringend jemanden, der ihn bewirtschaftet.", "Willst du ihn übernehmen?");
        chat.choice1Dialogue = Talk("Bauer", "Wunderbar! Dann komm mit auf den Hof.");
        chat.choice2Dialogue = Talk("Bauer", "Schade. Dann mach es gut.");
        chat.chatBox = chatBox;
        // Continue advances the DialogueManager; the two choice buttons are built inactive.
        chat.continueButton = MakeButton("Continue", chatBox.transform, dialogue.DisplayNextSentence);
        chat.buttonChoice1 = MakeButton("Choice1", chatBox.transform, chat.SelectChoiceOne, false);
        chat.buttonChoice2 = MakeButton("Choice2", chatBox.transform, chat.SelectChoiceTwo, false);
        chat.loader = loader;
        // Hidden only after every child exists. The children keep their own active flags, so when
        // the box is shown Continue is active and the choices stay off until something activates
        // them.
        chatBox.SetActive(false);
    }

    /// <summary>
    /// Farm: the player at (0, 0); the field of "Interactable" tiles over cells x 4..6, y 2..4; the
    /// old man at (0, 6); the house door at (-4, 0) into the house at (-20, 0) with the bed at
    /// (-20, 2) and the way out at (-20, -2); a turnip lying at (0, -3); the portal at (6, -5).
    /// The four item templates are prefabs.
    /// </summary>
    static void Farm()
    {
        // The four templates come first, under the inactive holder, so they sit in the scene
        // without being active; all start at (0, 0).
        Item turnip = ItemObject("Turnip", 0, 0, Prefabs(), Data("Turnip"));
        Item seeds = ItemObject("Seeds", 0, 0, Prefabs(), Data("Seeds"));
        Item hoe = ItemObject("Hoe", 0, 0, Prefabs(), Data("Hoe"));
        Item can = ItemObject("Watering Can", 0, 0, Prefabs(), Data("Watering Can"));
        LevelLoader loader = Loader("FarmTheme", true);
        // One fade Animator, shared by both teleporters and the bed.
        Animator fade = Make("Fade", 0, 0, canvas).AddComponent<Animator>();

        // This local hides the static field of the same name, which only the titan builders set.
        GameObject player = FarmPlayer();
        InventoryManager inventory = player.AddComponent<InventoryManager>();
        Farm_Player farmer = player.AddComponent<Farm_Player>();
        farmer.turnip = turnip;
        farmer.turnipSeeds = seeds;
        // Traced through Inventory.Add: the hoe takes the first empty slot 0; the first seeds take
        // slot 1 and the next four match by item name and stack there, leaving count 5; the can
        // takes slot 2. Slots 3..8 stay empty.
        inventory.toolbar.Add(hoe);
        for (int i = 0; i < 5; i++)
        {
            inventory.toolbar.Add(seeds);
        }
        inventory.toolbar.Add(can);

        GameObject camera = Make("Main Camera", 0, 0);
        // At z -10 the camera sits back from the sprites, which Make places at z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        // CameraFollow's target is non-public, so it goes through SetPrivate.
        SetPrivate(camera.AddComponent<CameraFollow>(), "target", player.transform);

        GameObject manager = Make("GameManager", 0, 0);
        manager.AddComponent<GameManager>();
        // The same four template objects the player and the toolbar already refer to.
        manager.AddComponent<ItemManager>().items = new[] { turnip, seeds, hoe, can };
        TileManager tiles = manager.AddComponent<TileManager>();
        // The map is top-level and active; the five tiles are named assets, and Program prints
        // those names for each cell.
        tiles.interactableMap = Make("InteractableMap", 0, 0).AddComponent<Tilemap>();
        tiles.interactableTile = MakeTile("Interactable");
        tiles.plowedTile = MakeTile("Summer_Plowed");
        tiles.plantedTile = MakeTile("seed_planted");
        tiles.halfGrownTile = MakeTile("seed_halfgrown");
        tiles.grownTile = MakeTile("seed_grown");
        // 3 × 3 = 9 cells, x 4..6 and y 2..4, all set to the interactable tile; every other cell
        // stays empty.
        for (int x = 4; x <= 6; x++)
        {
            for (int y = 2; y <= 4; y++)
            {
                tiles.interactableMap.SetTile(new Vector3Int(x, y, 0), tiles.interactableTile);
            }
        }

        TimeManager time = manager.AddComponent<TimeManager>();
        // Each price list has seven entries, as many as the day sprites made below.
        time.dailyLowPricing = new List<int> { 10, 11, 12, 13, 14, 15, 16 };
        time.dailyHighPricing = new List<int> { 20, 21, 22, 23, 24, 25, 26 };
        time.timeUI = Make("Time", 0, 0, canvas).AddComponent<Time_UI>();
        List<Sprite> days = new List<Sprite>();
        foreach (string day in new[] { "Montag", "Dienstag", "Mittwoch", "Donnerstag", "Freitag", "Samstag", "Sonntag" })
        {
            days.Add(MakeSprite(day));
        }
        // weekdayIcons is non-public; the list object itself is stored, so days[0] below is also
        // that field's first icon.
        SetPrivate(time.timeUI, "weekdayIcons", days);
        // The day icon starts on the first day's sprite.
        time.timeUI.dayIcon = MakeImage("DayIcon", time.timeUI.transform, days[0]);

        manager.AddComponent<FarmManager>();
        Money_UI money = Make("Money", 0, 0, canvas).AddComponent<Money_UI>();
        money.text = Text("MoneyText", money.transform);
        manager.AddComponent<MoneyManager>().moneyUI = money;
        // The farm's DialogueManager sits on GameManager with its texts under "DialogueBox";
        // OldMan gets this same manager for his Continue button.
        DialogueManager dialogue = Dialogues(manager, Make("DialogueBox", 0, 0, canvas).transform);
        manager.AddComponent<ShopManager>();
        // UI_Manager gets the list Toolbar returns, the same list it also gives Toolbar_UI, so
        // both hold one list of nine slot views.
        manager.AddComponent<UI_Manager>().slots = Toolbar(inventory.toolbar);

        // The door's 1 × 1 trigger at (-4, 0) covers y -0.5..0.5, and the way back lands at (-4,
        // -2), outside it. Likewise HouseWaypoint (-20, 0) lies outside the exit trigger (y
        // -2.5..-1.5) and the bed (y 1.5..2.5).
        Teleporter("Door", -4, 0, "HouseWaypoint", -20, 0, fade);
        Teleporter("HouseExit", -20, -2, "DoorWaypoint", -4, -2, fade);
        GameObject bed = Make("Bed", -20, 2);
        Box(bed, 1, 1, true);
        bed.AddComponent<Bed_Logic>().fadeAnim = fade;

        // The world turnip has no parent, so it is active at the top level. It reuses the
        // template's ItemData, so its itemName matches and Inventory.Add stacks both onto one
        // slot.
        ItemObject("Turnip", 0, -3, null, turnip.data);

        GameObject portal = Make("Portal", 6, -5);
        Box(portal, 1, 1, true);
        portal.AddComponent<TitanTransition>().loader = loader;

        // The sign lives under the Canvas with a Button wired to TriggerDialogue, so the console's
        // "click Sign" reaches it.
        DialogueTrigger sign = Make("Sign", 0, 0, canvas).AddComponent<DialogueTrigger>();
        sign.dialogue = Talk("Schild", "Der Händler wohnt im Norden, das Feld liegt im Osten.");
        sign.gameObject.AddComponent<Button>().onClick.AddListener(sign.TriggerDialogue);

        // Built last, once the farm's DialogueManager exists.
        OldMan(dialogue);
    }

    /// <summary>
    /// The old man at (0, 6) with a 3 × 3 reach; his chat box holds the shop's buttons.
    /// </summary>
    static void OldMan(DialogueManager dialogue)
    {
        // Only a 3 × 3 trigger, with no solid body, unlike the intro's farmer.
        GameObject oldMan = Make("OldMan", 0, 6);
        Box(oldMan, 3, 3, true);
        OldManChat shop = oldMan.AddComponent<OldManChat>();
        shop.firstDialogue = Talk("Alter Mann", "Hallo, du bist also der neue Bauer!", "Ich handle mit Rüben und Samen. Drück E, wenn du etwas brauchst.");
        shop.shopStartDialogue = Talk("Alter Mann", "Willkommen in meinem Laden! Was darf es sein?");
        shop.shopBuyOneDialogue = Talk("Alter Mann", "Was möchtest du kaufen?");
        shop.shopBuyTwoDialogue = Talk("Alter Mann", "Wie viele möchtest du?");
        // Talk with only a name gives these four dialogues empty sentence lists.
        shop.shopBuyEndDialogue = Talk("Alter Mann");
        shop.shopSellDialogue = Talk("Alter Mann");
        shop.shopInfoDialogue = Talk("Alter Mann");
        shop.shopEndDialogue = Talk("Alter Mann", "Bis bald!");
        shop.shopDialogues = new List<Dialogue>();

        // The box holds only buttons. The speaker's name and lines go to the manager's texts under
        // "DialogueBox".
        GameObject chatBox = Make("ChatBox", 0, 0, canvas);
        Transform box = chatBox.transform;
        shop.chatBox = chatBox;
        shop.continueButton = MakeButton("Continue", box, dialogue.DisplayNextSentence);
        // Every button but Continue starts inactive. Program's click looks buttons up with
        // FindObjectsOfType, which skips inactive objects, so these cannot be clicked until
        // something activates them.
        shop.buyButton = MakeButton("Buy", box, shop.BuyButton, false);
        shop.sellButton = MakeButton("Sell", box, shop.SellButton, false);
        shop.infoButton = MakeButton("Info", box, shop.InfoButton, false);
        shop.exitButton = MakeButton("Exit", box, shop.ExitButton, false);
        shop.turnipButton = MakeButton("Turnip", box, shop.BuyTurnipButton, false);
        shop.seedButton = MakeButton("Seed", box, shop.BuySeedButton, false);
        shop.oneButton = MakeButton("One", box, shop.BuyOneButton, false);
        shop.tenButton = MakeButton("Ten", box, shop.BuyTenButton, false);
        shop.maxButton = MakeButton("Max", box, shop.BuyMaxButton, false);
        // Hidden after all ten buttons exist, as in the intro.
        chatBox.SetActive(false);
    }

    /// <summary>
    /// The toolbar's nine slots (Slot1..Slot9 with Icon, Count and an inactive Highlight), shown
    /// from the given inventory.
    /// </summary>
    static List<Slots_UI> Toolbar(Inventory inventory)
    {
        // Nine views for the nine slots of the toolbar Inventory(9), matched by slotID.
        Toolbar_UI toolbar = Make("Toolbar", 0, 0, canvas).AddComponent<Toolbar_UI>();
        List<Slots_UI> slots = new List<Slots_UI>();
        for (int i = 0; i < 9; i++)
        {
            // Names count from 1 while slotID counts from 0: Slot1 has slotID 0, Slot9 has slotID
            // 8.
            string number = (i + 1).ToString();
            Slots_UI slot = Make("Slot" + number, 0, 0, toolbar.transform).AddComponent<Slots_UI>();
            slot.slotID = i;
            slot.inventory = inventory;
            slot.itemIcon = MakeImage("Icon" + number, slot.transform);
            slot.quantityText = Text("Count" + number, slot.transform);
            // Each slot gets its own highlight image, and all nine start hidden.
            GameObject highlight = MakeImage("Highlight" + number, slot.transform, MakeSprite("Highlight")).gameObject;
            highlight.SetActive(false);
            SetPrivate(slot, "highlight", highlight);
            slots.Add(slot);
        }
        // The same list goes to Toolbar_UI and back to the caller, so the two holders share it.
        SetPrivate(toolbar, "toolbarSlots", slots);
        return slots;
    }

    /// <summary>
    /// Titan world: the player starts at (0, 0) inside walls at ±9, beside the entrances to the
    /// stone (-6, 0), ice (6, 0) and fire (0, -6) dungeons, the final door (0, 6) and the runes.
    /// The arenas lie 100 units out: stone (-100, 0), ice (100, 0), fire (0, -100), final (0, 100).
    /// </summary>
    static void Titan()
    {
        // Music comes first because Entrance and every arena builder read music, musicAnim and
        // outsideSong from the static fields.
        music = Music("TitanTheme");
        musicAnim = music.GetComponent<Animator>();
        outsideSong = music.clip;

        GameObject manager = Make("TitanManager", 0, 0);
        manager.AddComponent<TitanManager>();
        HealthUI hearts = Make("Hearts", 0, 0, canvas).AddComponent<HealthUI>();
        hearts.fullHeart = MakeSprite("HeartFull");
        hearts.emptyHeart = MakeSprite("HeartEmpty");
        hearts.hearts = new List<Image>();
        // Three heart images, all starting on the full sprite.
        for (int i = 1; i <= 3; i++)
        {
            hearts.hearts.Add(MakeImage("Heart" + i, hearts.transform, hearts.fullHeart));
        }
        manager.AddComponent<HealthManager>().healtUI = hearts;
        RuneManager runes = manager.AddComponent<RuneManager>();
        RespawnManager respawn = manager.AddComponent<RespawnManager>();
        Image blackOut = MakeImage("BlackOut", canvas);
        // Black with alpha 0, so the blackout image is invisible as built.
        blackOut.color = new Color(0, 0, 0, 0);
        manager.AddComponent<FadeManager>().blackOutSquare = blackOut.gameObject;
        texts = manager.AddComponent<BossTextManager>();
        // BossTexts fills the manager just stored in the static texts field; FireArena later gives
        // that same manager to the fire boss.
        BossTexts();

        // The player has to exist before the arenas, because each boss builder copies the static
        // player.
        player = TitanPlayer();
        respawn.player = player;
        respawn.respawnPoint = Make("RespawnPoint", 0, 0);
        respawn.audio = music;
        respawn.audioAnim = musicAnim;
        respawn.song = outsideSong;
        // Worked: left -8 and right 8 put the side walls' centres at ±8.5, one unit thick, so
        // their outer faces lie at ±9 and the free floor spans -8..8.
        Room("StartArea", 0, 0, -8, 8, -8, 8);

        // Each arena builder returns its boss; RespawnManager keeps the fight components and
        // RuneManager gets the first three bosses' GameObjects.
        respawn.stoneBoss = StoneArena(-100, 0);
        respawn.iceBoss = IceArena(100, 0);
        respawn.fireBoss = FireArena(0, -100);
        respawn.finalBoss = FinalArena(0, 100);

        // The runes at (-4, 4), (4, 4) and (4, -4) lie inside the start room, each with its own
        // activated colour.
        runes.stoneRune = MakeRune("StoneRune", -4, 4, new Color(0.8f, 0.7f, 0.5f));
        runes.iceRune = MakeRune("IceRune", 4, 4, new Color(0.4f, 0.8f, 1));
        runes.fireRune = MakeRune("FireRune", 4, -4, new Color(1, 0.4f, 0.1f));
        runes.stoneBoss = respawn.stoneBoss.gameObject;
        runes.iceBoss = respawn.iceBoss.gameObject;
        runes.fireBoss = respawn.fireBoss.gameObject;
    }

    static void BossTexts()
    {
        // The text box is hidden once its message text is made under it.
        texts.textBox = Make("BossText", 0, 0, canvas);
        texts.mesh = Text("BossMessage", texts.textBox.transform);
        texts.textBox.SetActive(false);
        // Each message is paired with a colour field; lockedColor is plain white.
        texts.stoneBoss = "Der Steingolem erwacht!";
        texts.stoneColor = new Color(0.7f, 0.7f, 0.7f);
        texts.iceBoss = "Der Eisyeti brüllt dich an!";
        texts.iceColor = new Color(0.5f, 0.85f, 1);
        texts.fireBoss = "Der Feuerfürst ruft seine Drachen!";
        texts.fireColor = new Color(1, 0.4f, 0);
        texts.finalBoss = "Der Rübenkönig fordert dich heraus!";
        texts.finalColor = new Color(0.6f, 0.2f, 0.8f);
        texts.win = "Du hast gewonnen!";
        texts.winColor = new Color(1, 0.85f, 0);
        texts.lockedDoor = "Die Tür ist verschlossen. Entzünde zuerst alle drei Runen.";
        texts.lockedColor = new Color(1, 1, 1);
    }

    /// <summary>
    /// The titan player and its arrow prefab: a 0.3 solid box for walls and turnips and a 0.7
    /// trigger box for bosses and for being picked up.
    /// </summary>
    static GameObject TitanPlayer()
    {
        // The arrow template is built first, under the inactive holder, so the controller can take
        // it as arrowPrefab.
        GameObject arrow = Prefab("Arrow");
        arrow.tag = "Arrow";
        arrow.AddComponent<Rigidbody2D>();
        Box(arrow, 0.3f, 0.3f, false);
        Box(arrow, 0.7f, 0.7f, true);
        arrow.AddComponent<SpriteRenderer>().sprite = MakeSprite("Arrow");
        arrow.AddComponent<Arrow>();

        GameObject go = Make("Player", 0, 0);
        go.tag = "Player";
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        // The titan player's solid box is 0.6 × 0.6, the same as the farm player's.
        Box(go, 0.6f, 0.6f, false);
        SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
        sprite.sprite = MakeSprite("Hunter");
        Animator animator = go.AddComponent<Animator>();
        go.AddComponent<Titan_Player>().renderer = sprite;
        Titan_PlayerController controller = go.AddComponent<Titan_PlayerController>();
        controller.player = go;
        controller.rb = rb;
        controller.animator = animator;
        controller.arrowPrefab = arrow;
        return go;
    }

    /// <summary>
    /// An arena at (ox, oy): walls around x -w..w and y -4..top; the player lands at (ox, oy) from
    /// the entrance at (inX, inY) outside; the exit at y - 3 leads back beside that entrance; the
    /// inactive block at y - 1.5 closes the way out during the fight. Returns the start trigger
    /// across the arena at y + 2.
    /// </summary>
    static GameObject Arena(string name, float ox, float oy, float w, float top, float inX, float inY, bool locked, out GameObject block)
    {
        // Worked for stone (ox -100, w 7, top 12): the walls enclose x -107..-93 and y -4..12, the
        // landing is at (-100, 0), the exit at (-100, -3), the block at y -1.5 and the fight start
        // at y 2, both 14 wide.
        Transform room = Room(name + "Arena", ox, oy, -w, w, -4, top);
        GameObject landing = Make(name + "Landing", ox, oy, room);
        // The entrance is top-level in the start area, not under the room, at world point (inX,
        // inY).
        GameObject door = Make(name + "Entrance", inX, inY);
        Box(door, 1, 1, true);
        // Only the final arena passes locked: its door gets a FinalBossEntrance with just a
        // destination. The other three get a DungeonEntrance carrying the music fields.
        if (locked)
        {
            door.AddComponent<FinalBossEntrance>().DestinedPosition = landing;
        }
        else
        {
            Entrance(door, landing, false);
        }
        GameObject exit = Make(name + "Exit", ox, oy - 3, room);
        Box(exit, 1, 1, true);
        // The return point is 0.75 of the entrance position: stone's (-6, 0) gives (-4.5, 0),
        // which lies outside the entrance trigger's x -6.5..-5.5.
        Entrance(exit, Make(name + "Return", inX * 0.75f, inY * 0.75f), true);
        // The block lies between the landing (oy) and the exit (oy - 3) and spans the interior
        // width 2w.
        block = Wall(name + "Block", ox, oy - 1.5f, 2 * w, 1, room);
        block.SetActive(false);
        // The trigger is 2w wide, reaching wall to wall, and is returned so the caller can add its
        // own fight-start component.
        GameObject start = Make(name + "FightStart", ox, oy + 2, room);
        Box(start, 2 * w, 1, true);
        return start;
    }

    static void Entrance(GameObject door, GameObject destination, bool outside)
    {
        // outside is false for the door in and true for the exit. Every entrance gets the same
        // AudioSource, Animator and outside song.
        DungeonEntrance entrance = door.AddComponent<DungeonEntrance>();
        entrance.DestinedPosition = destination;
        entrance.outside = outside;
        entrance.audio = music;
        entrance.audioAnim = musicAnim;
        entrance.song = outsideSong;
    }

    /// <summary>
    /// Stone arena: the boss 8 above the landing, a trigger tagged "Attack" that hurts on a charge,
    /// and its Hurtbox child that takes the arrows.
    /// </summary>
    static StoneBossFight StoneArena(float ox, float oy)
    {
        // Stone: entrance at (-6, 0), west of the start; an interior 7 either side of the centre
        // and 12 high.
        StoneFightStart start = Arena("Stone", ox, oy, 7, 12, -6, 0, false, out GameObject block).AddComponent<StoneFightStart>();
        GameObject go = Make("StoneBoss", ox, oy + 8);
        go.tag = "Attack";
        go.AddComponent<SpriteRenderer>().sprite = MakeSprite("StoneGolem");
        // The body is a 1.2 trigger tagged "Attack". The hurtbox child at the same point is 1.6,
        // so it reaches past the body on every side.
        Box(go, 1.2f, 1.2f, true);
        StoneBossFight boss = go.AddComponent<StoneBossFight>();
        GameObject hurtbox = Make("Hurtbox", ox, oy + 8, go.transform);
        Box(hurtbox, 1.6f, 1.6f, true);
        hurtbox.AddComponent<Hurtbox>().boss = boss;

        boss.bossMaxHP = 5;
        boss.bossPhase2TriggerHP = 2;
        boss.bossBaseSpeed = 2;
        boss.bossChargeSpeed = 0.02f;
        boss.bossPhase1MaxSpeed = 6;
        boss.bossPhase1Acceleration = 6;
        boss.bossPhase1CD = 3;
        boss.bossPhase1ChargeTime = 1;
        boss.bossPhase2MaxSpeed = 9;
        boss.bossPhase2Acceleration = 10;
        boss.bossPhase2CD = 2;
        boss.bossPhase2ChargeTime = 0.5f;
        boss.slightRed = new Color(1, 0.6f, 0.6f);
        boss.invincible = new Color(1, 1, 1, 0.5f);
        // The boss gets the shared static player and music, and this arena's own block.
        boss.player = player;
        boss.entranceBlock = block;
        boss.audio = music;
        boss.audioAnim = musicAnim;

        start.boss = boss;
        start.audio = music;
        start.audioAnim = musicAnim;
        // Each fight start gets its own theme clip, while its audio fields point at the shared
        // music.
        start.song = MakeClip("StoneTheme");
        return boss;
    }

    /// <summary>
    /// Ice arena: a wall of twelve icicles across the arena 5 above the landing shields the boss
    /// 10 above it.
    /// </summary>
    static IceBossFight IceArena(float ox, float oy)
    {
        // Ice: entrance at (6, 0), east of the start; an interior 6 either side of the centre.
        IceBossStart start = Arena("Ice", ox, oy, 6, 14, 6, 0, false, out GameObject block).AddComponent<IceBossStart>();
        GameObject go = Make("IceBoss", ox, oy + 10);
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>().sprite = MakeSprite("Yeti");
        Box(go, 1.5f, 1.5f, true);
        IceBossFight boss = go.AddComponent<IceBossFight>();

        IcicleWallManager wall = Make("IcicleWall", ox, oy + 5).AddComponent<IcicleWallManager>();
        wall.icicles = new List<GameObject>();
        for (int i = 0; i < 12; i++)
        {
            // Worked: i 0..11 gives x from ox - 5.5 to ox + 5.5. Each solid box is 1 wide, so
            // together they cover ox - 6..ox + 6, the whole 2w = 12 interior width with no gap.
            GameObject icicle = Make("WallIcicle" + (i + 1), ox - 5.5f + i, oy + 5, wall.transform);
            Box(icicle, 1, 1, false);
            icicle.AddComponent<IcicleWall>().maxIcicleHP = 1;
            wall.icicles.Add(icicle);
        }

        // The BigIcicle template has two inactive children, the aim circle and the icicle itself.
        BigIcicle bigIcicle = Prefab("BigIcicle").AddComponent<BigIcicle>();
        bigIcicle.aimCircle = Make("AimCircle", 0, 0, bigIcicle.transform);
        bigIcicle.aimCircle.SetActive(false);
        bigIcicle.icicle = Make("Icicle", 0, 0, bigIcicle.transform);
        // The falling icicle is tagged "Icicle" and carries a Rigidbody2D and a 1.5 trigger.
        bigIcicle.icicle.tag = "Icicle";
        bigIcicle.icicle.AddComponent<Rigidbody2D>();
        Box(bigIcicle.icicle, 1.5f, 1.5f, true);
        bigIcicle.icicle.SetActive(false);

        // The thorn's own flag is true, but under the inactive holder it stays inactive in the
        // hierarchy, like every template.
        GameObject thorn = Hazard("IceThorn", 0, 0, Prefabs(), 0.8f, 0.8f, true);
        thorn.AddComponent<Animator>();
        thorn.AddComponent<IceThorn>();
        GameObject slow = Prefab("SlowCircle");
        slow.tag = "Slow";
        Box(slow, 2, 2, true);
        slow.AddComponent<SlowCircle>();

        boss.icicleWall = wall;
        boss.bigIciclePrefab = bigIcicle.gameObject;
        boss.iceThornPrefab = thorn;
        boss.slowCirclePrefab = slow;
        boss.white = new Color(1, 1, 1);
        boss.red = new Color(1, 0.4f, 0.4f);
        boss.startBurrowedTime = 2;
        boss.phaseTwoBurrowedTime = 1.5f;
        boss.phaseThreeBurrowedTime = 1;
        boss.startThornCount = 3;
        boss.phaseTwoThornCount = 5;
        boss.phaseThreeThornCount = 7;
        boss.thornCD = 0.2f;
        boss.thorns = new List<GameObject>();
        boss.startSlow = 0.8f;
        boss.phaseTwoSlow = 0.7f;
        boss.phaseThreeSlow = 0.6f;
        boss.player = player;
        // Both components come from the titan player built earlier in Titan.
        boss.playerController = player.GetComponent<Titan_PlayerController>();
        boss.playerScript = player.GetComponent<Titan_Player>();
        boss.dungeonBlock = block;
        boss.audio = music;
        boss.audioAnim = musicAnim;

        start.iceBoss = boss;
        start.audio = music;
        start.audioAnim = musicAnim;
        start.song = MakeClip("IceTheme");
        return boss;
    }

    /// <summary>
    /// Fire arena: the boss 9 above the landing inside its ring of fire; two dragons fly to their
    /// fire rays at the left (y + 6) and right (y + 4); "FireballDeath" triggers line the walls.
    /// </summary>
    static FireBossFight FireArena(float ox, float oy)
    {
        // Fire: entrance at (0, -6), south of the start; the interior spans x ox - 7..ox + 7 and y
        // oy - 4..oy + 14.
        FireBossStart start = Arena("Fire", ox, oy, 7, 14, 0, -6, false, out GameObject block).AddComponent<FireBossStart>();
        GameObject go = Make("FireBoss", ox, oy + 9);
        go.AddComponent<SpriteRenderer>().sprite = MakeSprite("FireLord");
        Box(go, 1, 1, true);
        FireBossFight boss = go.AddComponent<FireBossFight>();
        // The ring of fire is an inactive 1 × 1 trigger child at the boss's own position.
        boss.ringOfFire = Make("RingOfFire", ox, oy + 9, go.transform);
        Box(boss.ringOfFire, 1, 1, true);
        boss.ringOfFire.AddComponent<RingOfFire>();
        boss.ringOfFire.SetActive(false);
        // Worked: the left dragon starts at ox - 1 and its ray at (ox - 6.5, oy + 6) with dir 1,
        // so its fields run inward at ox - 6.5, -5.5, -4.5 and -3.5. The right one mirrors this
        // with dir -1, from ox + 6.5 to ox + 3.5 at oy + 4.
        boss.dragons = new List<GameObject>
        {
            Dragon("DragonLeft", ox - 1, oy + 9, ox - 6.5f, oy + 6, 1),
            Dragon("DragonRight", ox + 1, oy + 9, ox + 6.5f, oy + 4, -1)
        };
        // Starts empty; nothing here adds to it.
        boss.dragonScript = new List<SmallDragon>();

        // The eruption template has two inactive children, the aim spot and the explosion.
        Eruption eruption = Prefab("Eruption").AddComponent<Eruption>();
        eruption.aimSpot = Make("AimSpot", 0, 0, eruption.transform);
        eruption.aimSpot.SetActive(false);
        eruption.explosion = Hazard("Explosion", 0, 0, eruption.transform, 1, 1, false);
        GameObject fireball = Hazard("Fireball", 0, 0, Prefabs(), 0.5f, 0.5f, true);
        fireball.AddComponent<Rigidbody2D>();
        fireball.AddComponent<Fireball>().fireballSpeed = 7;
        // Worked: the side strips at ox ± 6.75 are 0.5 wide, covering ox ± 6.5..7, and 18 high
        // around oy + 5, covering oy - 4..oy + 14. The top strip covers oy + 13.5..14 and the
        // bottom one oy - 4..-3.5, each 14 wide, so the four line the interior's edges.
        FireballDeath(ox - 6.75f, oy + 5, 0.5f, 18);
        FireballDeath(ox + 6.75f, oy + 5, 0.5f, 18);
        FireballDeath(ox, oy + 13.75f, 14, 0.5f);
        FireballDeath(ox, oy - 3.75f, 14, 0.5f);

        boss.eruptionPrefab = eruption.gameObject;
        boss.fireballPrefab = fireball;
        boss.explosionCountStart = 2;
        boss.explosionCountSecondPhase = 3;
        boss.explosionCountThirdPhase = 4;
        boss.player = player;
        boss.dungeonBlock = block;
        boss.textManager = texts;
        boss.audio = music;
        boss.audioAnim = musicAnim;

        start.fireBoss = boss;
        start.audio = music;
        start.audioAnim = musicAnim;
        start.song = MakeClip("FireTheme");
        return boss;
    }

    /// <summary>
    /// An inactive dragon at (x, y) and, apart from it, its fire ray at (rayX, rayY) with four
    /// inactive fields running along x in direction dir.
    /// </summary>
    static GameObject Dragon(string name, float x, float y, float rayX, float rayY, int dir)
    {
        // The ray is made first so the dragon can take the ray object as its destination.
        FireRay ray = Make(name + "Ray", rayX, rayY).AddComponent<FireRay>();
        ray.waitTime = 0.1f;
        ray.fireFields = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            // The fields are inactive children of the ray, one unit apart along x.
            ray.fireFields.Add(Hazard(name + "Fire" + (i + 1), rayX + dir * i, rayY, ray.transform, 1, 1, false));
        }
        GameObject go = Make(name, x, y);
        go.AddComponent<SpriteRenderer>().sprite = MakeSprite("SmallDragon");
        SmallDragon dragon = go.AddComponent<SmallDragon>();
        dragon.speed = 5;
        dragon.waitTime = 0.02f;
        dragon.destination = ray.gameObject;
        dragon.rayOfFire = ray;
        // Only the dragon is hidden; its ray and fields remain separate objects in the world.
        go.SetActive(false);
        return go;
    }

    static void FireballDeath(float x, float y, float w, float h)
    {
        // A trigger only, tagged "FireballDeath".
        GameObject go = Make("FireballDeath", x, y);
        go.tag = "FireballDeath";
        Box(go, w, h, true);
    }

    /// <summary>
    /// Final arena behind the locked door: the boss 10 above the landing with its two turnip
    /// shields; the giant turnip sweeps from x - 7 to x + 7 at y + 4.
    /// </summary>
    static FinalBossFight FinalArena(float ox, float oy)
    {
        // Final: locked door at (0, 6), north of the start, returning to (0, 4.5); the interior
        // spans x ox - 8..ox + 8 and y oy - 4..oy + 16.
        FinalFightStart start = Arena("Final", ox, oy, 8, 16, 0, 6, true, out GameObject block).AddComponent<FinalFightStart>();
        GameObject go = Make("FinalBoss", ox, oy + 10);
        go.AddComponent<SpriteRenderer>().sprite = MakeSprite("TurnipKing");
        Box(go, 1.5f, 1.5f, true);
        FinalBossFight boss = go.AddComponent<FinalBossFight>();
        // The counts 2 and 3 equal startShieldCounter and phaseShieldCounter below.
        boss.startShield = Shield("StartShield", go, 2);
        boss.phaseShield = Shield("PhaseShield", go, 3);

        // The good turnip template has a solid 1 × 1 box, a Rigidbody2D and no tag.
        GameObject good = Prefab("GoodBigTurnip");
        good.AddComponent<Rigidbody2D>();
        Box(good, 1, 1, false);
        good.AddComponent<SpriteRenderer>().sprite = MakeSprite("GoodTurnip");
        good.AddComponent<GoodBigTurnip>().speed = 2;

        // The RestFire template goes to the bad turnip as restFirePrefab.
        GameObject restFire = Hazard("RestFire", 0, 0, Prefabs(), 1, 1, true);
        restFire.AddComponent<RestFire>();
        GameObject bad = Prefab("BadBigTurnip");
        bad.AddComponent<Rigidbody2D>();
        Box(bad, 1, 1, false);
        bad.AddComponent<SpriteRenderer>().sprite = MakeSprite("BadTurnip");
        BadBigTurnip badTurnip = bad.AddComponent<BadBigTurnip>();
        badTurnip.speed = 2;
        // The bad turnip's explosion is an inactive 2 × 2 "Attack" child.
        badTurnip.explosion = Hazard("Explosion", 0, 0, bad.transform, 2, 2, false);
        badTurnip.restFirePrefab = restFire;
        badTurnip.animTime = 0.5f;

        ExplodingField field = Prefab("ExplodingField").AddComponent<ExplodingField>();
        // The renderer starts with no sprite; the five stage sprites are kept in fields instead.
        field.gameObject.AddComponent<SpriteRenderer>();
        field.start = MakeSprite("Field1");
        field.second = MakeSprite("Field2");
        field.third = MakeSprite("Field3");
        field.fourth = MakeSprite("Field4");
        field.last = MakeSprite("Field5");
        field.explosion = Hazard("Explosion", 0, 0, field.transform, 1.5f, 1.5f, false);
        field.animTime = 0.3f;

        // The parent stands at ox + 6 but both children at ox - 7: Make positions each object
        // before parenting, and SetParent keeps world positions.
        GiantTurnip giant = Make("GiantTurnip", ox + 6, oy + 4).AddComponent<GiantTurnip>();
        giant.channelCircle = Make("ChannelCircle", ox - 7, oy + 4, giant.transform);
        giant.channelCircle.SetActive(false);
        giant.giantTurnip = Hazard("GiantTurnipBody", ox - 7, oy + 4, giant.transform, 2, 2, false);
        giant.speed = 6;
        giant.waitTime = 0.02f;

        boss.maxHP = 3;
        boss.phaseTwoHP = 2;
        boss.phaseThreeHP = 1;
        boss.startWaitingTime = 1.5f;
        boss.secondWaitingTime = 1.2f;
        boss.thirdWaitingTime = 1;
        boss.startShieldCounter = 2;
        boss.phaseShieldCounter = 3;
        boss.bigTurnipPrefabGood = good;
        boss.bigTurnipPrefabBad = bad;
        boss.giantTurnip = giant;
        boss.startChannelTime = 2;
        boss.phaseThreeChannelTime = 1;
        boss.explodingFieldPrefab = field.gameObject;
        boss.startGrowTime = 0.6f;
        boss.secondGrowTime = 0.5f;
        boss.thirdGrowTime = 0.4f;
        boss.startExpFCount = 2;
        boss.secondExpFCOunt = 3;
        boss.thirdExpFCount = 4;
        boss.player = player;
        boss.dungeonBlock = block;
        boss.audio = music;
        boss.winSong = MakeClip("WinTheme");

        start.boss = boss;
        start.audio = music;
        start.audioAnim = musicAnim;
        start.song = MakeClip("FinalTheme");
        return boss;
    }

    /// <summary>
    /// An active shield on the boss whose turnips, inactive until it is raised, circle the boss.
    /// </summary>
    static TurnipShield Shield(string name, GameObject boss, int count)
    {
        // The shield object is a child of the boss, centred on it.
        Vector3 center = boss.transform.position;
        TurnipShield shield = Make(name, center.x, center.y, boss.transform).AddComponent<TurnipShield>();
        shield.turnips = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // Worked: turnip i sits 1 + 0.5i right of the centre, and radiusOffset is set to the
            // same value: 1, 1.5 and 2 for a shield of three.
            GameObject turnip = Make(name + "Turnip" + (i + 1), center.x + 1 + 0.5f * i, center.y, shield.transform);
            turnip.AddComponent<SpriteRenderer>().sprite = MakeSprite("ShieldTurnip");
            ShieldTurnip circling = turnip.AddComponent<ShieldTurnip>();
            circling.centerObject = boss;
            circling.radiusOffset = 1 + 0.5f * i;
            turnip.SetActive(false);
            shield.turnips.Add(turnip);
        }
        return shield;
    }

    static Rune MakeRune(string name, float x, float y, Color color)
    {
        GameObject go = Make(name, x, y);
        go.AddComponent<SpriteRenderer>().sprite = MakeSprite("Rune");
        Rune rune = go.AddComponent<Rune>();
        // Every rune shares a sprite named "Rune"; only the activated colour differs.
        rune.activatedColor = color;
        return rune;
    }

    /// <summary>
    /// Four walls, one unit thick, around x ox+left..ox+right and y oy+bottom..oy+top.
    /// </summary>
    static Transform Room(string name, float ox, float oy, float left, float right, float bottom, float top)
    {
        Transform room = Make(name, ox, oy).transform;
        // Adding 2 leaves room for the one-unit walls at both ends, so the corners are closed:
        // -8..8 gives 18.
        float width = right - left + 2;
        float height = top - bottom + 2;
        // The centre of the interior, in world coordinates.
        float midX = ox + (left + right) / 2;
        float midY = oy + (bottom + top) / 2;
        // Each wall stands half a unit outside its interior edge, so its inner face lies exactly
        // on that edge.
        Wall("WallLeft", ox + left - 0.5f, midY, 1, height, room);
        Wall("WallRight", ox + right + 0.5f, midY, 1, height, room);
        Wall("WallTop", midX, oy + top + 0.5f, width, 1, room);
        Wall("WallBottom", midX, oy + bottom - 0.5f, width, 1, room);
        return room;
    }

    // Farm and intro parts.

    static GameObject FarmPlayer()
    {
        // Tagged "Player", which Program's PrintChanges looks up with FindWithTag.
        GameObject go = Make("Player", 0, 0);
        go.tag = "Player";
        // The controller gets the Rigidbody2D and Animator added to the same object.
        Farm_PlayerController controller = go.AddComponent<Farm_PlayerController>();
        controller.rb = go.AddComponent<Rigidbody2D>();
        controller.animator = go.AddComponent<Animator>();
        Box(go, 0.6f, 0.6f, false);
        return go;
    }

    /// <summary>
    /// A music object (AudioSource playing the song, and its "audioAnim" Animator), the
    /// cross-fader and a LevelLoader using both.
    /// </summary>
    static LevelLoader Loader(string song, bool faderActive)
    {
        // The music object comes first, because its Animator becomes the loader's audioAnim.
        AudioSource audio = Music(song);
        GameObject fader = Make("CrossFade", 0, 0, canvas);
        LevelLoader loader = Make("LevelLoader", 0, 0).AddComponent<LevelLoader>();
        loader.transition = fader.AddComponent<Animator>();
        loader.audioAnim = audio.GetComponent<Animator>();
        loader.transitionTime = 1;
        // The fader is deactivated only after its Animator has been added and given to the loader.
        fader.SetActive(faderActive);
        return loader;
    }

    static AudioSource Music(string song)
    {
        GameObject go = Make("Music", 0, 0);
        AudioSource audio = go.AddComponent<AudioSource>();
        // The clip is named and played at once, and the Animator's "playing" bool is set true;
        // Program prints the clip name, playing or stopped, and this bool.
        audio.clip = MakeClip(song);
        audio.Play();
        go.AddComponent<Animator>().SetBool("playing", true);
        return audio;
    }

    static DialogueManager Dialogues(GameObject host, Transform textParent)
    {
        // The host may be its own object (intro) or the GameManager (farm); the two texts go under
        // the given parent.
        DialogueManager manager = host.AddComponent<DialogueManager>();
        manager.nameText = Text("Name", textParent);
        manager.dialogueText = Text("Dialogue", textParent);
        return manager;
    }

    static void Teleporter(string name, float x, float y, string waypoint, float toX, float toY, Animator fade)
    {
        GameObject go = Make(name, x, y);
        // A 1 × 1 trigger, and an Animator with nothing else set.
        Box(go, 1, 1, true);
        go.AddComponent<Animator>();
        Door door = go.AddComponent<Door>();
        // The waypoint is a bare top-level object, stored in the Door's houseWaypoint field for
        // both ways.
        door.houseWaypoint = Make(waypoint, toX, toY);
        door.fadeAnim = fade;
    }

    static Item ItemObject(string name, float x, float y, Transform parent, ItemData data)
    {
        // Templates pass the prefab holder as parent; the world turnip passes null.
        GameObject go = Make(name, x, y, parent);
        go.AddComponent<Rigidbody2D>();
        Box(go, 0.5f, 0.5f, true);
        // The sprite is the ItemData's icon, so a template and its world copy share one sprite.
        go.AddComponent<SpriteRenderer>().sprite = data.icon;
        Item item = go.AddComponent<Item>();
        item.data = data;
        go.AddComponent<Collectable>();
        return item;
    }

    static ItemData Data(string name)
    {
        // name and itemName are both set; Inventory matches slots by itemName, and SellItem does
        // too.
        ItemData data = ScriptableObject.CreateInstance<ItemData>();
        data.name = name;
        data.itemName = name;
        data.icon = MakeSprite(name);
        return data;
    }

    static Dialogue Talk(string name, params string[] sentences)
    {
        // The params are copied into a new list; with no sentences the list is empty.
        return new Dialogue { name = name, sentences = new List<string>(sentences) };
    }

    // Plain building blocks.

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        // A new GameObject starts active. Its position is set before parenting, and SetParent with
        // one argument keeps the world position, so x and y are always world coordinates.
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        return go;
    }

    /// <summary>
    /// The inactive holder of this scene's prefabs, made on first use.
    /// </summary>
    static Transform Prefabs()
    {
        // Build resets the field, so the first call in each scene makes a new holder and later
        // calls return the same one.
        if (prefabs == null)
        {
            GameObject holder = new GameObject("Prefabs");
            // Deactivated before any template is parented, so everything under it is inactive in
            // the hierarchy whatever its own flag.
            holder.SetActive(false);
            prefabs = holder.transform;
        }
        return prefabs;
    }

    static GameObject Prefab(string name)
    {
        return Make(name, 0, 0, Prefabs());
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
    {
        // Each call adds another collider, so calling twice gives an object both a solid box and a
        // trigger.
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Wall(string name, float x, float y, float w, float h, Transform parent)
    {
        GameObject go = Make(name, x, y, parent);
        // A wall is only a solid box, which Program's InWorld leaves out of what it prints.
        Box(go, w, h, false);
        return go;
    }

    /// <summary>
    /// A trigger tagged "Attack" that hurts the player.
    /// </summary>
    static GameObject Hazard(string name, float x, float y, Transform parent, float w, float h, bool active)
    {
        GameObject go = Make(name, x, y, parent);
        go.tag = "Attack";
        Box(go, w, h, true);
        // The active flag is set last, so inactive hazards get their tag and collider first.
        go.SetActive(active);
        return go;
    }

    static GameObject MakeButton(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        GameObject go = Make(name, 0, 0, parent);
        // The listener is added before the button is deactivated, and an inactive button keeps it.
        go.AddComponent<Button>().onClick.AddListener(onClick);
        go.SetActive(active);
        return go;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI mesh = Make(name, 0, 0, parent).AddComponent<TextMeshProUGUI>();
        mesh.text = text;
        return mesh;
    }

    static Image MakeImage(string name, Transform parent, Sprite sprite = null)
    {
        Image image = Make(name, 0, 0, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Sprite MakeSprite(string name)
    {
        // Only the name is set; Program prints sprite names.
        return new Sprite { name = name };
    }

    static AudioClip MakeClip(string name)
    {
        return new AudioClip { name = name };
    }

    static Tile MakeTile(string name)
    {
        // Created as a Tile asset; Program prints its name for each cell.
        Tile tile = ScriptableObject.CreateInstance<Tile>();
        tile.name = name;
        return tile;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as Unity's scene loader does.
    /// </summary>
    static void SetPrivate(object target, string field, object value)
    {
        // GetField sees only fields declared on the runtime type. A misspelt name makes it return
        // null, and the SetValue call then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
