/*
 * Counts the trigger colliders tagged "Decal" that currently overlap this object, and exposes
 * whether any do: an enter adds one and an exit takes one away.
 */
using AdvancedInspector;
using UnityEngine;
using Utilities;

public class DecalDetection : MonoBehaviour
{
    [Inspect]
    private int numberOfDecalsDetected;

    [Inspect]
    public bool AnyDetected { get; private set; }

    private void OnTriggerEnter(Collider decalCol)
    {
        if (decalCol.transform.CompareTag("Decal"))
        {
            AnyDetected = true;
            numberOfDecalsDetected++;
        }
    }

    private void OnTriggerExit(Collider decalCol)
    {
        if (decalCol.transform.CompareTag("Decal"))
        {
            numberOfDecalsDetected--;
            // Uses <= so that an exit with no matching enter still clears the flag.
            if(numberOfDecalsDetected <= 0)
                AnyDetected = false;
        }
    }
}
