/*
 * Pickup toggles whether this object follows playerPoint and sends Pickup to the player object on
 * every toggle, so the player's held state flips too. Consume sends Pickup once more and then
 * destroys the object.
 */
using System;

using UnityEngine;

[Serializable]
public class Key : MonoBehaviour
{
    public GameObject playerGO;

    public Transform playerPoint;

    public bool isHeld;

    public float speed;

    public Key()
    {
        speed = 5f;
    }

    /// <summary>
    /// Follows playerPoint only in x and z, each axis moving at most speed times the frame time, so
    /// y stays as it was set.
    /// </summary>
    public virtual void Update()
    {
        if (isHeld)
        {
            float newX = Mathf.MoveTowards(transform.position.x, playerPoint.position.x, speed * Time.deltaTime);
            Vector3 position = transform.position;
            position.x = newX;
            transform.position = position;
            float newZ = Mathf.MoveTowards(transform.position.z, playerPoint.position.z, speed * Time.deltaTime);
            position = transform.position;
            position.z = newZ;
            transform.position = position;
        }
    }

    public virtual void Pickup()
    {
        print("WAF");
        if (!isHeld)
        {
            isHeld = true;
            playerGO.SendMessage("Pickup", gameObject);
            // While held, the collider is a trigger, so it no longer blocks movement; dropping the
            // object makes it solid again.
            collider.isTrigger = true;
        }
        else if (isHeld)
        {
            isHeld = false;
            playerGO.SendMessage("Pickup", gameObject);
            collider.isTrigger = false;
        }
    }

    public virtual void Consume()
    {
        playerGO.SendMessage("Pickup", gameObject);
        Destroy(gameObject);
    }
}
