using UnityEngine;

/// <summary>
/// Circles the position the center object had at start; later moves of the center are not followed.
/// </summary>
public class ShieldTurnip : MonoBehaviour
{
    public GameObject centerObject;
    public float speed = 2f;
    public float radiusOffset = 1f;
    public float direction = -1f;
    public float offset;
    private float angle = 0;
    private Vector3 centerObjectPosition;

    private void Start()
    {
        centerObjectPosition = centerObject.transform.position;
    }

    void Update()
    {
        // offset is taken off every frame's deltaTime, so a nonzero offset changes the angular
        // speed rather than the start angle.
        angle += (Time.deltaTime - offset) * direction * speed;
        float x = Mathf.Cos(angle) * radiusOffset;
        float y = Mathf.Sin(angle) * radiusOffset;
        transform.position = new Vector3(centerObjectPosition.x + x, centerObjectPosition.y + y, 0);
    }
}
