using UnityEngine;

/// <summary>
/// The guard's marker on the map: sprite 0 casual, sprite 1 alert.
/// </summary>
public class MapMarker : MonoBehaviour
{
    public SpriteRenderer Marker;
    public Sprite[] MarkerSprites;

    public void FncChangeMarkerSprite(int spriteId)
    {
        Marker.sprite = MarkerSprites[spriteId];
    }
}
