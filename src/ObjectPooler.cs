using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds fixed pools of tiles on enable and hands them out in turn, placing each at one of four
/// column markers.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    #region Variables

    [Serializable]
	public class Pool
	{
		public string tag;
		public GameObject prefab;
		public int size;
	}
    #endregion

    public Dictionary<string, Queue<GameObject>> poolDictionary;
    public List<GameObject> Clones;
    // Level 1
    // Blue Cube
    public GameObject obj1;
    // Orange Cube
    public GameObject obj2;

    // Level 2
    // Purple Cube
    public GameObject obj3;
    // Green Cube
    public GameObject obj4;

    public GameObject TapTile;
    public GameObject SlideTileSmall;
    public GameObject SlideTileMedium;
    public GameObject SlideTileLong;

    public GameObject gam;
    public GameObject firstObject;
    public GameObject Panel;
    public GameObject CloneParent;
    public static bool isInstantiateComplete = false;
    public AudioSource Demo;
    public AudioSource DemoMusic;
    public AudioSource DemoMusic1;
    public List<AudioClip> soundClips;

    private int column;
    private int previousColumn;
    bool soundOn;
    public static ObjectPooler Instance;
    public Vector3 spawnedObjPos;
    public int DemoSelector;

    public float speedOb;

    public bool soundController;
    public List<Pool> pools;
    public bool nexttapAvailable = false;
    private float prevtime;

    void Awake()
    {
        Clones = new List<GameObject>();
        Instance = this;
    }

    void OnEnable()
    {
        nexttapAvailable = false;
        Demo.pitch = 1f;
        soundOn = true;
        Demo.volume = PlayerPrefs.GetFloat("SoundVolume");
        isInstantiateComplete = false;

        // The pools are rebuilt with new instances every time this component is enabled, so the
        // previous round's tiles are removed first.
        foreach (Transform t in CloneParent.transform)
            Destroy(t.gameObject);
        poolDictionary = new Dictionary<string, Queue<GameObject>>();

        //instantiate each pool and enqueue and setactive to false
        //for enabling reuse of those same fixed objects 
        foreach (Pool pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();
            for (int i = 0; i < pool.size; i++)
            {
                //inactive number of pools we need, first 
                GameObject obj = Instantiate(pool.prefab);
                obj.gameObject.transform.SetParent(CloneParent.transform);
                obj.gameObject.transform.localScale = Vector3.one;
                obj.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                obj.gameObject.transform.position = pool.prefab.transform.position;
                obj.SetActive(false);
                objectPool.Enqueue(obj);
            }
            //adding to the list of pools created
            poolDictionary.Add(pool.tag, objectPool);      
        }
        // Other scripts can poll this static flag to know the pools are filled.
        isInstantiateComplete = true;
    }

    void Start()
    {
        // Start runs after OnEnable, which read the saved volume. Only a new player, with none
        // saved, gets 1 here; a saved volume is kept.
        if (!PlayerPrefs.HasKey("SoundVolume"))
        {
            PlayerPrefs.SetFloat("SoundVolume",1);
        }
        Demo.volume = PlayerPrefs.GetFloat("SoundVolume");
    }

    public GameObject SpawnFromPool ( string tag, Quaternion rotation, float posNewTileY)
    {
        // An unknown tag yields null rather than an exception.
        if (!poolDictionary.ContainsKey (tag)) {		
			return null;
		}
		
		// Throws if this pool's size is 0, because the queue is empty.
		GameObject objectToSpawn = poolDictionary[tag].Dequeue();

        // Rerolls until the column differs from the previous one. Both start at 0, so the first
        // tile never lands in column 0.
        while (column == previousColumn)
        {
            // The integer overload excludes the upper bound, giving columns 0 to 3.
            column = UnityEngine.Random.Range(0, 4);
        }
        previousColumn = column;

        if (column == 0) { gam = obj1; }
        else if (column == 1) { gam = obj2; }
        else if (column == 2) { gam = obj3; }
        else if (column == 3) { gam = obj4; }

        if (soundOn)
        {
            soundOn = false;
        }        
        // The same object is added again every time it is reused.
        Clones.Add(objectToSpawn.gameObject);

        // move the  pooled object its spawn position
        objectToSpawn.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Only the column marker's x and z are used; the caller supplies the height.
        objectToSpawn.transform.position = new Vector3 (gam.transform.position.x, posNewTileY, gam.transform.position.z);

        objectToSpawn.gameObject.GetComponent<Cube>().ColNo = column;
        objectToSpawn.transform.rotation = rotation;
        objectToSpawn.SetActive(true);

        // enable the spawning of next pooled object
        GameManagerDemo.Instance.generateBool = true;

        // enqueue back for reuse

        poolDictionary[tag].Enqueue(objectToSpawn);

        return objectToSpawn;
    }

    void SetAudio()
    {
        
    }
}
