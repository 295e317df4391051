/*
 * A timing minigame. A marker slides back and forth between LeftSide and RightSide, and pressing
 * the player's Jump button succeeds when the marker is within CorrectDistance of a randomly chosen
 * stop area.
 */
using UnityEngine;

public class MiniGameB : MiniGame
{
    public Sprite[] BarSprites;
    public Transform[] StoppingAreas;

    [HideInInspector] public Transform StopArea;

    Direction direction;

    [Range(0, 20)] public float Speed;

    public SpriteRenderer MainBar;
    public Transform MovingArea;

    public Transform LeftSide;
    public Transform RightSide;

    public float CorrectDistance;

    public override void Play(Module module)
    {
        base.Play(module);

        direction = (Direction)Random.Range(0, 2);

        // One index from 0 to 2 picks both the bar sprite and its stop area, so BarSprites and
        // StoppingAreas need three entries in matching order.
        int rndSprite = UnityEngine.Random.Range(0, 3);

        MainBar.sprite = BarSprites[rndSprite];
        StopArea = StoppingAreas[rndSprite];

        MovingArea.localPosition = Vector3.zero;
    }
    public override void Update()
    {
        base.Update();
        if (minigameDurationCount <= 0)
            return;

        switch (direction)
        {
            case Direction.Left:
                MovingArea.position += new Vector3(Speed * -1, 0, 0) * Time.deltaTime;
                break;
            case Direction.Right:
                MovingArea.position += new Vector3(Speed, 0, 0) * Time.deltaTime;
                break;
        }

        // The marker can pass a side by one frame's movement before it turns back.
        if (MovingArea.position.x > RightSide.position.x)
            direction = Direction.Left;

        else if (MovingArea.position.x < LeftSide.position.x)
            direction = Direction.Right;

        // Z is dropped so only the x/y distance counts. With CorrectDistance 0.5, a gap of 0.3
        // succeeds and a gap of 0.6 fails.
        Vector3 MovingAreaCentre = new Vector3(MovingArea.position.x, MovingArea.position.y, 0);
        Vector3 StopAreaCentre = new Vector3(StopArea.position.x, StopArea.position.y, 0);

        Debug.Log(Vector3.Distance(MovingAreaCentre, StopAreaCentre));

        if (Input.GetButtonDown("Jump" + ((int)module.Core.Player.Player + 1)))
        {
            module.MinigameResult(Vector3.Distance(MovingAreaCentre, StopAreaCentre) < CorrectDistance);
            gameObject.SetActive(false);
            ExitMinigame();
        }
    }
}
