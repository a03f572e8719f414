/*
 * Lays a grid of sample points over a rectangle in the XZ plane and tags each as the center point,
 * near the center or outside. Random or nearest points can then be picked by tag. Awake builds the
 * grid once, and in play mode drops the points that a NavMesh raycast from the center rejects.
 * RandomQuery filters by tag bits, and QueryIndex finds the closest point.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomPoints : MonoBehaviour
{
    /// <summary>
    /// Values are bit flags, so tags combine with OR, and All = 7 matches all three.
    /// </summary>
    public enum PointTag : int
    {
        CenterPoint = 1,
        CenterArea = 1 << 1,
        OutSide = 1 << 2,
        All = 7,
    }
    public class Point
    {
        public uint pointTag;
        public Vector3 Pos;
    }


    public int CenterPosX = 0;      //被强制定义为中心点的坐标
    public int CenterPosY = 0;      //被强制定义为中心点的坐标
    [Range(0f, 10f)] public float CenterRadius = 0;


    [Range(1f, 10f)]
    public float Width = 1;
    [Range(1f, 10f)]
    public float Height = 1;
    [Range(1f, 10f)]
    public int WidthTileNum = 1;
    [Range(1f, 10f)]
    public int HeightTileNum = 1;
    public Vector2 Offset = Vector2.zero;

    protected List<Point> mPoints = new List<Point>();

    public List<Point> Points { get { return mPoints; } }



    private void Awake()
    {
        ResetPoints();
    }

    /// <summary>
    /// Makes (WidthTileNum + 1) × (HeightTileNum + 1) points, spaced Width / WidthTileNum by Height
    /// / HeightTileNum from the lower-left corner of a rectangle centered on Offset. For example,
    /// Width 4 with 2 tiles gives x = -2, 0, 2. Points are appended, so the list should start
    /// empty.
    /// </summary>
    protected void ResetPoints()
    {
        float diff_x = Width / WidthTileNum;
        float diff_y = Height / HeightTileNum;

        // Clamping writes back to the fields, so the center lands on a grid node.
        CenterPosX = Mathf.Clamp(CenterPosX, 0, WidthTileNum);
        CenterPosY = Mathf.Clamp(CenterPosY, 0, HeightTileNum);

        Vector2 leftDown = new Vector2(-Width / 2, -Height / 2) + Offset;

        for (int i = 0; i <= WidthTileNum; i++)
        {
            for (int j = 0; j <= HeightTileNum; j++)
            {
                Vector3 pos = new Vector3(leftDown.x + i * diff_x, 0, leftDown.y + j * diff_y);
                if (i == CenterPosX && j == CenterPosY)
                {
                    Add(pos, (uint)PointTag.CenterPoint);
                }
                else
                {
                    // Distance is measured in world units from the center node, so CenterRadius 2
                    // with 2-unit spacing takes the four side neighbours but not the diagonals,
                    // which are about 2.83 away.
                    float dist = Mathf.Sqrt(Mathf.Pow((i - CenterPosX) * diff_x, 2) + Mathf.Pow((j - CenterPosY) * diff_y, 2));
                    if (dist <= CenterRadius)
                    {
                        Add(pos, (uint)PointTag.CenterArea);
                    }
                    else
                    {
                        Add(pos, (uint)PointTag.OutSide);
                    }
                }
            }
        }

        if (Application.isPlaying)
        {
            // RandomQuery(1) can return only the single CenterPoint, so this is the center node's
            // position.
            Vector3 center = mPoints[RandomQuery(1)].Pos;
            for (int i = 0; i < mPoints.Count; i++)
            {
                NavMeshHit hit;
                NavMesh.Raycast(center, mPoints[i].Pos, out hit, -1);
                // Points whose raycast from the center reports mask 0 are dropped; stepping i back
                // after RemoveAt keeps the point that shifted into slot i from being skipped.
                if (0 == hit.mask) { mPoints.RemoveAt(i); --i; }
            }
        }
    }

    public void Add(Vector3 pos, uint pointTag)
    {
        Point point = new Point();
        point.Pos = pos;
        point.pointTag = pointTag;
        mPoints.Add(point);
    }

    /// <summary>
    /// Returns the index of the point closest to pos by squared distance; on a tie the earlier
    /// index wins.
    /// </summary>
    public int QueryIndex(Vector3 pos)
    {
        float minValue = float.MaxValue;
        float value = 0;
        int index = 0;

        for (int i = 0; i < mPoints.Count; i++)
        {
            value = (mPoints[i].Pos - pos).sqrMagnitude;
            if (value < minValue)
            {
                index = i;
                minValue = value;
            }
        }

        return index;
    }

    /// <summary>
    /// Collects the indices whose tag shares a bit with pointTag and returns one of them, chosen
    /// uniformly.
    /// </summary>
    public int RandomQuery(uint pointTag = (uint)PointTag.All)
    {
        int index = 0;
        List<int> validPonitsIndex = new List<int>();

        for (int i = 0; i < mPoints.Count; i++)
        {
            if ((mPoints[i].pointTag & pointTag) != 0)
            {
                validPonitsIndex.Add(i);
            }
        }

        // With no match it logs and returns 0, as QueryIndex does for an empty list.
        if (validPonitsIndex.Count == 0)
        {
            Debug.LogError("没有可用点！");
            return index;
        }

        index = UnityEngine.Random.Range(0, validPonitsIndex.Count);
        index = validPonitsIndex[index];

        return index;
    }
}
