/*
 * Resets its dialogue to unheard on start and hands it to the scene's DialogueManager when
 * TriggerDialogue is called.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;

    private void Start()
    {
        dialogue.heard = false;
    }

    public void TriggerDialogue()
    {
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
    }
}
