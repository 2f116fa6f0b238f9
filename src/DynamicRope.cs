/*
 * Each frame the line renderer's two points are set to the origin and target positions, then a box
 * collider on the line renderer's object is sized, centred and rotated to cover that segment;
 * Start must fetch the collider first.
 */
using UnityEngine;

public class DynamicRope : MonoBehaviour {
    public Transform origin;
    public Transform target;
    public LineRenderer lineRender;
    BoxCollider2D col;
    Vector3 startPos;
    Vector3 endPos;

    void Start () {
        col = lineRender.GetComponent<BoxCollider2D>();
    }
    
    void Update () {
        startPos = origin.position;
        endPos = target.position;
        lineRender.SetPosition(0, startPos);
        lineRender.SetPosition(1, endPos);

        addColliderToLine();
    }

    void addColliderToLine(){
        col.transform.parent = lineRender.transform;
        // The collider is three times the drawn end width, so it is thicker than the visible line.
        float lineWidth = Mathf.Abs(lineRender.endWidth) * 3;
        float lineLength = Mathf.Abs(Vector3.Distance(startPos, endPos));
        col.size = new Vector3(lineLength, lineWidth, 1);

        Vector3 midPoint = (startPos + endPos) / 2;
        col.transform.position = midPoint;

        // For start (2,2) and end (0,0) the difference is (2,2), giving a 45 degree rotation.
        Vector3 difference = startPos - endPos;
        float angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        col.transform.eulerAngles = new Vector3(0, 0, angle);
    }
}
