/*
 * An empty component: Update and Pickup accept calls but do nothing.
 */
using System;

using UnityEngine;

[Serializable]
public class Inventory : MonoBehaviour
{
    public virtual void Update()
    {
    }

    public virtual void Pickup(GameObject go)
    {
    }
}
