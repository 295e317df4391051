/*
 * Keeps a RoomController's Players and Tools collections in step with this trigger: objects tagged
 * Player or Tool are added on entry and removed on exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionHandler : MonoBehaviour
{
    public RoomController RoomController;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
            RoomController.Players.Add(collision.gameObject);

        if (collision.tag == "Tool")
            RoomController.Tools.Add(collision.gameObject);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
            RoomController.Players.Remove(collision.gameObject);

        if (collision.tag == "Tool")
            RoomController.Tools.Remove(collision.gameObject);
    }
}
