using UnityEngine;

public class MoveTest : MonoBehaviour
{
    GameObject[] movePositions;
    int maxlen;
    int currpos;

    // Start is called before the first frame update
    void Start()
    {
        movePositions = GameObject.FindGameObjectsWithTag("TestPosition");
        maxlen = movePositions.Length;
        currpos = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            currpos++;
            // Wraps to the first position after the last; with no tagged positions the index is
            // invalid.
            if (currpos == maxlen)
            {
                currpos = 0;
            }

            transform.position = movePositions[currpos].transform.position;
        }
    }
}
