/// <summary>
/// Draws the logo texture at its native size, centered horizontally at the top of the scaled
/// screen, on top of the fading menu base.
/// </summary>
public class TempleTourLogo : AbstractMenuFading {
	
	public UnityEngine.Texture2D logoTexture;
	
	public void Start() {
		base.Start();
	}
	
	public void OnGUI() {
		base.OnGUI();
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((ScaledScreenWidth - logoTexture.width) / 2.0f, 0.0f, logoTexture.width, logoTexture.height), logoTexture);
	}
}
