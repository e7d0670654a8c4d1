using UnityEngine;

/// <summary>
/// This script manages the spawning of coins in the current level.
/// The amount of coins depends on the players upgrades.
/// The positions of coins are random. They will not drop onto the
/// center of the area when it is occupied.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class MoneyArea : MonoBehaviour
{
    /// <summary>
    /// The coin prefab to spawn multiple times
    /// </summary>
    public GameObject moneyPrefab;

    /// <summary>
    /// The radius in which the coins will drop
    /// </summary>
    public float radius = 5f;

    /// <summary>
    /// The time span between single coins dropping
    /// </summary>
    public float dropDelay = 0.5f;

    /// <summary>
    /// The template level part that had been created
    /// from information of this MoneyArea
    /// </summary>
    public TemplePartCreator templePartCreator;

    // Member variables
    private int moneyToDrop = 0;

    // Indicates whether the tourist has reached this position
    // yet and the falling coins events is activated
    private bool activated = false;

    // Indicates whether the coin drop has already been triggered.
    // Makes sure that the money is spawned only once.
    private bool triggered = false;

    /// <summary>
    /// Activate sets this to zero, so the first coin drops on the next Update.
    /// </summary>
    private float timeTillNextDrop = 0f;

    // ==============================================================

    void Start()
    {
        if (!moneyPrefab)
            Debug.LogError(gameObject.name + ": " + GetType() + ".Start: moneyPrefab is not set!");

        // Upgrade level 1 gives 6, 2 gives 8, 3 gives 10. Any other level keeps 5.
        int maximumMoneyToDrop = 5;

        PlayerData playerData = GameController.Instance().CurrentPlayer;
        switch (playerData.goldUpgradeLevel)
        {
            case 1: maximumMoneyToDrop = 6; break;
            case 2: maximumMoneyToDrop = 8; break;
            case 3: maximumMoneyToDrop = 10; break;
        }

        // The integer Random.Range excludes its upper bound, so + 1 makes the maximum reachable.
        // Level 2 gives 0 to 8, and zero coins is possible.
        moneyToDrop = Random.Range(0, maximumMoneyToDrop + 1);
    }

    // ==============================================================

    void Update()
    {
        if (activated)
        {
            if (moneyToDrop > 0)
            {
                if (timeTillNextDrop > 0f)
                {
                    timeTillNextDrop -= Time.deltaTime;
                }
                else
                {
                    Vector3 position = transform.position;
                    // When the centre is occupied, coins land in a ring from 1.5 to radius around
                    // it. Otherwise they land in a square of side 2 * radius, which includes the
                    // centre.
                    if (templePartCreator.CenterPositionOccupied)
                    {

                        Vector3 relativePosition = Vector3.forward * Random.Range(1.5f, radius);
                        relativePosition = Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up) * relativePosition;
                        // Spawned 10 units above the area.
                        position = transform.position + relativePosition + Vector3.up * 10f;
                    }

                    else
                        position = transform.position + new Vector3(Random.Range(-radius, radius), 10f, Random.Range(-radius, radius));
                    // Parented to the area, so coins move and are destroyed with it.
                    GameObject coin = Instantiate(moneyPrefab, position, moneyPrefab.transform.rotation) as GameObject;
                    coin.transform.parent = transform;
                    moneyToDrop--;
                    timeTillNextDrop = dropDelay;
                }
            }
            else
            {
                // triggered stays true, so the area never drops a second batch.
                activated = false;
            }
        }
    }

    // ==============================================================

    /// <summary>
    /// Starts dropping coins, unless the level part is an entry or an exit.
    /// Only the first call has an effect.
    /// </summary>
    public void Activate()
    {
        if (!triggered)
        {
            // Set even for entry and exit parts, so those never drop coins on a later call.
            triggered = true;
            // templePartCreator must be assigned before the first Activate.
            if (!templePartCreator.LevelPartData.isEntry && !templePartCreator.LevelPartData.isExit)
            {
                activated = true;
                timeTillNextDrop = 0f;
            }
        }
    }
}
