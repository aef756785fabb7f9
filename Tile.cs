/*
 * Each tile holds a list of layers with the top layer first. DigAway removes the top layer if it
 * can be dug, raises onDug, and moves the dust effect to the new top layer, tinting it with that
 * layer's material colour. In the editor, OnValidate stacks the layers below the tile.
 */
using System.Collections.Generic;
using AdvancedInspector;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using Utilities;

public class Tile : MonoBehaviour
{
    public const float TileSize = 1f;
    public const float TileSizeHalf = 0.5f;
    
    public TileEvent onDug = new TileEvent();

    /// <summary>
    /// Index 0 is the top layer, the one that DigAway removes.
    /// </summary>
    [Expandable(false)] public List<TileLayer> layers;

    /// <summary>
    /// The top face is the top layer's centre plus half a layer height. This needs at least one
    /// layer.
    /// </summary>
    public Vector3 TopPosition => layers[0].transform.position + Vector3.up * TileLayer.LayerHeight / 2f;
    public ParticleSystem digEffect;

    /// <summary>
    /// Locked tiles are left out of TileUtility.Tiles, so the dog and walkers never find them.
    /// </summary>
    public bool locked;
    
    public void Start()
    {
        UpdateDigEffect();
    }

    [UsedImplicitly]
    public void OnValidate()
    {
        if (Application.isPlaying)
            return;
        
        // Layer i is centred (i + 0.5) * 0.1 below the tile: layer 0 at -0.05, layer 1 at -0.15.
        for (var i = 0; i < layers.Count; i++)
            layers[i].transform.SetPositionAndRotation(transform.position + Vector3.down * TileLayer.LayerHeight * (i+0.5f), Quaternion.identity);
    }

    public bool DigAway()
    {
        if (layers.Count == 0)
            return false;

        var layer = layers[0];
        if (!layer.canDig)
            return false;
        
        // Raised before the layer is removed, so listeners still see it in the list.
        onDug.Invoke(this);

        layers.Remove(layer);
        layer.DigAway();
        
        UpdateDigEffect();
        
        return true;
    }

    private void UpdateDigEffect()
    {
        if (!digEffect)
            return;
        
        // With no layers left, the effect stays where it last was.
        if (layers.Count == 0)
            return;

        var layer = layers[0];
        digEffect.transform.position = layer.transform.position;
        var main = digEffect.main;
        main.startColor = layer.GetComponent<MeshRenderer>().sharedMaterial.color;
    }

    public void StopDigging()
    {
        var newEmission = digEffect.emission;
        newEmission.enabled = false;
    }

    public void StartDigging()
    {
        if (layers.Count == 0)
            return;

        var newEmission = digEffect.emission;
        newEmission.enabled = true;
    }
}

/// <summary>
/// A concrete subclass lets Unity serialize the generic event.
/// </summary>
public class TileEvent : UnityEvent<Tile>
{}

public class TileLayer : MonoBehaviour
{
    public const float LayerHeight = 0.1f;
    public bool canDig = true;
    
    public void DigAway()
    {
        Destroy(gameObject);
    }
}
