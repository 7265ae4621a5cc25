/*
 * Scales a width by a fixed multiplier chosen by the first of six name fragments found in the
 * name; any other name returns the width unchanged.
 */
using UnityEngine;

public class TextureOverlap
{
    public static float FindOverlap(string name, float width)
    {
        //com04, com05, ind04, ind05, res04, and res05
        float overlapMul = 1;
        if (name.Contains("/com04"))
            overlapMul = 1.0433735f;
        else if (name.Contains("/com05"))
            overlapMul = 1.2f;
        else if (name.Contains("/ind04"))
            overlapMul = 1.1180723f;
        else if (name.Contains("/ind05"))
            overlapMul = 1.166265f;
        else if (name.Contains("/res04"))
            overlapMul = 1.0481927f;
        else if (name.Contains("/res05"))
            overlapMul = 1.3204819f;
        // Example: a name containing "/com05" with width 10 returns 12.
        return width * overlapMul;

        
    }

}
