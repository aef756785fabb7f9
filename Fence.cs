/*
 * Declares an empty component that has no fields or behaviour of its own.
 */
using AdvancedInspector;
using UnityEngine;

public class Fence : MonoBehaviour
{
}
