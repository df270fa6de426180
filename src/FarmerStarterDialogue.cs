/*
 * Runs the farmer's opening conversation as a per-frame state machine. Touching the farmer while
 * the start dialogue is unheard opens the chat box and stops the player; the start dialogue plays,
 * two choice buttons appear, and the chosen branch's dialogue plays. The started flags keep each
 * dialogue from being triggered again on later frames, and the heard flags set by DialogueManager
 * tell Update when a stage has ended. When either branch has been heard the chat closes and the
 * player can walk again; only the first choice loads the farm level.
 */
using UnityEngine;

public class FarmerStarterDialogue : MonoBehaviour
{
    public Dialogue startDialogue;
    public Dialogue choice1Dialogue;
    public Dialogue choice2Dialogue;
    public GameObject chatBox;
    public GameObject continueButton;
    public GameObject buttonChoice1;
    public GameObject buttonChoice2;
    public Farm_PlayerController player;
    public bool chatting;
    public bool choice1;
    public bool choice2;
    public bool firstStarted;
    public bool secondStarted;
    public bool thirdStarted;
    public LevelLoader loader;

    private void Start()
    {
        // The heard flags live on the serialized Dialogue fields, so they are cleared explicitly
        // before any check reads them.
        startDialogue.heard = false;
        choice1Dialogue.heard = false;
        choice2Dialogue.heard = false;
        chatting = false;
        choice1 = false;
        choice2 = false;
        firstStarted = false;
        secondStarted = false;
        thirdStarted = false;

        player = FindObjectOfType<Farm_PlayerController>();
    }

    void Update()
    {
        if (chatting)
        {
            if (!startDialogue.heard && !firstStarted)
            {
                firstStarted = true;
                TriggerDialogue(startDialogue);
            }

            // Checking that buttonChoice1 is inactive makes this run once after the start dialogue
            // ends rather than every frame.
            if(startDialogue.heard && !buttonChoice1.activeInHierarchy && !choice1 && !choice2)
            {
                EnableChoiceButtons();
            }

            if(startDialogue.heard && choice1 && !secondStarted)
            {
                DisableChoiceButtons();
                secondStarted = true;
                TriggerDialogue(choice1Dialogue);
            }
            if (startDialogue.heard && choice2 && !thirdStarted)
            {
                DisableChoiceButtons();
                thirdStarted = true;
                TriggerDialogue(choice2Dialogue);
            }

            // Setting chatting to false here stops this whole block on later frames, so the level
            // load is requested only once.
            if(choice1Dialogue.heard || choice2Dialogue.heard)
            {
                chatting = false;
                chatBox.SetActive(false);
                player.canWalk = true;

                if (choice1Dialogue.heard)
                {
                    loader.LoadFarmLevel();
                }
            }
        }
    }

    private void EnableChoiceButtons()
    {
        continueButton.SetActive(false);
        buttonChoice1.SetActive(true);
        buttonChoice2.SetActive(true);
    }
    private void DisableChoiceButtons()
    {
        buttonChoice1.SetActive(false);
        buttonChoice2.SetActive(false);
        continueButton.SetActive(true);
    }

    public void SelectChoiceOne()
    {
        choice1 = true;
    }

    public void SelectChoiceTwo()
    {
        choice2 = true;
    }

    public void TriggerDialogue(Dialogue dialogue)
    {
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        // The heard check keeps the conversation from reopening once the start dialogue has
        // finished, such as when the player walks into the farmer again after picking the second
        // choice.
        if(collision.tag == "Player" && !startDialogue.heard)
        {
            chatBox.SetActive(true);
            chatting = true;
            player.StopWalk();
        }
    }
}
