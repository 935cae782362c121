/*
 * Places copies of the block prefab evenly around a circle of radius map_Radian, centred on the
 * world origin in the XY plane, once at Start, and parents each copy under blockParent.
 */
using UnityEngine;

public class MapCreator : MonoBehaviour
{
    [SerializeField] private GameObject block;
    [SerializeField] private Transform blockParent;

    public float map_Radian;
    public float map_Gap;

    private int blockCount;

    // Start is called before the first frame update
    void Start()
    {
        SetBlocks();
    }

    void SetBlocks()
    {
        // The block count is 360 divided by the gap, truncated. For example, a gap of 30 gives 12
        // blocks.
        blockCount = (int)(360 / map_Gap);

        for (int i = 0; i < blockCount; i++)
        {
            GameObject tmp = Instantiate(block, SetBlockPosition(i), transform.rotation);
            tmp.transform.parent = blockParent;
        }
    }

    Vector3 SetBlockPosition(int count)
    {
        // The angle is in degrees from the +X axis. For example, index 3 with a gap of 30 gives
        // 90°, so the block sits at (0, map_Radian, 0).
        float degree = map_Gap * count;
        
        return new Vector3(
            map_Radian * Mathf.Cos((degree) * Mathf.Deg2Rad), 
            map_Radian * Mathf.Sin((degree) * Mathf.Deg2Rad), 
            0);
    }
}
