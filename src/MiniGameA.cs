/*
 * A button-mashing minigame. One of three buttons is shown, and the player must press it a random
 * number of times, never pausing longer than KeyPressPermanenceTime, before the base timer runs
 * out.
 */
using UnityEngine;
using TMPro;

public class MiniGameA : MiniGame
{
    public Sprite[] Sprites;
    [HideInInspector] public bool Waiting;
    [HideInInspector] public string InputToPress;
    [Range(0, 2)] public float KeyPressPermanenceTime;
    [Range(1, 5)] public int MinTimes;
    [Range(1, 5)] public int MaxTimes;
    int ButtonPressions;
    int timesToPress;

    float timePassed;

    public SpriteRenderer KeyToPress;
    public TextMeshPro TextMesh;

    public override void Play(Module module)
    {
        base.Play(module);

        timePassed = 0;
        Waiting = true;
        InputToPress = "";
        ButtonPressions = 0;
        // The integer Random.Range excludes its upper bound, hence MaxTimes + 1.
        timesToPress = UnityEngine.Random.Range(MinTimes, MaxTimes + 1);
        // For timesToPress 3 the label starts at X3 and counts down with each press.
        TextMesh.text = "X" + (timesToPress).ToString();
    }

    public override void Update()
    {
        base.Update();
        // The base class may already have ended the game on timeout, so returning here stops a
        // second result from being reported.
        if (minigameDurationCount <= 0)
            return;

        // In this class Waiting is set true only in Play, so one prompt is drawn per game. Sprite
        // indices 0, 1 and 2 map to the current player's Jump, Catch and Square buttons.
        if (Waiting)
        {
            int rndSpriteIndex = UnityEngine.Random.Range(0, Sprites.Length);
            KeyToPress.gameObject.SetActive(true);
            KeyToPress.sprite = Sprites[rndSpriteIndex];

            switch (rndSpriteIndex)
            {
                case 0:
                    InputToPress = "Jump" + ((int)module.Core.Player.Player + 1);
                    break;
                case 1:
                    InputToPress = "Catch" + ((int)module.Core.Player.Player + 1);
                    break;
                case 2:
                    InputToPress = "Square" + ((int)module.Core.Player.Player + 1);
                    break;
            }
            timePassed = 0;
            Waiting = false;
        }

        else if (Input.GetButtonDown(InputToPress))
        {
            ButtonPressions++;
            TextMesh.text = "X" + (timesToPress - ButtonPressions).ToString(); 
            // With timesToPress 3, presses show X2, X1 and X0, and the third press reports
            // success.
            if (ButtonPressions >= timesToPress)
            {
                Waiting = false;
                module.MinigameResult(true);
                gameObject.SetActive(false);
                ExitMinigame();
            }
            else
            {
                // Each correct press restarts the gap timer.
                timePassed = 0;
            }
        }
        else
        {
            // Going KeyPressPermanenceTime seconds without a press fails the game.
            timePassed += Time.deltaTime;
            if (timePassed >= KeyPressPermanenceTime)
            {
                Waiting = false;
                module.MinigameResult(false);
                gameObject.SetActive(false);
                ExitMinigame();
            }
        }
    }
}
