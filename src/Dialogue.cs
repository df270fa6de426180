/*
 * Serializable data for one conversation: speaker name, lines, and a heard flag set once it
 * finishes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    public bool heard;
    public string name;

    [TextArea(3, 10)]
    public List<string> sentences;
}
