using AdvancedInspector;
using UnityEngine;
using Utilities;

/// <summary>
/// Counts overlapping "Decal" triggers so the flag stays set until the last one is left, not the
/// first.
/// </summary>
public class DecalDetection : MonoBehaviour
{
    [Inspect]
    private int numberOnDecalsDetected;

    [Inspect]
    public bool AnyDectected { get; private set; }

    private void OnTriggerEnter(Collider decalCol)
    {
        if (decalCol.transform.CompareTag("Decal"))
        {
            AnyDectected = true;
            numberOnDecalsDetected++;
        }
    }

    private void OnTriggerExit(Collider decalCol)
    {
        if (decalCol.transform.CompareTag("Decal"))
        {
            numberOnDecalsDetected--;
            // Uses <= so an exit without a matching enter still clears the flag.
            if(numberOnDecalsDetected <= 0)
                AnyDectected = false;
        }
    }
}
