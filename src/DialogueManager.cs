/*
 * Plays a Dialogue one line at a time. StartDialogue queues all sentences and shows the first,
 * each later DisplayNextSentence call shows the next, and an empty queue marks the dialogue as
 * heard. Sentences are typed out letter by letter in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueManager : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI dialogueText;
    private Dialogue dialogue;
    private Queue<string> sentences;

    private void Start()
    {
        sentences = new Queue<string>();
    }

    public void StartDialogue(Dialogue dialogue)
    {
        // Clearing first drops leftover lines from a conversation that was interrupted.
        sentences.Clear();
        nameText.text = dialogue.name;
        this.dialogue = dialogue;
        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }
        string sentence = sentences.Dequeue();
        // Stopping the running typing coroutine keeps two sentences from writing into the text at
        // once when the player advances before typing ends.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    IEnumerator TypeSentence(string sentence)
    {
        dialogueText.text = "";
        foreach(char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            // At 0.01 s per character a 50-letter sentence takes about half a second, though each
            // wait lasts at least one frame.
            yield return new WaitForSeconds(0.01f);
        }
    }

    private void EndDialogue()
    {
        // The text stays on screen; heard is the flag FarmerStarterDialogue polls to detect the
        // end.
        dialogue.heard = true;
    }
}
