/*
 * Keeps an orthographic camera centred between two player transforms and zooms it out as they move
 * apart.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{
    Camera self;
    public Transform P1, P2;   
    void Start()
    {
        self = gameObject.GetComponent<Camera>();
    }

    void Update()
    {
        Vector3 centerPos = (P1.position + P2.position) / 2;
        centerPos = new Vector3(centerPos.x, centerPos.y, this.transform.position.z);
        this.transform.position = Vector3.Lerp(this.transform.position, centerPos, Time.deltaTime * 10);

        // The size is 0.4 of the players' distance clamped to 10–17: 30 units apart gives 12, and
        // 50 apart gives 20, clamped to 17.
        float dist = Vector3.Distance(P1.position, P2.position) * 0.4f;
        dist = Mathf.Clamp(dist, 10, 17);
        self.orthographicSize = dist;
    }
}
