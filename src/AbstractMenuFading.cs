/*
 * Adds animated show and hide transitions to a scaled menu. Start builds the hidden state for the
 * chosen effect type, which may be an off-screen offset, zero scale or a start alpha or linear
 * value. StartFadeIn and StartFadeOut only set targets: Update eases the current alpha, position,
 * scale and linear value toward them each frame, and OnGUI applies them to GUI.matrix and
 * GUI.color. When a fade-out reaches its targets, the object deactivates itself and starts the
 * fade-in of any menu named through StartFadeOutTo. Subclasses call base.OnGUI before drawing so
 * their controls inherit the transform.
 */
using UnityEngine;

public class AbstractMenuFading : AbstractMenuBase
{
	public float effectSpeed = 6;
	
	public GUIFadeEffectType effectType;
	
	public bool startFadedIn;
	
	/// <summary>
	/// Holds the hidden-state values for the configured effect type; it is set in Start, so
	/// StartFadeOut and ResetFading rely on Start having run.
	/// </summary>
	private GUIFadeEffect effect;
	
	/// <summary>
	/// The current values are what OnGUI draws with, and Update eases them toward the target fields
	/// below; fully shown is alpha 1, offset zero, scale one and linear value one.
	/// </summary>
	protected Vector2 currentPos = Vector2.zero;
	
	private float currentAlpha = 1;
	
	private Vector2 currentScale = new Vector2(1, 1);

	protected float currentLinearEffectValue = 1;
	
	private Vector2 targetScale = new Vector2(1, 1);
	
	private Vector2 targetPos = Vector2.zero;
	
	private float targetAlpha = 1;

	private float targetLinearEffectValue = 1.0f;

	/// <summary>
	/// True after StartFadeIn and false after StartFadeOut; Update deactivates the object only when
	/// this is false.
	/// </summary>
	private bool fadingIn;
	
	private bool isFading;
	
	private AbstractMenuFading fadeToMenu;
	
	public void Start()
	{
		base.Start();
		
		switch (effectType)
		{
			case GUIFadeEffectType.alpha:
	                        effect = new GUIFadeEffect
	                        {
	                                type = effectType,
	                                initialScale = new Vector2(1, 1),
	                                startPositionOffset = new Vector2(0, 0),
	                                startLinearEffectValue = 1
	                        };
	                        break;
	                case GUIFadeEffectType.down:
	                        // Offsets are in screen pixels, a full screen height or width, so the
	                        // menu starts entirely off-screen on that side.
	                        effect = new GUIFadeEffect
	                        {
	                                type = effectType,
	                                initialScale = new Vector2(1, 1),
	                                startPositionOffset = new Vector2(0, -Screen.height),
	                                startAlpha = 1, 
	                                startLinearEffectValue = 1
	                        };
	                        break;
	                case GUIFadeEffectType.left:
	                        effect = new GUIFadeEffect
	                        {
	                                type = effectType,
	                                initialScale = new Vector2(1, 1),
	                                startPositionOffset = new Vector2(-Screen.width, 0),
	                                startAlpha = 1
	                        };
	                        break;
	                case GUIFadeEffectType.right:
	                        effect = new GUIFadeEffect
	                        {
	                                type = effectType, 
	                                initialScale = new Vector2(1, 1), 
	                                startPositionOffset = new Vector2(Screen.width, 0), 
	                                startAlpha = 1, 
	                                startLinearEffectValue = 1
	                        };
	                        break;
	                case GUIFadeEffectType.scale:
	                        // The scale effect starts at zero scale; the matrix scales about the
	                        // top-left origin, so the menu grows out of that corner.
	                        effect = new GUIFadeEffect
	                        {
	                                type = effectType, 
	                                initialScale = new Vector2(0, 0), 
	                                startPositionOffset = new Vector2(0, 0), 
	                                startAlpha = 1, 
	                                startLinearEffectValue = 1
	                        };
	                        break;
	                case GUIFadeEffectType.up:
	                        effect = new GUIFadeEffect
	                        {
	                                type = effectType, 
	                                initialScale = new Vector2(1, 1), 
	                                startPositionOffset = new Vector2(0, Screen.height), 
	                                startAlpha = 1, 
	                                startLinearEffectValue = 1
	                        };
	                        break;
	                case GUIFadeEffectType.linear:
	                        effect = new GUIFadeEffect
	                        {
	                                type = effectType,
	                                initialScale = new Vector2(1, 1),
	                                startPositionOffset = new Vector2(0, 0),
	                                startAlpha = 1
	                        };
	                        break;
			default:
				 effect = new GUIFadeEffect
	                        {
	                                type = effectType,
	                                initialScale = new Vector2(1, 1),
	                                startPositionOffset = new Vector2(0, 0),
	                                startAlpha = 1,
	                                startLinearEffectValue = 1
	                        };
				break;
		}
		
		// Shown from the start: the current values already equal the shown targets, so no
		// animation plays.
		if (startFadedIn)
		{
			currentAlpha = 1;
			
			currentPos = new Vector2(0, 0);
			
			currentScale = new Vector2(1, 1);

			currentLinearEffectValue = 1;
			
			StartFadeIn();
		}
		else if (!fadingIn)
		{
			// Reached when StartFadeIn was not called before Start. The menu snaps to its hidden
			// state and targets that same state, so the first Update finds every target reached
			// and deactivates the object.
			currentAlpha = effect.startAlpha;
			
			currentPos = effect.startPositionOffset;
			
			currentScale = effect.initialScale;

			currentLinearEffectValue = effect.startLinearEffectValue;
			
			StartFadeOut();
		}
	}
	
