/*
 * Checks SortTest's two sorts by reading its private number array through reflection and comparing
 * it with the result of Array.Sort.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SortTestTests
{
	// SortTest keeps its numbers in a private field and never shows them
	static int[] Numbers()
	{
		SortTest s = (SortTest)UnityEngine.Object.FindObjectOfType(typeof(SortTest));
		return (int[])typeof(SortTest).GetField("numberArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
	}

	[Theory]
	[InlineData("Standard")]
	[InlineData("Quick")]
	public void BothSortsLeaveTheNumbersInOrder(string sort)
	{
		using var p = new Play(Builds.SortTest());
		p.Do("frames 1", "click New Numbers", "click " + sort);
		// Cloned first because Array.Sort works in place and would otherwise sort the game's own
		// array before Sort is clicked.
		int[] expected = (int[])Numbers().Clone();
		Array.Sort(expected);
		p.Do("click Sort");
		Assert.Equal(expected, Numbers());
		string screen = p.Screen();
		Assert.Contains("Sorted by " + sort + " Sort", screen);
		// Parsed with the invariant culture so that a decimal point reads the same on any machine.
		float time = float.Parse(Regex.Match(screen, "Time to sort: (\\S+)\"").Groups[1].Value, CultureInfo.InvariantCulture);
		Assert.InRange(time, 0f, 5f);
	}

	[Fact]
	public void SortBeforeNewNumbersDoesNothing()
	{
		using var p = new Play(Builds.SortTest());
		p.Do("frames 1", "click Sort", "frames 1");
		// Without New Numbers the array field stays null and Sort shows no result.
		Assert.Null(Numbers());
		Assert.DoesNotContain("Sorted by", p.Screen());
	}
}
