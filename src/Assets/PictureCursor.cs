/*
 * Draws photoCursor centred on the mouse, flipping the y axis into GUI coordinates and scaling by
 * ScaledScreenWidth over the screen width.
 */
using UnityEngine;

public class PictureCursor : AbstractMenuBase {

	public Texture photoCursor;
	public float size = 64.0f;

	public new void OnGUI(){
		base.OnGUI();

		float scaled = ScaledScreenWidth/Screen.width;
		Vector3 mousePosition = Input.mousePosition;

		GUI.DrawTexture (new Rect(mousePosition.x*scaled - size/2, (Screen.height - Input.mousePosition.y)*scaled - size/2, size, size), photoCursor);
	}

}
