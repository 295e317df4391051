/*
 * Shows which player this object is by putting P1Sprite or P2Sprite on playerIndicator's
 * SpriteRenderer at start; other scripts read Player to choose their input names.
 */
using UnityEngine;

public class PlayerSelector : MonoBehaviour
{
    public P Player;
    public Sprite P1Sprite;
    public Sprite P2Sprite;
    public GameObject playerIndicator;
    // Start is called before the first frame update
    void Start()
    {
        switch (Player)
        {
            case P.one:
                playerIndicator.GetComponent<SpriteRenderer>().sprite = P1Sprite;
                break;
            case P.two:
                playerIndicator.GetComponent<SpriteRenderer>().sprite = P2Sprite;
                break;
        }
    }
}
