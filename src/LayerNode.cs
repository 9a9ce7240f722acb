/*
 * A repeating background segment whose startPoint and endPoint children mark where it joins its
 * neighbours. Init stores the offset, level data and camera, then calls the subclass hook.
 * SetAsFirst places the segment at the camera's left screen edge plus the offset, and SetBehind
 * chains it so its startPoint lands on another node's endPoint.
 */
using UnityEngine;

public class LayerNode : MonoBehaviour
{
    [SerializeField]
    private Transform startPoint;
    [SerializeField]
    private Transform endPoint;

    protected LevelDB levelDB;

    private Vector2 leftDownCorner;
    private Camera bgCamera;

    public void Init(Vector2 leftDownCorner, LevelDB levelDB, Camera bgCamera)
    {
        this.leftDownCorner = leftDownCorner;
        this.levelDB = levelDB;
        this.bgCamera = bgCamera;

        InitConcrete();
    }

    protected virtual void InitConcrete()
    {

    }

    public void SetAsFirst()
    {
        // Offset from startPoint to the pivot; adding it to a target point puts startPoint on that
        // target.
        Vector3 startToPivot = transform.position - startPoint.transform.position;
        // World point of the screen's bottom-left corner at depth 15 from the background camera;
        // only its x is used. Example: startPoint 2 units left of the pivot, edge x -8 and offset
        // x 1 put the pivot at -5, so startPoint sits at -7.
        Vector3 screenBottomLeft = bgCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 15f));

        startToPivot.x += screenBottomLeft.x + leftDownCorner.x;
        startToPivot.y += leftDownCorner.y;

        transform.position = startToPivot;
    }

    public void SetBehind(LayerNode otherLayer)
    {
        // Example: another node's endPoint at x 20, with startPoint 3 units left of this pivot,
        // puts the pivot at 23.
        Vector3 dist = otherLayer.endPoint.position + (transform.position - startPoint.transform.position);
        transform.position = dist;
    }

    public Vector3 GetEndPoint()
    {
        return endPoint.position;
    }
}
