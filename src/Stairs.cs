/*
 * Puts a player on the stairs while it stays in the trigger and holds Jump, but not while
 * UnstoppableJump shows the button is still held from a jump; leaving the trigger clears OnStairs.
 */
using UnityEngine;

public class Stairs : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            P player = collision.gameObject.GetComponent<PlayerSelector>().Player;
            PlayerController PC = collision.gameObject.GetComponent<PlayerController>();
            if (Input.GetButton("Jump" + ((int)player + 1)) && !PC.UnstoppableJump)
            {
                PC.OnStairs = true;
                // Dropping horizontal velocity and ending the jump lets StairsUpdate freeze Y on
                // the next Update.
                PC.rb2d.velocity = new Vector2(0, PC.rb2d.velocity.y);
                PC.isJumping = false;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            collision.gameObject.GetComponent<PlayerController>().OnStairs = false;
        }
    }
}
