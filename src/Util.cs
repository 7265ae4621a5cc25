/*
 * Gathers pointer input. GetInputDown reports each current touch with its finger id, falling back
 * to one mouse entry with index -1. NoTouch is true only when neither the left mouse button nor
 * any touch is held. GetTouchPosition projects the mouse position onto a plane of constant z.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputInfo
{
    public Vector2 Position;
    /// <summary>
    /// -1 marks the mouse entry, used when there are no touches.
    /// </summary>
    public int InputIndex = -1;
}
public class Util
{
    
    //returns one entry per touch, or a single mouse entry if there are no touches
    public static List<InputInfo> GetInputDown()
    {
        List<InputInfo> listPositions = new List<InputInfo>();
        Touch[] touches = Input.touches;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = touches[i];
            InputInfo Info = new InputInfo();
            Info.Position = touch.position;
            Info.InputIndex = touch.fingerId;
            listPositions.Add(Info);
        }
        if (listPositions.Count == 0)//mouse
        {
            InputInfo Info = new InputInfo();
            Info.Position = Input.mousePosition;
            Info.InputIndex = -1;
            listPositions.Add(Info);
        }

        return listPositions;
    }


    public static bool NoTouch()
    {
        if (Input.GetMouseButton(0)) return false;
        if (Input.touchCount > 0) return false;
        return true;
    }

    public static Vector3 GetTouchPosition(float z)
    {
        
        // The plane through (0, 0, z) facing the camera holds every point at that z, and the ray's
        // hit distance gives the world point on it.
        Plane XYplane = new Plane(new Vector3(0, 0, -1), new Vector3(0, 0, z));
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float dist;
        XYplane.Raycast(ray, out dist);
        return ray.GetPoint(dist);
    }
}
