/*
 * Sends any collider tagged Tool back to the ToolReset point and stops it by zeroing its
 * Rigidbody2D velocity.
 */
using UnityEngine;

public class ResetTool : MonoBehaviour
{
    public Transform ToolReset;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Tool")
        {
            collision.transform.position = ToolReset.transform.position;

            collision.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }
}