	public void Update()
	{
		bool alphaReached = false;
		
		bool scaleReached = false;
		
		bool posReached = false;

		bool linearEffectValueReached = false;
		
		float delta = Time.deltaTime;
		
		// Clamping the frame time to 0.1 s keeps the step factor delta*effectSpeed at or below 0.6
		// for the default speed, so one long frame cannot jump past a target.
		if (delta > 0.1f)
			delta = 0.1f;
		
		//alpha
		
		float alphaDelta = targetAlpha - currentAlpha;
		
		// Each channel moves a fraction of its remaining distance per frame. Example: alpha 0
		// toward 1 at delta 0.016 and speed 6 moves 0.096, then 0.096 of the remaining 0.904, and
		// so on until the gap is within 0.01, where it snaps.
		if (alphaDelta > 0.01)
		{
			currentAlpha += alphaDelta * delta * effectSpeed;
			
			if (currentAlpha > targetAlpha)
			{
				currentAlpha = targetAlpha;
				
				alphaReached = true;
			}
		}
		else if (alphaDelta < -0.01)
		{
			currentAlpha += alphaDelta * delta * effectSpeed;
			
			if (currentAlpha < targetAlpha)
			{
				currentAlpha = targetAlpha;
				
				alphaReached = true;
			}
		}
		else
		{
			currentAlpha = targetAlpha;
			
			alphaReached = true;
		}
		
		//position
		
		Vector2 posDelta = targetPos - currentPos;
		
		// A squared magnitude of 0.01 means any remaining distance under 0.1 pixel snaps to the
		// target.
		if (posDelta.sqrMagnitude > 0.01f)
		{
			currentPos += posDelta * delta * effectSpeed;
		}
		else
		{
			currentPos = targetPos;
			
			posReached = true;
		}
		
		//scale
		
		Vector2 scaleDelta = targetScale - currentScale;
		
		if (scaleDelta.sqrMagnitude > 0.01f)
		{
			currentScale += scaleDelta * delta * effectSpeed;
		}
		else
		{
			currentScale = targetScale;
			
			scaleReached = true;
		}
		
		//linear effect value

		float linearEffectValueDelta = targetLinearEffectValue - currentLinearEffectValue;
		
		if (linearEffectValueDelta > 0.01)
		{
			currentLinearEffectValue += linearEffectValueDelta * delta * effectSpeed;
			
			if (currentLinearEffectValue > targetLinearEffectValue)
			{
				currentLinearEffectValue = targetLinearEffectValue;
				
				linearEffectValueReached = true;
			}
		}
		else if (linearEffectValueDelta < -0.01)
		{
			// A decreasing linear value falls at a constant effectSpeed per second, not in
			// proportion to the gap as the other channels do.
			currentLinearEffectValue -= delta * effectSpeed;
			
			if (currentLinearEffectValue < targetLinearEffectValue)
			{
				currentLinearEffectValue = targetLinearEffectValue;
				
				linearEffectValueReached = true;
			}
		}
		else
		{
			currentLinearEffectValue = targetLinearEffectValue;
			
			linearEffectValueReached = true;
		}


		// isFading stays true until every channel reports reached in the same frame.
		isFading = true;
		if ((alphaReached && posReached) && scaleReached && linearEffectValueReached)
			isFading = false;
		
		
		if (alphaReached && posReached && scaleReached && linearEffectValueReached)
		{
			// A finished fade-in leaves the object active. A finished fade-out first hands over to
			// fadeToMenu, then deactivates this object and its children, which also stops its
			// Update.
			if (!fadingIn)
			{
				if (fadeToMenu != null)
				{
					fadeToMenu.StartFadeIn();
					fadeToMenu = null;
				}
				
				gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public bool IsFading()
	{
		return isFading;
	}

	public virtual void StartFadeIn()
	{
		fadingIn = true;
		
		// Reactivating first lets Update run again, driving the fade-in from wherever the current
		// values are.
		gameObject.SetActiveRecursively(true);
		
		targetScale = new Vector2(1, 1);
		
		targetPos = Vector2.zero;
		
		targetAlpha = 1;

		targetLinearEffectValue = 1;

		isFading = true;
	}
	
	public virtual void StartFadeOut()
	{
		fadingIn = false;
		
		targetScale = effect.initialScale;
		
		targetPos = effect.startPositionOffset;
		
		targetAlpha = effect.startAlpha;

		targetLinearEffectValue = effect.startLinearEffectValue;

		isFading = true;
	}
	
	public void StartFadeOutTo(AbstractMenuFading targetMenu)
	{
		fadeToMenu = targetMenu;
		
		StartFadeOut();
	}
	
	/// <summary>
	/// Snaps alpha, scale and position to the hidden state without changing any target; the linear
	/// value is left as it is.
	/// </summary>
	public void ResetFading()
	{
		fadeToMenu = null;
		
		currentAlpha = effect.startAlpha;
		
		currentScale = effect.initialScale;
		
		currentPos = effect.startPositionOffset;
	}
	
	/// <summary>
	/// Reports the direction of the last requested fade, not whether the object is active or
	/// visible.
	/// </summary>
	public bool IsActive()
	{
		return fadingIn;
	}
	
	public void OnGUI()
	{
		GUI.skin = skin;
		
		float scale = Screen.height / nativeVerticalResolution;
		
		// TRS applies translation after scaling, so currentPos is in screen pixels while
		// currentScale multiplies the resolution scale; for example, screen height 600, native
		// 1200 and currentScale 0.5 give 0.25.
		GUI.matrix = Matrix4x4.TRS(new Vector3(currentPos.x, currentPos.y, 0), Quaternion.identity, new Vector3(scale * currentScale.x, scale * currentScale.y, 1));
		
		Color color = GUI.color;
		
		color.a = currentAlpha;
		
		GUI.color = color;
	}
	
	public override void Activate()
	{
		// An active menu fades out and an inactive one fades in.
		if (gameObject.active)
		{
			StartFadeOut();
		}
		else
		{
			StartFadeIn();
		}
	}
}
