/*
 * Runs a round: StartTurn resets speed, UI and score, then PreBake lays out a fresh row of
 * sequences as children of this object. While playerIsPlaying is set, Update scrolls and spins the
 * whole row along one axis, spawns a random-coloured loose piece on a timer and raises the speed
 * at fixed intervals. Sequences and pieces are pooled in lists and reused once their IsActive flag
 * is false. EndTurn, called by ScoreManager when hp runs out, stops all of this.
 */
using DG.Tweening;
using MagmaFlow.Framework;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DNAController : BaseBehaviour
{
    public static DNAController Main;

    [SerializeField] GameObject DNASeqPrefab;
    [SerializeField] GameObject DNAPiecePrefab;
    [SerializeField] float speedIncreaseInterval = 10;
    [SerializeField] float scrollSpeed = 3f;
    [SerializeField] float rotationSpeed = 10f;
    [SerializeField] Vector3 scrollAxis = Vector3.zero;
    [SerializeField] float x_offset = 9.6f;
    [SerializeField] float pieceCreationInterval = 1f;

    Vector3 movementAxis;

    List<DNASequence> sequencePool = new List<DNASequence>();
    List<DNAPiece> piecePool = new List<DNAPiece>();

    /// <summary>
    /// Running x position for the next sequence; each CreateDNASeq adds x_offset before placing, so
    /// with 9.6 the first sequence sits at 9.6 and the eleventh at 105.6.
    /// </summary>
    float current_X_Offset = 0;

    float timeAtLastSequenceSpawn;
    float timeAtLastPieceSpawn;
    float timeAtLastIncrease;

    public bool playerIsPlaying = false;

    private void Awake()
    {
        Main = this;
    }

    private void Start()
    {
        movementAxis = scrollAxis;
    }

    public void StartTurn()
    {
        // These values replace the serialized scrollSpeed and pieceCreationInterval at every turn
        // start.
        scrollSpeed = 0.4f;
        pieceCreationInterval = 1.8f;
        timeAtLastIncrease = Time.time;
        CanvasContrller.Main.OnTurnStart();
        ScoreManager.Main.OnTurnStarted();
        playerIsPlaying = true;
        // timeAtLastPieceSpawn is not reset here, so the first piece of a turn can appear on the
        // first frame.
        PreBake();
    }

    public void EndTurn()
    {
        // The score must be finalised before the canvas reads timeSurvived, otherwise the end text
        // would show the start timestamp.
        ScoreManager.Main.OnTurnEnd(Time.time);
        CanvasContrller.Main.OnEndTurn();
        playerIsPlaying = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (playerIsPlaying)
        {
            HandleMovoment();
            ManageSpawns();
            if (Time.time - timeAtLastIncrease >= speedIncreaseInterval)
            {
                IncreaSpeed();
            }
        }
    }

    void IncreaSpeed()
    {
        // The interval also grows, so pieces come less often as scrolling speeds up; after 30
        // seconds with a 10-second step, speed goes from 0.4 to 1.0 and the interval from 1.8 to
        // 2.1.
        scrollSpeed += 0.2f;
        pieceCreationInterval += 0.1f;
        timeAtLastIncrease = Time.time;
    }

    void PreBake()
    {
        // DNASequence.Destroy asks for a replacement sequence, so the old round's sequences are
        // switched off here directly; nothing is added to the pool while this loop runs over it.
        foreach(var seq in sequencePool)
        {
            seq.gameObject.SetActive(false);
            seq.IsActive = false;
        }
        foreach(var piece in piecePool)
        {
            // Pieces being dragged or already shrinking ignore this call and stay in the scene.
            piece.DestroyPiece();
        }
        current_X_Offset = 0;
        // The loop runs eleven times: i from 0 to 4 gives five filled sequences, i from 5 to 10
        // gives six with open slots.
        for (int i = 0; i <= 10; i++)
        {
            if (i < 5)
                CreateDNASeq(true);
            else
                CreateDNASeq(false);
        }
        transform.position = new Vector3(0, 0, 50);
    }

    void ManageSpawns()
    {
        if (Time.time - timeAtLastPieceSpawn >= pieceCreationInterval)
            SpawnDNAPiece();
    }

    void HandleMovoment()
    {
        // Movement and rotation share one axis, so the row slides along it and spins around it at
        // once, scaled by frame time.
        transform.position += movementAxis * scrollSpeed * Time.deltaTime;
        Vector3 rotation = movementAxis * rotationSpeed * Time.deltaTime;
        transform.Rotate(rotation, Space.Self);
    }

    DNASequence GetPooledSequence(bool isFilled)
    {
        var toReturn = sequencePool.FirstOrDefault(p => !p.IsActive);
        if (toReturn == null)
        {
            // New sequences are parented to this object so they scroll and spin with it.
            toReturn = Instantiate(DNASeqPrefab, transform).GetComponent<DNASequence>();
            sequencePool.Add(toReturn);
        }
        toReturn.Initialize(isFilled);
        return toReturn;
    }

    DNAPiece GetPooledPiece()
    {
        // The int overload of Random.Range excludes its maximum, so random is 0 to 3 and the
        // default branch is not reached.
        int random = Random.Range(0, 4);
        Color color = Color.white;
        ProteinType proteinType;
        switch (random)
        {
            case 0:
                color = Constants.BLUE;
                proteinType = ProteinType.Blue;
                break;
            case 1:
                color = Constants.GREEN;
                proteinType = ProteinType.Green;
                break;
            case 2:
                color = Constants.RED;
                proteinType = ProteinType.Red;
                break;
            case 3:
                color = Constants.YELLOW;
                proteinType = ProteinType.Yellow;
                break;
            default:
                proteinType = ProteinType.Blue;
                break;
        }
        

        // Reuse requires a matching type, so an inactive piece of another colour is left alone and
        // a new one is instantiated; pieces have no parent and do not scroll.
        var toReturn = piecePool.FirstOrDefault( p => !p.IsActive && p.ProteinType == proteinType);
        if (toReturn == null)
        {
            toReturn = Instantiate(DNAPiecePrefab).GetComponent<DNAPiece>();
            piecePool.Add(toReturn);
        }
        toReturn.Initialize(color, proteinType);
        return toReturn;
    }

    void SpawnDNAPiece()
    {
        timeAtLastPieceSpawn = Time.time;
        var piece = GetPooledPiece();
        // With int arguments this yields only 8 or 9, the depth in front of the camera used by
        // ScreenToWorldPoint.
        float z = Random.Range(8, 10);
        float y = Random.Range(0, Screen.height * 0.9f);
        // Limiting x and y to 90% of the screen keeps spawns out of the top and right edges.
        float x = Random.Range(0, Screen.width * 0.9f);
        var pos = Camera.main.ScreenToWorldPoint(new Vector3(x, y, z));
        piece.transform.rotation = Random.rotation;
        piece.transform.position = pos;
        SoundManager.Main.PlayRandomSpawn();
    }

    /// <summary>
    /// Public because a sequence that scrolls past its limit calls this to add its replacement at
    /// the far end of the row.
    /// </summary>
    public void CreateDNASeq(bool isFilled)
    {
        var seq = GetPooledSequence(isFilled);
        current_X_Offset += x_offset;
        seq.transform.localPosition = new Vector3(current_X_Offset, 0, 0);
        seq.transform.localRotation = Quaternion.Euler(Vector3.zero);
        timeAtLastSequenceSpawn = Time.time;
    }
}
