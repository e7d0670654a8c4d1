using UnityEngine;

// The sort test: one scene in which SortTest makes an array of random numbers and sorts it with the sort picked
// ("Standard" or "Quick"), saying which sort ran and how long it took.
public static class SortTestScene
{
	public static void SortTestScreen()
	{
		SortTest sortTest = new GameObject("SortTest").AddComponent<SortTest>();
		sortTest.numberOfNumbers = 100;
	}
}
