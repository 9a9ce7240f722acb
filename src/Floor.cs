/*
 * Places floor tiles end to end. SetAsFirst moves a tile so its startPoint sits on leftDownCorner,
 * and SetBehind moves it so its startPoint sits on the previous tile's endPoint.
 */
using UnityEngine;
using static CommonExtensions;

public class Floor : MonoBehaviour {
    
    [SerializeField]
    private Transform startPoint;
    [SerializeField]
    private Transform endPoint;

    private Vector2 leftDownCorner;


    public void Init(Vector2 leftDownCorner) {
        this.leftDownCorner = leftDownCorner;
    }

    public void SetAsFirst() {
        // Example: transform (0,0), startPoint (-2,1) and corner (-8,-4) give an offset of (2,-1)
        // and a result of (-6,-5), which puts startPoint at (-8,-4).
        Vector3 offSet = this.transform.position - startPoint.transform.position;
        offSet.y += leftDownCorner.y;
        offSet.x += leftDownCorner.x;
        this.transform.position = offSet;
    }

    public void SetBehind(Floor floor) {
        Vector3 position = floor.endPoint.position + (this.transform.position - startPoint.transform.position);
        this.transform.position = position;
    }

    public float GetEndPoint() {
        return endPoint.position.x;
    }


}
