/*
 * A minimal test dialogue: Talk shows the greeting, registers with the text box and sets
 * textActive, and Update then shows two more lines as progressCount reaches 2 and 4, closing the
 * box at 6.
 */
using System;

using UnityEngine;

[Serializable]
public class NPCTalking : MonoBehaviour
{
    public GameObject textBox;

    public int progressCount;

    public bool canProgress;

    public bool textActive;

    public virtual void Update()
    {
        if (textActive)
        {
            // Presses count only while canProgress is set by CanProgress, and each accepted press
            // clears it again.
            if (Input.GetKeyDown("space") && canProgress)
            {
                progressCount++;
                canProgress = false;
            }

            if (progressCount == 2)
            {
                textBox.SendMessage("Display", "I'M JUST A TEST, MATE");
                progressCount++;
            }
            else if (progressCount == 4)
            {
                textBox.SendMessage("Display", "BYE");
                progressCount++;
            }
            else if (progressCount == 6)
            {
                // The count goes back to 0 so that the next Talk starts the whole dialogue again.
                textBox.SendMessage("CloseBox");
                textActive = false;
                progressCount = 0;
            }
        }
    }

    public virtual void Talk()
    {
        textBox.SendMessage("Display", "HULLO THAR FREND");
        textBox.SendMessage("SetNPC", gameObject);
        textActive = true;
    }

    public virtual void CanProgress()
    {
        canProgress = true;
    }
}
