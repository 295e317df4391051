using UnityEngine;

public class SliderWinBar : MonoBehaviour
{
    public GameObject A, B;

    public GameMgr GameManager;
    private float timeToWin;
    private float currentTime;
    private float barX;
    // Start is called before the first frame update
    void Start()
    {
        // This copy of the default is not used by Update.
        timeToWin = GameManager.TimeToWinDefault;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime = GameManager.timeToWin;
        // Lerp clamps its factor to 0..1, so GameManager.timeToWin is expected as a fraction: 0
        // puts the bar at A, 1 at B, 0.5 halfway.
        transform.position = Vector3.Lerp(A.transform.position, B.transform.position, currentTime);
    }
}
