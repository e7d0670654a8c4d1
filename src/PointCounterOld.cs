/*
 * Keeps one static point total and shows it in a TextMesh. AddPoints updates the total and the
 * text of the instance returned by Instance. ResetPoints only zeroes the total, so the text keeps
 * the old value until the next AddPoints or Start.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class PointCounterOld : MonoBehaviour {

	private static int		points;
	private TextMesh		textMesh;	// 3D Text display for the points
	
	private static PointCounterOld instance;
			
	public void Start()
	{
		points = Points;
		textMesh = GetComponent<TextMesh>();	
		textMesh.text = points.ToString();
	}
	
	public static void AddPoints(int pointsCount){
		points += pointsCount;
	
		Instance().GetComponent<TextMesh>().text = points.ToString();
	}
	
	public static int Points{
		get {return points;}
		set {points = value;}
	}
	
	public static void ResetPoints()
	{
		Points = 0;
	}
	
	/// <summary>
	/// Finds the scene's counter once and caches it. If none exists, it creates one, and the
	/// required TextMesh is added along with it.
	/// </summary>
	public static PointCounterOld Instance()
	{
		if(instance == null){
			instance = FindObjectOfType(typeof(PointCounterOld)) as PointCounterOld;
		}
		
		if(instance == null){
			GameObject gameobject = new GameObject("PointCounterOld");
			instance = gameobject.AddComponent<PointCounterOld>();
			
			Debug.LogWarning("There is no point counter in the scene! Creating!");
		}
		
		return instance;
	}
}
