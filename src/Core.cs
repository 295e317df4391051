/*
 * Manages one repairable core made of modules, moving each between an intact list (Modules) and a
 * breaking list (BreakingModules). GameMgr calls Init once and then calls Break to set a random
 * intact module failing. A player standing in the trigger who holds Square while carrying a tool
 * of the matching type starts that module's repair minigame. The Module reports back through
 * RepairModule or DestroyModule, and these return the core to GameMgr through RepairCore, or
 * through DestroyCore once three modules are gone, which also plays the explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Core : MonoBehaviour
{
    [HideInInspector] public GameMgr GameManager;
    public PlayerSelector Player;

    public List<Module> Modules;
    public List<Module> BreakingModules;

    [HideInInspector] public RoomController RoomController;

    private int DestroyedModules = 0;

    [HideInInspector] public float BreakingTimeDefault;

    public GameObject DestroyedModuleIcon;
    Queue<GameObject> destroyedModuleIcons;

    public GameObject Explosion;
    private GameObject expInst;
    private List<Transform> explosionChildAnim;

    [Header("Sound")]
    public AudioSource AudioSource;
    public AudioClip FireAlarm;
    public AudioClip SteamAlarm;
    public AudioClip WaterAlarm;

    [Header("Minigame Sounds")]
    public List<AudioClip> MinigameFails;
    public List<AudioClip> MinigameWins;

    [Header("CoreExplosions")]
    public AudioClip CoreDestroy;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
            Player = collision.gameObject.GetComponent<PlayerSelector>();
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // Player index 0 reads the button Square1, index 1 reads Square2, and so on.
        if (Player != null && Input.GetButton("Square" + ((int)Player.Player + 1)))
        {
            ToolType type = Player.GetComponent<ThrowScript>().ObjectToShoot.GetComponent<Tool>().ToolType;
            PlayerController playerController = Player.GetComponent<PlayerController>();

            for (int i = 0; i < BreakingModules.Count; i++)
            {
                // Tool and module types are matched by their numeric enum values, so both enums
                // must list types in the same order. Only the first matching module starts
                // repairing, and none starts while the player is already in a minigame.
                if ((int)BreakingModules[i].type == (int)type && !playerController.isInMinigame)
                {
                    if (Player.GetComponent<ThrowScript>().hasObj)
                    {
                        playerController.isInMinigame = true;
                        BreakingModules[i].StartRepair();
                        return;
                    }
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Only the stored player is cleared, so a different player leaving does not drop the one
        // still standing here.
        if (collision.gameObject.CompareTag("Player"))
            if (collision.gameObject.GetComponent<PlayerSelector>() == Player)
                Player = null;
    }

    public void Init(GameMgr gameMgr)
    {
        RoomController = GetComponentInParent<RoomController>();
        GameManager = gameMgr;

        BreakingTimeDefault = GameManager.BreakingTimeDefault;
        DestroyedModules = 0;
        AudioSource = transform.GetComponent<AudioSource>();

        // One explosion instance is made up front and kept hidden until the core is destroyed.
        expInst = Instantiate(Explosion, this.transform);
        expInst.SetActive(false);
        explosionChildAnim = new List<Transform>();

        for(int i = 0; i < Explosion.transform.childCount; ++i)
        {
            explosionChildAnim.Add(expInst.transform.GetChild(i));
        }

        destroyedModuleIcons = new Queue<GameObject>();

        // Three hidden icons are prepared, one for each module that can be lost before the core
        // itself goes, and each gets a random tilt of about -10 to 10 degrees.
        for (int i = 0; i < 3; i++)
        {
            GameObject icon = Instantiate(DestroyedModuleIcon, this.transform);
            icon.SetActive(false);
            icon.transform.rotation = icon.transform.rotation * Quaternion.Euler(0, 0, UnityEngine.Random.Range(-10, 10.1f));
            destroyedModuleIcons.Enqueue(icon);
        }

        // Modules read BreakingTimeDefault through GameManager in their own Init, so this loop
        // must run after GameManager is set above.
        for (int i = 0; i < Modules.Count; i++)
            Modules[i].Init();
    }

    /// <summary>
    /// Controlla la rottura di un modulo e lo rimuove dalla lista dei moduli "integri".
    /// </summary>
    public void Break()
    {
        // Needs at least one intact module, because on an empty list Range(0, 0) returns 0 and the
        // lookup fails.
        int moduleIndex = UnityEngine.Random.Range(0, Modules.Count);
        Modules[moduleIndex].Break();

        ModuleType moduleType = Modules[moduleIndex].type;
        AudioClip breakSound = null;
        float alarmVolume = 0.85f;

        // Hammer modules sound the steam alarm and ScrewDriver modules the fire alarm, both at
        // 0.85; any other type plays the water alarm at 0.8.
        switch (moduleType)
        {
            case ModuleType.Hammer: breakSound = SteamAlarm; break;
            case ModuleType.ScrewDriver: breakSound = FireAlarm; break;
            default: breakSound = WaterAlarm; alarmVolume = 0.8f; break;
        }

        PlaySpecificSound(breakSound, alarmVolume);

        // The module is added to BreakingModules before it is removed, since moduleIndex only
        // points at it until Modules changes.
        BreakingModules.Add(Modules[moduleIndex]);
        Modules.Remove(Modules[moduleIndex]);
    }

    /// <summary>
    /// Reinserisce il modulo nella lista dei moduli integri e lo rimuove dalla lista dei moduli che si stanno rompendo.
    /// </summary>
    public void RepairModule(Module module)
    {
        Modules.Add(module);
        BreakingModules.Remove(module);
        // A single repaired module returns the whole core to GameMgr's intact list.
        GameManager.RepairCore(this);
    }

    /// <summary>
    /// Distrugge il core se il numero di moduli distrutti è pari a 3.
    /// </summary>
    public void DestroyModule(Module module)
    {
        DestroyedModules++;
        Debug.Log("Distrutto Modulo " + module.gameObject.name + " Sul Core della stanza " + RoomController.gameObject.name);
        BreakingModules.Remove(module);

        // Each destroyed module takes one prepared icon, which is shown at half scale on the
        // module's ModulePosition marker.
        GameObject icon = destroyedModuleIcons.Dequeue();
        icon.transform.SetParent(module.ModulePosition.transform);
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = icon.transform.localScale * 0.5f;
        icon.SetActive(true);

        PlayAudioFromList(MinigameFails, 0.7f);

        // The third destroyed module ends the core: the room is marked unavailable, GameMgr counts
        // a destroyed core, and every explosion child plays its Explode trigger at the core's
        // position.
        if (DestroyedModules == 3)
        {
            RoomController.RoomAvailable = false;
            GameManager.DestroyCore(this);
            expInst.SetActive(true);
            expInst.transform.position = this.transform.position;
            for (int i = 0; i < expInst.transform.childCount; ++i)
            {
                expInst.transform.GetChild(i).GetComponent<Animator>().SetTrigger("Explode");
            }
            PlaySpecificSound(CoreDestroy, 0.85f);
        }
        else
        {
            // With fewer than three losses the core goes back to GameMgr's intact list and may be
            // chosen to break again.
            GameManager.RepairCore(this);
        }
    }

    public void PlayAudioFromList(List<AudioClip> clips, float volume = 1)
    {
        // Picks uniformly among all clips, so the list must not be empty.
        int rndIndex = UnityEngine.Random.Range(0, clips.Count);
        AudioSource.PlayOneShot(clips[rndIndex], volume);
    }

    public void PlaySpecificSound(AudioClip clip, float volume = 1)
    {
        AudioSource.PlayOneShot(clip, volume);
    }
}
