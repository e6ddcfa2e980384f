using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Shows a line of the bosses' talk by id for a few seconds, while the DialogueBox option is on.
/// The lines are the "Data/Dialogue" text, one "id text" pair a line.
/// </summary>
public class DialogueBox : Singleton<DialogueBox>
{
    [SerializeField] Animator animator;
    [SerializeField] TMP_Text text;

    Dictionary<int, string> lines;
    Coroutine hideCoroutine;
    readonly WaitForSeconds wfs = new WaitForSeconds(3);

    public void StartDialogue(int id)
    {
        if (OptionsSL.GetOptions("DialogueBox") != 1)
        {
            return;
        }
        if (lines == null)
        {
            lines = new Dictionary<int, string>();
            foreach (string line in Resources.Load<TextAsset>("Data/Dialogue").text.Split('\n'))
            {
                int space = line.IndexOf(' ');
                if (space > 0)
                {
                    lines[int.Parse(line.Substring(0, space))] = line.Substring(space + 1).TrimEnd('\r');
                }
            }
        }
        text.text = lines[id];
        animator.Play("toOn");
        // A new line restarts the wait, so the box stays for the latest line.
        if (hideCoroutine != null)
        {
            StopCoroutine(hideCoroutine);
        }
        hideCoroutine = StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return wfs;
        animator.Play("toOff");
    }
}
