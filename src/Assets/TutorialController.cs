/*
 * Shows each tutorial entry at most once per player. Awake indexes the inspector entries by
 * TutorialIndex and loads their shown flags for the current player. SetCurrentTutorialText then
 * displays a requested unseen entry through tutorialMenu, records it as shown, fades out the game
 * GUI and pauses the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {

	public DynamicTutorialEntry[] tutorialEntries;
	public DynamicTutorialMenu tutorialMenu;

	private Dictionary<TutorialIndex, DynamicTutorialEntry> sortedTutorialEntries;
	
	public void Awake(){
		sortedTutorialEntries = new Dictionary<TutorialIndex, DynamicTutorialEntry>();
		
		foreach(DynamicTutorialEntry entry in tutorialEntries){
			// If two entries share an index, the later one replaces the earlier.
			sortedTutorialEntries[entry.index] = entry;
			sortedTutorialEntries[entry.index].hasBeenShown = PlayerPreferences.GetTutorialEntry(entry.tutorialEntryKey, GameController.Instance().CurrentPlayer.playerIndex);
		}
		
		showingTutorial = true;
	}
	
	public bool showingTutorial {get; set;}
	
	public void SetCurrentTutorialText(TutorialIndex index){
		
		// A request made while the menu already holds an entry is dropped, not queued; the entry
		// stays unshown, so a later request can still show it.
		if(showingTutorial && tutorialMenu.CurrentTutorialEntry == null){
			if(sortedTutorialEntries.ContainsKey(index)){
				DynamicTutorialEntry entry = sortedTutorialEntries[index];
				
				if(!entry.hasBeenShown)
				{
					sortedTutorialEntries[index].hasBeenShown = true;
					
					PlayerPreferences.SetTutorialEntry(entry.tutorialEntryKey, GameController.Instance().CurrentPlayer.playerIndex, true);
					
					GameGUIController.Instance().GameGUIStartFadeOut(); // HANDLED BY TUTORIAL-CONTROLLER!!
					tutorialMenu.CurrentTutorialEntry = entry;
					tutorialMenu.StartFadeIn();  // HANDLED BY TUTORIAL-CONTROLLER!!
					
					GameController.Instance().Paused = true;
				}
				
			}
		}

	}




	private static TutorialController instance;
	
	public static TutorialController Instance(){
		
		if (!instance){
			instance = FindObjectOfType(typeof(TutorialController)) as TutorialController;
		}
		
		if (!instance){
			GameObject controllerObject = new GameObject("TutorialController");
			instance = controllerObject.AddComponent(typeof(TutorialController)) as TutorialController;
		}
		
		return instance;
		
	}


}
