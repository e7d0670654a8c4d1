/*
 * Breaking a vase spawns a shard effect with a random shatter sound, one coin and possibly a
 * second coin, then destroys the vase itself.
 */
using UnityEngine;

public class Vase : TriggerableObject
{
	public GameObject shardsParticleEffectPrefab;
	
	public GameObject coinPrefab;
	
	public AudioClip [] shatterSounds;
	
	private void Start()
	{
		// Activate plays its audio through the spawned shard effect, so the prefab needs an
		// AudioSource.
		if( !shardsParticleEffectPrefab.audio )
		{
			Debug.LogError( "Shard Effect has no AudioSource component!" );
		}
	}
	
	public override void Activate()
	{
		GameObject particleEffect = Instantiate( shardsParticleEffectPrefab, transform.position, Quaternion.identity ) as GameObject;
		particleEffect.audio.clip = shatterSounds[Random.Range(0, shatterSounds.Length)];
		particleEffect.audio.Play();
		
		Instantiate( coinPrefab, transform.position + Vector3.up * 1.5f, Quaternion.identity );
		
		float random = Random.Range(0f, 1f);
		PlayerData currentPlayerData = GameController.Instance().CurrentPlayer;
		// The chance of a second coin rises with the gold upgrade: about 20% at level 1, 50% at
		// level 2 and always at level 3. Any other level gets none.
		switch (currentPlayerData.goldUpgradeLevel)
		{
			case 1:
				if(random <= 0.2f)
				{
					Instantiate( coinPrefab, transform.position + Vector3.up * 1.8f, Quaternion.identity );
				}
				break;
			case 2:
				if(random <= 0.5f)
				{
					Instantiate( coinPrefab, transform.position + Vector3.up * 1.8f, Quaternion.identity );
				}
				break;
			case 3:
				Instantiate( coinPrefab, transform.position + Vector3.up * 1.8f, Quaternion.identity );
				break;
		}
		
		Destroy( gameObject );
	}
}
