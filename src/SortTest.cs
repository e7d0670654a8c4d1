/*
 * Shows a GUI that fills an array with random integers and sorts it with a bubble sort or a
 * recursive quicksort, chosen in a selection grid. It then displays how long the sort took. Both
 * sorts work in place on numberArray, so pressing Sort again times an already sorted array.
 * numberString carries the status text to the label on every GUI pass.
 */
using System;
using UnityEngine;

public class SortTest : MonoBehaviour {
	
	private int[] numberArray;
	
	private SortType sortType;
	
	public int numberOfNumbers = 100;
	
	private string numberString = string.Empty;
	
	private string[] selectionGridCaptions = { "Standard", "Quick" };
	
	private float sortStartTime;
	private float sortEndTime;
	
	private bool sorted = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnGUI()
	{
		// Each sort clears sorted, so the next GUI pass logs once and sets it back.
		if(!sorted)
		{
			Debug.Log ("Not Sorted");
			sorted = true;
		}
		
		GUILayout.BeginArea(new Rect(0,0,Screen.width, Screen.height-150));
		GUILayout.Label(numberString);
		GUILayout.EndArea();
		
		GUI.Label( new Rect( (Screen.width - 400) / 2, Screen.height - 150, 400, 40 ), "Time to sort: " + (sortEndTime - sortStartTime));
		
		if( GUI.Button ( new Rect( 10, Screen.height - 50, 200, 40), "New Numbers" ))
		{			
			numberString = "Creating new number array.";
			CreateNewNumberArray();
		}
		
		// Grid indices 0 and 1 map to Standard and Quick through the enum order, which matches the
		// captions.
		sortType = (SortType) GUI.SelectionGrid ( new Rect( (Screen.width - 400) / 2, Screen.height - 50, 400, 40 ), 
			(int)sortType, selectionGridCaptions, 2 );
		
		if( GUI.Button ( new Rect ( Screen.width - 210, Screen.height - 50, 200, 40), "Sort") )
		{
			// Skips sorting before New Numbers has been pressed, or when numberOfNumbers is zero.
			if(numberArray != null && numberArray.Length > 0)
			{
				numberString = "Sorting by " + sortType.ToString();
				sortStartTime = Time.realtimeSinceStartup;
				
				switch(sortType)
				{
				case SortType.Standard:
					StandardSort();
					break;
				case SortType.Quick:
					QuickSort();
					break;
				}
				sortEndTime = Time.realtimeSinceStartup;
			}
		}
	}
	
	public void StandardSort()
	{
		// Bubble sort: each pass carries the largest remaining value to index i-1, so the next
		// pass stops one element earlier.
		for( int i = numberArray.Length; i > 1; i-- )
		{
			for ( int j = 0; j < i-1; j++ )
			{
				if(numberArray[j] > numberArray[j+1])
				{
					int temp = numberArray[j];
					numberArray[j] = numberArray[j+1];
					numberArray[j+1] = temp;
				}
			}
		}
		
		sorted = false;
		
		numberString = "Sorted by Standard Sort";
	}
	
	public void QuickSort()
	{
		QuickSortStep ( 0, numberArray.Length - 1 );
		
		sorted = false;
		
		numberString = "Sorted by Quick Sort";
	}
	
	private void QuickSortStep( int links, int rechts )
	{
		if ( links < rechts )
		{
			int k = Divide ( links, rechts );		
			QuickSortStep ( links, k - 1 );
			QuickSortStep ( k + 1, rechts );
		}		
	}
	
	/// <summary>
	/// Partitions around the last element and returns its final index. For [3,1,2] the first swap
	/// gives [1,3,2], then 3 swaps with the pivot, giving [1,2,3] and returning 1.
	/// </summary>
	private int Divide ( int links, int rechts )
	{
		int i = links;
		int j = rechts-1;
		
		int temp = numberArray[rechts];
		
		do 
		{
			while ( numberArray[i] <= temp && i < rechts  ) i++;
			while ( numberArray[j] >= temp && j > links   ) j--;
			
			if ( i < j )
			{
				int tempRight = numberArray[i];
				numberArray[i] = numberArray[j];
				numberArray[j] = tempRight;
			}
						
		} while ( i < j );
		
		if ( numberArray[i] > temp )
		{
			int tempLeft = numberArray[i];
			numberArray[i] = numberArray[rechts];
			numberArray[rechts] = tempLeft;
		}
		
		return i;	
	}
	
	private void CreateNewNumberArray()
	{
		numberArray = new int[numberOfNumbers];
		
		for ( int i = 0; i < numberArray.Length; i++ )
		{
			// Integer Random.Range excludes its upper bound, so with 100 numbers the values run
			// from 1 to 99.
			numberArray[i] = UnityEngine.Random.Range ( 1, numberOfNumbers );
		}
		
		numberString = "New Number Array created";
	}
		
}
