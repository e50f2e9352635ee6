/*
 * Drops clowns one at a time. A random prefab spawns at (0, 4) inside the container and slides
 * left and right while the shared playing flag is true. A button press hands the clown to 2D
 * physics and clears the current reference. After a short delay a new, faster clown spawns.
 */
using System.Collections.Generic;
using Codex.Input;
using Codex.Variables;
using UnityEngine;

public class ClownManager : MonoBehaviour
{
    [SerializeField] private List<Transform> clownPrefabs;
    [SerializeField] private Transform clownContainer;
    [SerializeField] private InputReaderSO inputReader;
    [SerializeField] private BoolVariableSO isPlaying;

    // private
    private readonly Vector2 clownInitialPosition = new Vector2(0, 4);
    /// <summary>
    /// Raised by clownSpeedIncreaseAmount on every spawn, including the first one from Start. So
    /// the first clown moves at 8.5 units per second and the second at 9.
    /// </summary>
    private float clownSpeed = 8;
    private readonly float clownSpeedIncreaseAmount = 0.5f;
    private int clownDirection = 1;
    private readonly float xLimit = 5;
    private readonly float timeBetweenClowns = 0.5f;

    private Transform currentClown;
    private Rigidbody2D currentClownRigidbody;
    private bool clownReleased;

    private void OnEnable()
    {
        inputReader.Button1PressedEvent += InputReader_OnButton1;
    }

    private void OnDisable()
    {
        inputReader.Button1PressedEvent -= InputReader_OnButton1;
    }

    void Start()
    {
        SpawnNewClown();
    }

    void Update()
    {
        if (!isPlaying.Value)
        {
            return;
        }

        if (currentClown)
        {
            var deltaX = clownSpeed * Time.deltaTime * clownDirection;
            currentClown.position += new Vector3(deltaX, 0, 0);

            // Snaps the clown to the edge and reverses its direction. Example: moving right at 8.5
            // from x 4.9, one 0.02 s frame gives 5.07, which is set back to 5 with direction -1.
            if (Mathf.Abs(currentClown.position.x) > xLimit)
            {
                currentClown.position = new Vector3(clownDirection * xLimit, currentClown.position.y, currentClown.position.z);
                clownDirection *= -1;
            }

            // Clearing currentClown stops this block from running while the coroutine waits, so
            // only one delayed spawn starts per release.
            if (clownReleased)
            {
                currentClown = null;
                currentClownRigidbody.simulated = true;
                StartCoroutine(DelayedSpawn());
            }
        }
    }

    System.Collections.IEnumerator DelayedSpawn()
    {
        yield return new WaitForSeconds(timeBetweenClowns);
        SpawnNewClown();
        // Reset only after the new clown exists, so a press that arrives during the delay is not
        // lost.
        clownReleased = false;
    }

    private void SpawnNewClown()
    {
        var randomClownPrefabIndex = Random.Range(0, clownPrefabs.Count);
        var clownPrefab = clownPrefabs[randomClownPrefabIndex];

        currentClown = Instantiate(clownPrefab, clownContainer);
        currentClown.position = clownInitialPosition;

        currentClownRigidbody = currentClown.GetComponent<Rigidbody2D>();

        // Speed grows without limit, by 0.5 per clown.
        clownSpeed += clownSpeedIncreaseAmount;
    }

    private void InputReader_OnButton1()
    {
        clownReleased = true;
    }


}
