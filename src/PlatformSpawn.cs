/*
 * Spawns a random platform prefab at the lower spawn height, first just after Awake and then every
 * four seconds, and hands each one the spawner's speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformSpawn : MonoBehaviour {

	public enum Direction {Up, Down};
    public Direction dir;
    public float speed;
    int spawnPosX;
    public float SpawnPosY;
    float spawnTime = 4f;

    public List < GameObject > prefabList = new List < GameObject > ();
    public GameObject platform;



    void Awake()
    {
        prefabList.Add((GameObject)Resources.Load("Platform1"));
        prefabList.Add((GameObject)Resources.Load("Platform2"));
        prefabList.Add((GameObject)Resources.Load("Platform3"));
        prefabList.Add((GameObject)Resources.Load("Platform4"));

        Invoke("SpawnPlatform", 0);

        SpawnPosY = GameObject.Find("LowerSpawn").transform.position.y;
        dir = Direction.Up;
        speed = 1;
    }

    void Start() {
        InvokeRepeating("ChangeSpawnSide", 10f, 15f);
    }

    void StartSpawn() {
        Invoke("SpawnPlatform", spawnTime);
    }

    void SpawnPlatform() {
        // x falls in -6 to 5, since the integer maximum is excluded.
        spawnPosX = Random.Range(-6, 6);
        int index = Random.Range(0, prefabList.Count);
        platform = (GameObject)Resources.Load(prefabList[index].name);

        // The value is written on the loaded prefab asset, so the new clone starts with it.
        platform.GetComponent<Platforms>().speed = speed;
        Instantiate(platform, new Vector3(spawnPosX, SpawnPosY, 0), Quaternion.identity);
        // StartSpawn reschedules this method, which keeps the four-second cycle going.
        StartSpawn();
    }

    void ChangeSpawnSide() {

    }
}
