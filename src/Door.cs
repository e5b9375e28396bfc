using System;

using UnityEngine;

/// <summary>
/// Sends ToInside to the object tagged Global whenever something tagged Player enters this trigger.
/// </summary>
[Serializable]
public class Door : MonoBehaviour
{
    public Player playerScript;

    public GameObject global;

    public virtual void Awake()
    {
        // Needs an object tagged Global at load. Without one, global is null and OnTriggerEnter
        // fails.
        global = GameObject.FindWithTag("Global");
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            global.SendMessage("ToInside");
        }
    }

    /// <summary>
    /// "Open" makes the door a trigger that the player can walk into; "Shut" makes it solid again.
    /// </summary>
    public virtual void OpenShut(string state)
    {
        collider.isTrigger = state == "Open";
    }
}
