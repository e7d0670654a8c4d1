/*
 * Base for immediate-mode GUI menus laid out in a virtual space nativeVerticalResolution units
 * tall. OnGUI sets the skin and a uniform scale matrix. The virtual width is recomputed whenever
 * the screen size changes, and Activate toggles the whole object's active state.
 */
using UnityEngine;

public class AbstractMenuBase : TriggerableObject 
{
	public GUISkin skin;
	
	private float scaledScreenWidth;
	
	private int currentScreenWidth; 
	
	private int currentScreenHeight; 
	
	public float nativeVerticalResolution = 1200; 
	
	public void Start()
	{
		scaledScreenWidth = GetScaledScreenWidth();
		
		currentScreenWidth = Screen.width;
		
		currentScreenHeight = Screen.height;
	}
	
	public void OnGUI()
	{
		GUI.skin = skin;
		
		float scale = Screen.height / nativeVerticalResolution;
		
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale, scale, 1));
	}
	
	public float GetScaledScreenWidth()
	{
		// Virtual width keeps the screen's aspect ratio at the virtual height; for example
		// 1920x1080 with 1200 gives 1920*1200/1080 ≈ 2133.
		scaledScreenWidth = (Screen.width * nativeVerticalResolution) / Screen.height;
		return scaledScreenWidth;
	}
	
	public void FixedUpdate()
	{
		if (Screen.width != currentScreenWidth || Screen.height != currentScreenHeight)
		{
			GetScaledScreenWidth();
			
			currentScreenWidth = Screen.width;
			
			currentScreenHeight = Screen.height;
		}
	}
	
	public float ScaledScreenWidth 
	{ 
		get 
		{	
			return scaledScreenWidth;
		} 
	}
	
	public override void Activate()
	{
		gameObject.SetActiveRecursively(!gameObject.active);
	}
}
