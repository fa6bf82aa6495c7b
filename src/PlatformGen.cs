/*
 * Keeps one spawner alive across scene loads. Starting from Awake, it spawns a random platform
 * prefab at the lower spawn height every second. New platforms read their travel direction from it
 * through GetDir.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformGen : MonoBehaviour {

    int spawnPosX;
    public float spawnSide;
    public float SpawnPosY;
    public static PlatformGen PGen;
    string dir;
    float spawnTime = 1;

    public List < GameObject > prefabList = new List < GameObject > ();
    public GameObject platform;

    void Awake()
    {
        if (PGen == null)
        {
            DontDestroyOnLoad(gameObject);
            PGen = this;
        }
        else if (PGen != this)
        {
            // Removes only the component of the existing instance, and this new one becomes PGen.
            Destroy(PGen);
            PGen = this;
        }

        prefabList.Add((GameObject)Resources.Load("Platform1"));
        prefabList.Add((GameObject)Resources.Load("Platform2"));
        prefabList.Add((GameObject)Resources.Load("Platform3"));
        prefabList.Add((GameObject)Resources.Load("Platform4"));

        // Invoke defers the first spawn, so SpawnPosY below is already set when it runs.
        Invoke("spawnPlatform", 0);

        SpawnPosY = GameObject.Find("LowerSpawn").transform.position.y;
        dir = "up";
    }

    void Start()
    {
    }

    void StartSpawn() {
        Invoke("spawnPlatform", spawnTime);
    }

    void spawnPlatform() {
        // Integer Random.Range excludes its maximum, so x is one of -5 to 4.
        spawnPosX = Random.Range(-5, 5);
        int index = Random.Range(0, prefabList.Count);
        platform = (GameObject)Resources.Load(prefabList[index].name);
        Instantiate(platform, new Vector3(spawnPosX, SpawnPosY, 0), Quaternion.identity);
        // spawnPlatform and StartSpawn call each other through Invoke, which repeats the spawn
        // every spawnTime seconds.
        StartSpawn();
    }

    void changeSpawnSide() {
        
    }

    public string GetDir() {
        return dir;
    }
}
