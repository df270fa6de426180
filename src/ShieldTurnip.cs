/*
 * Circles the object at radiusOffset around the centre object, starting at the offset angle.
 */
using UnityEngine;

public class ShieldTurnip : MonoBehaviour
{
    public GameObject centerObject;
    public float speed = 2f;
    public float radiusOffset = 1f;
    /// <summary>
    /// Sign of the turning; the default of -1 turns clockwise.
    /// </summary>
    public float direction = -1f;
    public float offset;
    private float angle = 0;
    private Vector3 centerObjectPosition;

    private void Start()
    {
        // The centre is read once, so the orbit does not follow a centre object that moves later.
        centerObjectPosition = centerObject.transform.position;
        angle = offset;
    }

    void Update()
    {
        // offset is the start angle; the angle then turns at speed radians a second.
        angle += Time.deltaTime * direction * speed;
        float x = Mathf.Cos(angle) * radiusOffset;
        float y = Mathf.Sin(angle) * radiusOffset;
        transform.position = new Vector3(centerObjectPosition.x + x, centerObjectPosition.y + y, 0);
    }
}
