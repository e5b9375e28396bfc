/*
 * An NPC that wanders in single-axis hops around its starting point and can be talked to. Search
 * waits a random time and picks a target. It then sets moving, or sets returned when the target is
 * too far from originPoint or blocked. Update walks toward the target and starts a new Search on
 * arrival, and a returned flag also starts a new Search. While textActive is set, Update runs the
 * dialogue instead of movement, and closing the dialogue restarts the wander cycle.
 */
using System;

using UnityEngine;

using System.Collections;

[Serializable]
public class NPCadvanced : MonoBehaviour
{
    public GameObject textBox;

    public float speed;

    /// <summary>
    /// Recorded in Awake; every target is checked against it.
    /// </summary>
    public Vector3 originPoint;

    public Vector3 targetPoint;

    /// <summary>
    /// Both the upper bound of a single hop and the radius around originPoint that every target
    /// must stay inside.
    /// </summary>
    public float allowedDistance;

    public bool moving;

    /// <summary>
    /// Set by Search when it gives up; Update clears it and starts a fresh Search in the same
    /// frame, even during dialogue.
    /// </summary>
    public bool returned;

    public int progressCount;

    public bool canProgress;

    public bool textActive;

    public NPCadvanced()
    {
        speed = 5f;
        allowedDistance = 5;
    }

    public virtual void Awake()
    {
        originPoint = transform.position;
        StartCoroutine_Auto(Search());
    }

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
                textBox.SendMessage("Display", "...");
                progressCount++;
            }
            else if (progressCount == 4)
            {
                textBox.SendMessage("Display", "I DON'T ACTUALLY KNOW WHAT THAT MEANS.");
                progressCount++;
            }
            else if (progressCount == 6)
            {
                textBox.SendMessage("CloseBox");
                textActive = false;
                // Restarts wandering after the chat in place of any Search still under way, because
                // Search may have given up while textActive was set. A move under way goes on and
                // starts its own Search when it ends.
                StopAllCoroutines();
                returned = false;
                if (!moving)
                {
                    StartCoroutine_Auto(Search());
                }
                progressCount = 0;
            }
        }
        else
        {
            if (moving)
            {
                print("wut");
                float newX = Mathf.MoveTowards(transform.position.x, targetPoint.x, speed * Time.deltaTime);
                Vector3 position = transform.position;
                position.x = newX;
                transform.position = position;
                float newZ = Mathf.MoveTowards(transform.position.z, targetPoint.z, speed * Time.deltaTime);
                position = transform.position;
                position.z = newZ;
                transform.position = position;
                // Arrival needs exact equality, which MoveTowards gives once the remaining gap is
                // smaller than one frame's step.
                if (transform.position.x == targetPoint.x)
                {
                    if (transform.position.z == targetPoint.z)
                    {
                        StartCoroutine_Auto(Search());
                        moving = false;
                    }
                }
            }
        }

        if (returned)
        {
            StartCoroutine_Auto(Search());
            returned = false;
        }
    }

    public virtual void Talk()
    {
        textBox.SendMessage("Display", "I AM AN ADVANCED NPC");
        textBox.SendMessage("SetNPC", gameObject);
        textActive = true;
    }

    public virtual void CanProgress()
    {
        canProgress = true;
    }

    public virtual IEnumerator Search()
    {
        print("Start yield");
        // Random.Range with floats can return either end of its range, so the pause lasts from 2
        // to 7 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 7f));
        print("Finsh yield");
        float step = UnityEngine.Random.Range(0f, allowedDistance);
        // Ceil turns the range 0 to allowedDistance into whole steps; with the default of 5, a
        // draw of 2.3 gives a step of 3.
        step = Mathf.Ceil(step);
        float dir = UnityEngine.Random.Range(0f, 4f);
        // Ceil maps the range to 1 through 4, one per direction; a result of exactly 0 goes with 1.
        dir = Mathf.Ceil(dir);
        Vector3 rayDir = Vector3.zero;
        if (dir <= 1)
        {
            targetPoint = new Vector3(transform.position.x - step, transform.position.y, transform.position.z);
            rayDir = transform.TransformDirection(-Vector3.right);
        }

        if (dir == 2)
        {
            targetPoint = new Vector3(transform.position.x + step, transform.position.y, transform.position.z);
            rayDir = transform.TransformDirection(Vector3.right);
        }

        if (dir == 3)
        {
            targetPoint = new Vector3(transform.position.x, transform.position.y, transform.position.z + step);
            rayDir = transform.TransformDirection(Vector3.forward);
        }

        if (dir == 4)
        {
            targetPoint = new Vector3(transform.position.x, transform.position.y, transform.position.z - step);
            rayDir = transform.TransformDirection(-Vector3.forward);
        }

        // With origin x at 0, standing at x -3 and stepping 2 to the left gives a target at x -5.
        // That is a distance of 5, which is not under 5, so the hop is refused.
        float dist = Vector3.Distance(targetPoint, originPoint);
        if (dist >= allowedDistance)
        {
            print("returning...          Reason: Out of range");
            returned = true;
            yield break;
        }

        // The ray spans the step itself, so no solid collider on the way is walked through.
        if (Physics.Raycast(transform.position, rayDir, step))
        {
            print("returning...          Reason: Collision");
            returned = true;
            yield break;
        }

        // If a dialogue started during the wait, no move is set, and this Search ends without
        // setting returned.
        if (!textActive)
        {
            moving = true;
        }
    }
}
