/*
 * Scripted dialogue for one speaker, split into sections that each run their own set of lines.
 * Talk shows the section's first line, registers this object with the text box through SetNPC and
 * sets textActive. Update then walks progressCount through fixed values, sending each further line
 * to the text box and Shake to whoever is speaking, until it sends CloseBox. The section field
 * picks which script runs, and it goes up by one when section 0 ends and whenever AddSection is
 * received.
 */
using System;

using UnityEngine;

using System.Collections;

[Serializable]
public class Daniel : MonoBehaviour
{
    public GameObject textBox;

    public GameObject shovel;

    public GameObject josiah;

    public GameObject laura;

    /// <summary>
    /// Odd values are waiting states, since every branch that shows a line bumps the count to the
    /// next odd value. From 0, two accepted presses reach 2, and after that each accepted press
    /// reaches the next even value.
    /// </summary>
    public int progressCount;

    /// <summary>
    /// Set by CanProgress and cleared by each accepted space press, so a press counts only once per
    /// CanProgress call.
    /// </summary>
    public bool canProgress;

    public bool textActive;

    public bool hasShovel;

    public int section;

    public virtual void Update()
    {
        if (textActive)
        {
            if (Input.GetKeyDown("space") && canProgress)
            {
                progressCount++;
                canProgress = false;
            }

            if (section == 0)
            {
                if (progressCount == 2)
                {
                    textBox.SendMessage("Display", "DANIEL: KILL HER, JOSIAH");
                    StartCoroutine_Auto(Shake());
                    progressCount++;
                }
                else if (progressCount == 4)
                {
                    textBox.SendMessage("Display", "JOSIAH: HEY NOW, IF I LET GO SHE'LL RUN OFF");
                    josiah.SendMessage("Shake");
                    progressCount++;
                }
                else if (progressCount == 6)
                {
                    textBox.SendMessage("Display", "LAURA: NO NO, I WON'T, JUST PLEASE LET ME GO");
                    laura.SendMessage("Shake");
                    progressCount++;
                }
                else if (progressCount == 8)
                {
                    textBox.SendMessage("Display", "DANIEL: FUCK");
                    StartCoroutine_Auto(Shake());
                    progressCount++;
                }
                else if (progressCount == 10)
                {
                    textBox.SendMessage("Display", "JOSIAH: CALM DOWN, CHARLIE'S HERE NOW");
                    josiah.SendMessage("Shake");
                    progressCount++;
                }
                else if (progressCount == 12)
                {
                    textBox.SendMessage("Display", "DANIEL: CHARLIE, GO GET THAT SHOVEL");
                    shovel.SendMessage("CanGrab");
                    StartCoroutine_Auto(Shake());
                    progressCount++;
                }
                else if (progressCount == 14)
                {
                    // Unlike the other sections, the end of section 0 moves on to section 1, so
                    // the next Talk opens with section 1's line.
                    textBox.SendMessage("CloseBox");
                    textActive = false;
                    progressCount = 0;
                    section++;
                }
            }
            else if (section == 1)
            {
                // Section 1 shows no lines beyond Talk's own; two accepted presses close the box,
                // and section stays at 1.
                if (progressCount == 2)
                {
                    textBox.SendMessage("CloseBox");
                    textActive = false;
                    progressCount = 0;
                }
            }
            else if (section == 2)
            {
                if (progressCount == 2)
                {
                    textBox.SendMessage("Display", "DANIEL: KILL HER!!");
                    StartCoroutine_Auto(Shake());
                    progressCount++;
                }
                else if (progressCount == 4)
                {
                    textBox.SendMessage("CloseBox");
                    textActive = false;
                    progressCount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Talk does not reset progressCount; Update resets it whenever a section closes. With a
    /// section above 2 no line is shown, but the object is still registered and textActive is set.
    /// </summary>
    public virtual void Talk()
    {
        if (section == 0)
        {
            textBox.SendMessage("Display", "DANIEL: FUCK IT");
            StartCoroutine_Auto(Shake());
        }
        else if (section == 1)
        {
            textBox.SendMessage("Display", "DANIEL: GO GET THAT SHOVEL");
            StartCoroutine_Auto(Shake());
        }
        else if (section == 2)
        {
            textBox.SendMessage("Display", "DANIEL: WHAT ARE YOU WAITING FOR");
            StartCoroutine_Auto(Shake());
        }

        textBox.SendMessage("SetNPC", gameObject);
        textActive = true;
    }

    public virtual void CanProgress()
    {
        canProgress = true;
    }

    public virtual void AddSection()
    {
        section++;
    }

    /// <summary>
    /// Sets x to the fixed value 18.5 and then to 18 after 0.2 seconds, so the object ends at x 18
    /// wherever it started; y and z are kept.
    /// </summary>
    public virtual IEnumerator Shake()
    {
        Vector3 position = transform.position;
        position.x = 18.5f;
        transform.position = position;
        yield return new WaitForSeconds(0.2f);
        position = transform.position;
        position.x = 18;
        transform.position = position;
    }
}
