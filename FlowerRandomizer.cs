/*
 * At start, shifts the object up to 0.4 units from its parent's origin on x and z, mirrors its
 * sprite half the time, and keeps it active with probability spawnChance.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class FlowerRandomizer : MonoBehaviour
{
    readonly float spawnChance = 0.5f;

    public void Start()
    {
        transform.localPosition = new Vector3(UnityEngine.Random.Range(-0.4f,0.4f),0,UnityEngine.Random.Range(-0.4f,0.4f));
        var sprite = GetComponent<SpriteRenderer>();
        if(sprite)
            sprite.flipX = UnityEngine.Random.value < 0.5f;
        
        gameObject.SetActive(UnityEngine.Random.value < spawnChance);
    }
}
