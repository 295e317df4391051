/*
 * Controls one room: on Awake it registers with its child CollisionHandler, finds the GameMgr
 * object and moves SpawnDir just outside the room box on the Dir side. While RoomAvailable is
 * false, each Update teleports every listed player to SpawnDir, marks every listed tool for
 * respawn and makes the room collider solid. StartMinigame picks a minigame by the module type's
 * enum index.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomController : MonoBehaviour
{
    [HideInInspector]
    public GameMgr GameManager;
    public List<MiniGame> MiniGames;
    public BoxCollider2D BoxRoomCollider2D;
    
    
    public List<GameObject> Players;
    public List<GameObject> Tools;
    public SpawnDirection Dir;
    public Transform SpawnDir;
    public bool RoomAvailable;

    private void Awake()
    {
        GetComponentInChildren<CollisionHandler>().RoomController = this;
        RoomAvailable = true;
        GameManager = GameObject.Find("GameMgr").GetComponent<GameMgr>();
        Players = new List<GameObject>();
        // Half the box width plus one unit puts the spawn point past the room's edge, e.g. a width
        // of 6 gives an offset of 4.
        float Offset = (BoxRoomCollider2D.size.x / 2) + 1; // 1 primitivo Coefficient
        if (Dir == SpawnDirection.Right)
        {
            
            SpawnDir.position = SpawnDir.position + new Vector3(Offset, 0, 0);
        }
        else
        {
            SpawnDir.position = SpawnDir.position + new Vector3(-Offset, 0, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!RoomAvailable)
        {
            if(Players.Count != 0)
            {
                for (int i = 0; i < Players.Count; i++)
                {
                    Players[i].transform.position = SpawnDir.position;
                }
            }
            if(Tools.Count != 0)
            {
                for (int i = 0; i < Tools.Count; i++)
                {
                    Tools[i].GetComponent<Tool>().SetRespawing();                  
                }
            }
            BoxRoomCollider2D.isTrigger = false;
        }
    }

    public void StartMinigame(ModuleType type, Module module)
    {
        // The MiniGames list must follow ModuleType order: Hammer at 0, Spanner at 1, ScrewDriver
        // at 2.
        MiniGames[(int)type].Play(module);
    }
}
