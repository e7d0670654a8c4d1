/*
 * Tracks the player entering and leaving one room. The first entry awards points and marks the
 * temple part visited. Each entry that needs it builds a playlist of warning clips for
 * neighbouring rooms that still hold an untriggered pit trap, monster or treasure chest. While the
 * player is inside, Update plays those clips one after another and loops back to the first. Enter
 * and Leave work as a pair: Enter does nothing until Leave has cleared `entered`, and the two
 * switch the arrow trap object on and off. One entry can request several tutorial texts, in the
 * order of the checks.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class RoomController : MonoBehaviour
{
	public TemplePartCreator templePartCreator;
	public AudioClip treasureRoomSound;
	public AudioClip trapRoomSound;
	public AudioClip monsterRoomSound;
	
	public bool hasSnakeNeighbour{ get; set; }
	public bool hasTreasureNeighbour{ get; set; }
	public bool hasTrapPitNeighbour{ get; set; }
	
	/// <summary>
	/// Guards Enter against repeat calls until Leave resets it.
	/// </summary>
	private bool entered = false;
	/// <summary>
	/// Stays true after the first entry, so points, the visited flag and the Kongregate stat are
	/// counted once per room.
	/// </summary>
	private bool enteredOnce = false;
	/// <summary>
	/// Set by SetSoundList when it adds any clip, so later entries rebuild the list and neighbours
	/// triggered since then drop out.
	/// </summary>
	private bool hasSoundingNeighbour = false;
	
	private List<AudioClip> audioList;
	private int audioIndex = 0;
	
	// Use this for initialization
	void Start ()
	{
		audioList = new List<AudioClip>();
		audio.loop = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Waits for the current clip to end before starting the next, which is why Start turns
		// looping off.
		if (entered && audioIndex < audioList.Count && !audio.isPlaying)
		{
			audio.clip = audioList[audioIndex];
			audio.Play();
			audioIndex++;
			// Wraps the index so the playlist repeats while the player stays; with two clips it
			// plays A (index becomes 1), then B (index becomes 2, reset to 0), then A again.
			if (audioIndex >= audioList.Count)
			{
				audioIndex = 0;
			}
		}
	}
	
	public void Enter()
	{
		if (!entered)
		{
			entered = true;
			
			// Activate Arrow Trap proximity trigger.
			if (templePartCreator.arrowTrap)
			{
				TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.ArrowTrap);
				templePartCreator.arrowTrap.SetActive(true);
			}
			
			// On the first entry this flag is still false, so the list is built only by the
			// enteredOnce branch below; later entries rebuild it only if an earlier build found a
			// sounding neighbour.
			if (hasSoundingNeighbour)
			{
				SetSoundList();
			}

			if (!enteredOnce)
			{
				GameController.Instance().AddPoints(10);
				if (templePartCreator.LevelPartData.NumNeighbours() > 2)
				{
					TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Intersection);
				}
				if (GameController.Instance().compiledForKongregate)
				{
					KongregateAPI.Instance().SubmitStat(KongregateAPI.RoomsSearched, 1);
				}
				enteredOnce = true;
				templePartCreator.Visited = true;
				SetSoundList();
			}
			
			// SetSoundList only ever sets these flags to true.
			if (hasTreasureNeighbour)
			{	TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Treasure); }
			if (hasSnakeNeighbour)
			{	TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Monster); }
			if (hasTrapPitNeighbour)
			{	TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.PitTrap); }
			if (templePartCreator.hasArtefact)
			{	TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Artefact); }
			if (templePartCreator.hasPlant)
			{	TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Plant); }
			if (templePartCreator.hasFloorVines)
			{	TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.FloorVines); }
			if (templePartCreator.hasMagicWell)
			{	TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.MagicWell); }
			if (templePartCreator.hasVases)
			{	TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Vases); }
		}
	}
	
	public void Leave()
	{
		entered = false;
		audio.Stop();
		audioIndex = 0;
		
		// Disable Arrow Trap proximity trigger.
		if (templePartCreator.arrowTrap)
		{
			templePartCreator.arrowTrap.SetActive(false);
		}
	}
	
	private void SetSoundList()
	{
		// Replaces the old playlist; one neighbour can add up to three clips, one per matching
		// condition.
		audioList = new List<AudioClip>();
		audioIndex = 0;
		
		// Reads neighbour slots 1 through 4 and skips null entries.
		for (int i = 1; i < 5; i++)
		{
			LevelPart neighbour = templePartCreator.LevelPartData.neighbourLevelParts[i];
			if (neighbour != null)
			{
				if (neighbour.trapType == TrapType.Pit && !neighbour.templePartCreator.pitTrap.Triggered)
				{
					audioList.Add(trapRoomSound);
					hasTrapPitNeighbour = true;
					hasSoundingNeighbour = true;
				}
				if (neighbour.trapType == TrapType.Monster && !neighbour.templePartCreator.monsterSnake.Triggered)
				{
					audioList.Add(monsterRoomSound);
					hasSnakeNeighbour = true;
					hasSoundingNeighbour = true;
				}
				if (neighbour.chestPosition != CardinalDirection.None && !neighbour.templePartCreator.treasureChest.Triggered)
				{
					audioList.Add(treasureRoomSound);
					hasTreasureNeighbour = true;
					hasSoundingNeighbour = true;
				}
			}
		}
	}
}
