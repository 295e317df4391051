using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Players enter a random arrow pattern of PatternLenght steps; any wrong arrow fails at once.
/// </summary>
public class MiniGameC : MiniGame
{
    //Scegliere la lunghezza del pattern
    public int PatternLenght = 3;
    //Lista degli oggetti dove bisogna renderizzare 
    public List<Transform> spritesRenderPattern;
    public Sprite Top;
    public Sprite Bot;
    public Sprite Left;
    public Sprite Right;
    //array di enum 
    public int[] directions;
    

    public string[] inputsToPress;

    //booleane di supporto
    bool Check;
    int currButton;
    bool arrowPressed;
    public override void Play(Module module)    //inizializza l'array di enum e la durata
    {
        base.Play(module);

        inputsToPress = new string[PatternLenght];
        directions = new int[PatternLenght];
        Check = false;
        currButton = 0;

        // spritesRenderPattern needs at least PatternLenght entries.
        for (int i = 0; i < PatternLenght; ++i)
        {
            Sprite sprite = null;
            int rndSpriteIndex = UnityEngine.Random.Range(0, 4);

            string ArrowDir = UnityEngine.Random.Range(0, 2) == 0 ? "ArrowH" : "ArrowV";
            // A positive axis is Bot or Right and a negative one Top or Left, matching the checks
            // in Update.
            int Direction = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
            if (ArrowDir == "ArrowV")  //Controllo se il giocatore deve premere su,giù,destra,sinistra
            {
                sprite = Direction == -1 ? Top : Bot;
            }
            else
            {
                sprite = Direction == -1 ? Left : Right;
            }
            spritesRenderPattern[i].GetComponent<SpriteRenderer>().sprite = sprite;
            inputsToPress[i] = ArrowDir + ((int)module.Core.Player.Player + 1);
            Debug.Log(inputsToPress[i] + " - " + ArrowDir + ((int)module.Core.Player.Player + 1));
            directions[i] = Direction;
        }

    }

    public override void Update()
    {
        base.Update();
        if (minigameDurationCount <= 0)
            return;

        // currButton can only pass the end after this frame's advance, which is caught below
        // before the next read.
        Debug.Log(inputsToPress[currButton]);
        //con un not negato metto a true o false la condizione per vedere se ci sono pressioni di arrow 
        //il blocco if mette in condizione il blocco else if altrimenti si salta direttamente al blocco else
        //questo innesto serve a evitare un comparazione infinita
        if ((Input.GetAxis(inputsToPress[currButton]) > .9f && directions[currButton] > 0
             || Input.GetAxis(inputsToPress[currButton]) < -.9f && directions[currButton] < 0) && !arrowPressed)   //controllo degli input 
        {
            arrowPressed = true;    //metto a true la variabile di controllo per la freccia premuta
            currButton++;
        }
        else if (!arrowPressed) //ricordarsi di mettere il not negato perchè è il blocco else if ad essere condizionato
        {   // Il blocco else entra in condizione di false per via dell'innesto if (arrowpressed)

            // lo scopo del blocco else è quello di scorrere tutti i tasti e controllare se ci sono input che non corrispondono 
            // cioè sbagli.
            for (int j = 0; j < 2; j++)
            {
                string arrow = j == 0 ? "ArrowH" : "ArrowV";
                arrow += (int)module.Core.Player.Player + 1;

                if (Input.GetAxis(arrow) > .9f || Input.GetAxis(arrow) < -.9f)
                {
                    module.MinigameResult(false);
                    gameObject.SetActive(false);
                    ExitMinigame();
                    return;
                }
            }
        }

        Debug.LogWarning(Input.GetAxis("ArrowH" + ((int)module.Core.Player.Player + 1)) + " - "
            + Input.GetAxis("ArrowV" + ((int)module.Core.Player.Player + 1)));
        // Both axes must fall under 0.1 before the next step can be entered.
        if (Mathf.Abs(Input.GetAxis("ArrowH" + ((int)module.Core.Player.Player + 1))) < .1f
            && Mathf.Abs(Input.GetAxis("ArrowV" + ((int)module.Core.Player.Player + 1))) < .1f
            && arrowPressed)
        {
            arrowPressed = false;
        }

        if (currButton >= PatternLenght)
        {
            module.MinigameResult(true);
            gameObject.SetActive(false);
            ExitMinigame();
        }
    }
}
