/*
 * Holds two players' counts and points; ClearCount and ClearPoint each reset one pair.
 */
using UnityEngine;

public struct LocalMulti
{
    public int countP1;
    public int countP2;
    public int pointP1;
    public int pointP2;

    public void ClearCount()
    {
        countP1 = 0;
        countP2 = 0;
    }

    public void ClearPoint()
    {
        pointP1 = 0;
        pointP2 = 0;
    }
}
