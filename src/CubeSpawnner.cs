/*
 * Spawns tiles from the object pool by the MIDI player's tile type list: the first when
 * MidiPlayerNew signals readiness, later ones when Cube calls SpawnCubeD on trigger exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CubeSpawnner : MonoBehaviour
{

    public ObjectPooler objectPooler;

    public float cubeSpawnTime = 2;
    public static CubeSpawnner Instance;
    public Vector3 startMarker;
    int i;
    float posOff;
    public GameObject firstTileGenerator;
    float calulatedTime;
    string tagRef;

    private void OnEnable()
    {


    }

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        objectPooler = ObjectPooler.Instance;

    }

    // Update is called once per frame
    void Update()
    {
        // Clearing isReady after spawning gives one first tile per ready signal, at
        // firstTileGenerator's height with index 0.
        if (MidiPlayerNew.isReady)
        {
            SpawnCubeD(firstTileGenerator.transform.position.y, 0);
            MidiPlayerNew.isReady = false;
        }
    }
    private void FixedUpdate()
    {
    }

    public IEnumerator SpawnCubeRoutine()
    {
        yield return new WaitForSeconds(.3f);
    }

    public void SpawnCubeD(float posNewTileY, int tileIndex)
    {
        // The tile type at tileIndex, as a string, is the pool tag.
        tagRef = MidiPlayerNew.Instance.tileTypeList[tileIndex].ToString();

        int ColNo = Random.Range(0, 4);
        ColNo=0;

        objectPooler.SpawnFromPool(tagRef, Quaternion.identity, posNewTileY);

    }
}
