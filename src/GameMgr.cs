using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the voyage: progress towards the goal, choosing which cores break, and the win or loss.
/// </summary>
public class GameMgr : MonoBehaviour
{
    public UIManager UIManager;
    /// <summary>
    /// Seconds for a full voyage at speed 100; a zero value would divide by zero in Update.
    /// </summary>
    [Range(0, 360f)] public float TimeToWinDefault;
    public float timeToWin;

    [Range(0, 100)] public float StartingSubmarineSpeed;
    [HideInInspector] public float CurrentSubmarineSpeed;
    [HideInInspector] public int DestroyedCores;

    public GameObject ToolPrefab;

    public Transform HammerPos;
    public Transform SpannerPos;
    public Transform ScrewdriverPos;
    public Sprite HammerSprite;
    public Sprite SpannerSprite;
    public Sprite ScrewdriverSprite;

    public List<Core> Cores;
    public List<Core> BreakingCores;

    //Dopo aver distrutto il secondo core passano comunque un tot di secondi prima che si 
    //distrugga il terzo
    [Range(1, 10)] public float ThirdBreakingTimeDefault;
    float thirdBreakingTime;

    //Tempo necessario affinchè un core d'un modulo si distrugga.
    [Range(1, 20)] public float BreakingTimeDefault;
    float breakingTime;

    bool endGame;
    void Awake()
    {
        timeToWin = 0;

        endGame = false;
        thirdBreakingTime = ThirdBreakingTimeDefault;
        breakingTime = BreakingTimeDefault;
        DestroyedCores = 0;

        // Spawns one tool per ToolType before Last.
        for (int i = 0; i < (int)ToolType.Last; i++)
            Instantiate(ToolPrefab).GetComponent<Tool>().Init(this, (ToolType)i);

        CurrentSubmarineSpeed = StartingSubmarineSpeed;

        // Only tagged Core objects take part, and each gets Init before the game loop starts.
        GameObject[] coreObjects = GameObject.FindGameObjectsWithTag("Core");

        Cores = new List<Core>();
        BreakingCores = new List<Core>();

        for (int i = 0; i < coreObjects.Length; i++)
        {
            Core core = coreObjects[i].GetComponent<Core>();
            core.Init(this);
            Cores.Add(core);
        }
    }

    void Update()
    {
        if (!endGame)
        {

            // Progress goes 0 to 1; at speed 50 with TimeToWinDefault 120 it takes 240 seconds.
            timeToWin += (Time.deltaTime / TimeToWinDefault) * (CurrentSubmarineSpeed / 100);

            if (timeToWin >= 1)
                OnWin();

            else
            {
                // Keeps two cores breaking at once without delay; a third breaks only after the
                // countdown below.
                if (BreakingCores.Count < 2 && DestroyedCores < 3)
                    BreakCore();

                else if (BreakingCores.Count == 2)
                {
                    // The countdown only runs while exactly two cores are breaking and restarts
                    // after each third break.
                    thirdBreakingTime -= Time.deltaTime;

                    if (thirdBreakingTime <= 0)
                    {
                        BreakCore();
                        thirdBreakingTime = ThirdBreakingTimeDefault;
                    }
                }
            }
        }

        // Space ends the game at any time.
        if (Input.GetKeyDown(KeyCode.Space))
            GameOver();
    }

    /// <summary>
    /// Aumenta il valore dei core distrutti controllando la velocità attuale.
    /// </summary>
    public void DestroyRoom()
    {
        DestroyedCores++;

        // Each lost room cuts speed from the starting value, 75% then 50%; a third loss ends the
        // game.
        switch (DestroyedCores)
        {
            case 1:
                CurrentSubmarineSpeed = StartingSubmarineSpeed * 0.75f;
                Debug.Log("DISTRUTTA PRIMA STANZA, VELOCITA' ATTUALE: "+ CurrentSubmarineSpeed);
                break;
            case 2:
                CurrentSubmarineSpeed = StartingSubmarineSpeed * 0.50f;
                Debug.Log("DISTRUTTA SECONDA STANZA, VELOCITA' ATTUALE: "+ CurrentSubmarineSpeed);
                break;
            default:
                GameOver();
                break;
        }
    }

    public void GameOver()
    {
        Debug.Log("DISTRUTTA TERZA STANZA. GAME OVER.");
        endGame = true;
        UIManager.GameOver();
    }

    /// <summary>
    /// Prende un core a caso dell'array Cores, gli chiama la funzione Break, lo aggiunge
    /// all'array di cores che si stanno rompendo e lo rimuove dall'array dei cores integri.
    /// </summary>
    void BreakCore()
    {
        if (Cores.Count == 0)
            return;
        int breakingCoreIndex = Random.Range(0, Cores.Count);
        Cores[breakingCoreIndex].Break();
        BreakingCores.Add(Cores[breakingCoreIndex]);
        Cores.Remove(Cores[breakingCoreIndex]);
    }
    
    /// <summary>
    /// Reinserisce il core nella lista dei core integri e lo rimuove dalla lista dei core che si stanno rompendo.
    /// </summary>
    public void RepairCore(Core core)
    {
        // The core is re-added even if it was not in BreakingCores, so a call for an intact core
        // would list it twice.
        BreakingCores.Remove(core);
        Cores.Add(core);
    }

    /// <summary>
    /// Rimuove il core dalla lista di cores che si stanno rompendo e chiama la funzione DestroyRoom.
    /// </summary>
    public void DestroyCore(Core core)
    {
        // The destroyed core is dropped from BreakingCores and never returns to Cores, so it can
        // no longer break.
        Debug.Log("Distrutto Core " + core.gameObject.name);
        BreakingCores.Remove(core);
        DestroyRoom();
    }

    public void OnWin()
    {
        endGame = true;
        UIManager.OnWin();
        Debug.Log("WINNNN");
    }
}
