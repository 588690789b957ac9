/*
 * Holds one block's x, y and z cell offset within a piece's shape.
 */
using UnityEngine;

public class FallBlockTypeShift
{
    public int iShiftX;
    public int iShiftY;
    public int iShiftZ;

    public FallBlockTypeShift(int iX, int iY, int iZ)
    {
        iShiftX = iX;
        iShiftY = iY;
        iShiftZ = iZ;
    }
}
