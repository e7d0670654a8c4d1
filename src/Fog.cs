/*
 * Acts as a clickable fog tile over one grid cell. A click is accepted only when a neighbouring
 * cell one unit away on x or z has no fog collider below it. The tile then hides itself, scores,
 * probes its own cell and its four neighbours with downward raycasts by layer, and queues sounds.
 * OnMouseUp plays the first queued clip and Update plays the rest in order. A monster or pit in
 * the tile's own cell resets points and loads scene 0, and a finish tile loads scene 1.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
[RequireComponent (typeof (Renderer))]
[RequireComponent (typeof (AudioSource))]
public class Fog : MonoBehaviour {

	public AudioClip monsterAudio;
	public AudioClip pitAudio;
	public AudioClip treasureAudio;
	public AudioClip earthAudio;
	public AudioClip yeahAudio;

	public bool isFinish;
	
	/// <summary>
	/// Neighbour cells are probed exactly one unit away along x and z.
	/// </summary>
	private Vector3[] directions = { 
		Vector3.left, 
		Vector3.right, 
		Vector3.forward,
		Vector3.back
	};

	private List<AudioClip> clips;
	
	private int fogLayerMask;
	private int monsterLayerMask;
	private int pitLayerMask;
	private int treasureLayerMask;
	
	private void Start ()
	{
		fogLayerMask = 1 << LayerMask.NameToLayer("Fog");
		monsterLayerMask = 1 << LayerMask.NameToLayer("Monster");
		pitLayerMask = 1 << LayerMask.NameToLayer ("Pit");
		treasureLayerMask = 1 << LayerMask.NameToLayer ("Treasure");
		clips = new List<AudioClip>();
		
		// With looping off, isPlaying turns false when a clip ends, which lets Update start the
		// next queued clip.
		audio.loop = false;
		audio.playOnAwake = false;
		audio.Stop();
		
		if(monsterAudio == null || pitAudio == null || treasureAudio == null || earthAudio == null || yeahAudio == null)
		{
			Debug.LogWarning("One of the sounds is null!");
		}
	}

	private void Update ()
	{
		// play sounds
		if(clips.Count > 0 && !audio.isPlaying)
		{
			// Starts the next clip only after the previous one has finished, so queued earth,
			// monster and pit sounds play one after another.
			audio.clip = clips[0];
			clips.RemoveAt(0);
			audio.Play();
		}
	}
	
	public void OnMouseUp()
	{
		// A tile can only be dug next to an open cell. A revealed neighbour counts as open because
		// its collider is disabled and raycasts miss it.
		if( CheckNeighboursForEmpty() )
		{
			PointCounterOld.AddPoints(1);
			
			// Disabling the collider also stops further OnMouseUp calls on this tile, so it scores
			// only once.
			collider.enabled = false;
			renderer.enabled = false;
			
			// dig the earth
			clips.Add(earthAudio);
			
			// check for treasure
			if( CheckOwnFieldForTreasure() )
			{
				PointCounterOld.AddPoints(10);
				
				clips.Add(yeahAudio);
			}
			
			// Each check adds one clip per matching neighbour, so two adjacent monsters queue the
			// monster sound twice.
			CheckNeighboursForMonsters();
			CheckNeighboursForPits();
			CheckNeighboursForTreasure();
			
			if(CheckOwnFieldForDanger()){
				PointCounterOld.ResetPoints();
				Application.LoadLevel(0);
			}


			if(clips.Count > 0)
			{
				audio.clip = clips[0];
				clips.RemoveAt(0);
				audio.Play();
			}
			
			if(isFinish)
			{
				Application.LoadLevel(1);
			}
		}
	}
	
	public bool CheckOwnFieldForTreasure()
	{
		RaycastHit hit;
		// The ray starts one unit above the tile and reaches two units down, so it covers one unit
		// above and one below the tile's position.
		Ray ray = new Ray ( transform.position + Vector3.up, Vector3.down );
		
		if ( Physics.Raycast ( ray, out hit, 2.0f, treasureLayerMask )) 
		{
			if(hit.collider != null)
			{
				AutomaticDeactivate deactivate = hit.collider.GetComponent<AutomaticDeactivate>();
				if(deactivate)
				{
					deactivate.Deactivate();
				}
				
				return true;
			}
		}
		return false;
	}
	
	public bool CheckOwnFieldForDanger()
	{
		if(CheckNeighbourForLayer(Vector3.zero, monsterLayerMask))
			return true;
		if(CheckNeighbourForLayer(Vector3.zero, pitLayerMask))
			return true;		

		return false;
	}
	
	private bool CheckNeighboursForEmpty()
	{
		foreach(Vector3 direction in directions)
		{
			if( CheckNeigbourForEmpty(direction ) )
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool CheckNeigbourForEmpty(Vector3 direction)
	{
		RaycastHit hit;
		Ray ray = new Ray ( transform.position + Vector3.up + direction, Vector3.down );
		
		// This ray is only one unit long and ends at the tile's height. A cell counts as empty
		// when no fog collider lies along it.
		if ( !Physics.Raycast ( ray, out hit, 1.0f, fogLayerMask )) 
		{						
			return true;
		}		
		
		return false;
	}
	
	private bool CheckNeighbourForLayer(Vector3 direction, int layerMask)
	{
		RaycastHit hit;
		Ray ray = new Ray ( transform.position + Vector3.up + direction, Vector3.down );

		if ( Physics.Raycast ( ray, out hit, 2.0f, layerMask)) 
		{						
			return true;
		}
		
		return false;
	}
	
	public void CheckNeighboursForMonsters()
	{
		foreach(Vector3 direction in directions)
		{
			if(CheckNeighbourForLayer(direction, monsterLayerMask))
			{
				Debug.Log("Adding Monster Audio");
				clips.Add(monsterAudio);
			}
		}
	}
	
	public void CheckNeighboursForPits()
	{
		foreach(Vector3 direction in directions)
		{
			if(CheckNeighbourForLayer(direction, pitLayerMask))
			{
				Debug.Log("Adding Pit Audio");
				clips.Add(pitAudio);
			}
		}
	}
	
	public void CheckNeighboursForTreasure()
	{
		foreach(Vector3 direction in directions)
		{
			if(CheckNeighbourForLayer(direction, treasureLayerMask))
			{
				Debug.Log("Adding Treasure Audio");
				clips.Add(treasureAudio);
			}
		}
	}
	
}
