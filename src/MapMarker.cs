using UnityEngine;

/// <summary>
/// Puts this object on the radar map, where MapCanvasController draws its icon. The icon shows
/// only while isActive, and not after NeedToHide until AlwaysShow or until the object is enabled
/// again.
/// </summary>
public class MapMarker : MonoBehaviour
{
    public Sprite markerSprite;
    public bool isActive = true;

    public bool Hidden { get; private set; }
    public bool ShowAlways { get; private set; }

    void OnEnable()
    {
        Hidden = false;
    }

    public void NeedToHide()
    {
        Hidden = true;
        ShowAlways = false;
    }

    /// <summary>
    /// Shown whatever the distance; past radarDistance the icon sits on the map's edge.
    /// </summary>
    public void AlwaysShow()
    {
        Hidden = false;
        ShowAlways = true;
    }
}
