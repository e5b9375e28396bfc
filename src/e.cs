/*
 * An NPC whose dialogue opens a door: Talk shows the offer, registers with the text box and sets
 * textActive. Update then shows two more lines at progressCount 2 and 4 and closes the box at 6.
 */
using System;

using UnityEngine;

[Serializable]
public class e : MonoBehaviour
{
    public GameObject textBox;

    public GameObject door;

    public int progressCount;

    public bool canProgress;

    public bool textActive;

    public virtual void Update()
    {
        if (textActive)
        {
            if (Input.GetKeyDown("space") && canProgress)
            {
                progressCount++;
                canProgress = false;
            }

            if (progressCount == 2)
            {
                textBox.SendMessage("Display", "WAIT FOR IT...");
                progressCount++;
            }
            else if (progressCount == 4)
            {
                textBox.SendMessage("Display", "SHWOOOOOOOOSH");
                // Door.OpenShut with Open makes the door's collider a trigger, so the player can
                // walk in and set off its ToInside message.
                door.SendMessage("OpenShut", "Open");
                progressCount++;
            }
            else if (progressCount == 6)
            {
                textBox.SendMessage("CloseBox");
                textActive = false;
                progressCount = 0;
            }
        }
    }

    public virtual void Talk()
    {
        textBox.SendMessage("Display", "HEY, I'LL OPEN THAT DOOR FOR YOU");
        textBox.SendMessage("SetNPC", gameObject);
        textActive = true;
    }

    public virtual void CanProgress()
    {
        canProgress = true;
    }
}
