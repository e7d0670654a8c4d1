/*
 * Turns a patch of vines into a timed coin search. Start picks how many coins the patch holds,
 * scaled by the player's gold upgrade level. It also builds a geometric series of search times
 * from startSearchTime to endSearchTime, so each coin takes longer than the last. Between Enter
 * and Exit, search time builds up only on frames where the player's position has changed. When it
 * passes the next threshold, a coin prefab spawns above the player and the timer restarts. When
 * all coins are found, the rustle stops, the sparkle turns off and Enter no longer starts a
 * search.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
public class SearchableVines : MonoBehaviour
{
	public AudioClip rustleSound;
	public ParticleSystem sparkleParticleSystem;
	public GameObject coinPrefab;
	
	public float startSearchTime = 1.0f;
	public float endSearchTime = 3.0f;
	
	public int minimumCoins = 1;
	public int maximumCoins = 4;
	
	float searchingTime = 0.0f;
	int coinsToFind;
	int coinsFound = 0;
	float[] times; // list of times between each coint
	
	bool searching = false;
	
	Vector3 oldPlayerPos; // used to keep track of whether player is actually moving or not.
	
	// Use this for initialization
	void Start ()
	{
		audio.clip = rustleSound;
		audio.loop = true;
		audio.playOnAwake = false;
		
		PlayerData player = GameController.Instance().CurrentPlayer;
		// Upgrade levels 1 to 3 scale both bounds; any other level leaves them unchanged. For
		// example, level 1 turns 1..4 into RoundToInt(1.2)=1 and RoundToInt(4.8)=5.
		switch (player.goldUpgradeLevel)
		{
		case 1:
			minimumCoins = Mathf.RoundToInt(minimumCoins * 1.2f);
			maximumCoins = Mathf.RoundToInt(maximumCoins * 1.2f);
			break;
		case 2:
			minimumCoins = Mathf.RoundToInt(minimumCoins * 1.5f);
			maximumCoins = Mathf.RoundToInt(maximumCoins * 1.5f);
			break;
		case 3:
			minimumCoins = Mathf.RoundToInt(minimumCoins * 2f);
			maximumCoins = Mathf.RoundToInt(maximumCoins * 2f);
			break;
		}
		
		// The integer Random.Range excludes its upper bound, so the +1 makes maximumCoins a
		// possible result.
		coinsToFind = Random.Range(minimumCoins, (maximumCoins + 1));
		times = new float[coinsToFind];
		
		// create the list
		float a = startSearchTime;
		// Ratio between successive times; with a=1, endSearchTime=3 and 3 coins, r=3^(1/2)≈1.732,
		// giving times 1, 1.732 and 3.
		float r = Mathf.Pow((endSearchTime / a), 1f / (coinsToFind - 1));
		for (int i = 0; i < coinsToFind; i++)
		{
			times[i] = Mathf.Pow(r, i) * a;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (coinsFound >= coinsToFind)
		{	return;	}
		
		if (searching)
		{
			// player's moving
			if (TouristController.Instance().transform.position != oldPlayerPos)
			{
				oldPlayerPos = TouristController.Instance().transform.position;
				
				if (!audio.isPlaying)
				{	audio.Play();	}
				
				searchingTime += Time.deltaTime;
				
				if (searchingTime > times[coinsFound])
				{
					coinsFound++;
					// The timer restarts for each coin, so each entry in times is a separate
					// interval, not a running total.
					searchingTime = 0.0f;
					Instantiate(coinPrefab, (TouristController.Instance().transform.position + new Vector3(0f, 1.5f, 0f)), Quaternion.identity);
					
					if (coinsFound >= coinsToFind)
					{
						audio.Stop();
						sparkleParticleSystem.gameObject.SetActiveRecursively(false);
					}
				}
			}
			else
			{
				audio.Stop();
			}
		}
	}
	
	public void Enter()
	{
		// A fully searched patch ignores entry.
		if (coinsFound < coinsToFind)
		{
			searching = true;
			audio.Play();
			
			oldPlayerPos = TouristController.Instance().transform.position;	
		}
	}
	
	public void Exit()
	{
		searching = false;
		audio.Stop();
	}
}
