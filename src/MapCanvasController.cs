using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The radar map. Keeps one icon (a UI Image under this object) for each enabled MapMarker and
/// places it each frame at the marker's offset from playerTransform on the ground plane, so that
/// radarDistance world units reach mapRadius map units. Markers farther than radarDistance are
/// hidden unless set to always show.
/// </summary>
public class MapCanvasController : MonoBehaviour
{
    public Transform playerTransform;
    public float radarDistance = 50f;
    /// <summary>
    /// Map units from the centre to the edge, where a marker radarDistance away is drawn.
    /// </summary>
    public float mapRadius = 100f;

    List<MapMarker> markers = new List<MapMarker>();
    List<Image> icons = new List<Image>();

    void LateUpdate()
    {
        if (!playerTransform)
        {
            return;
        }
        MapMarker[] found = FindObjectsOfType<MapMarker>();

        // Icons of destroyed markers go; those of markers on inactive objects are hidden.
        for (int i = markers.Count - 1; i >= 0; i--)
        {
            if (!markers[i])
            {
                Destroy(icons[i].gameObject);
                markers.RemoveAt(i);
                icons.RemoveAt(i);
            }
            else if (System.Array.IndexOf(found, markers[i]) < 0 || !markers[i].enabled)
            {
                icons[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < found.Length; i++)
        {
            MapMarker marker = found[i];
            if (!marker.enabled)
            {
                continue;
            }
            int n = markers.IndexOf(marker);
            if (n < 0)
            {
                GameObject icon = new GameObject(marker.name + "Marker");
                icon.transform.SetParent(transform, false);
                Image image = icon.AddComponent<Image>();
                image.sprite = marker.markerSprite;
                markers.Add(marker);
                icons.Add(image);
                n = markers.Count - 1;
            }

            Vector3 offset = marker.transform.position - playerTransform.position;
            Vector2 ground = new Vector2(offset.x, offset.z);
            bool far = ground.magnitude > radarDistance;
            bool show = marker.isActive && !marker.Hidden && (!far || marker.ShowAlways);
            if (show)
            {
                if (far)
                {
                    ground = ground.normalized * radarDistance;
                }
                ground *= mapRadius / radarDistance;
                icons[n].transform.localPosition = new Vector3(ground.x, ground.y, 0);
            }
            icons[n].gameObject.SetActive(show);
        }
    }
}
