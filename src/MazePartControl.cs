/*
 * Base for maze pieces placed on one of six maze surfaces. Each piece adds itself to the
 * GameMazeControl found on itself or a parent during Awake, and UpdatePart sets its rotation from
 * the serialized surface and direction. The lifecycle and event methods are empty virtual hooks
 * for subclasses, and GetReverseSurface maps a surface to its opposite.
 */
using UnityEngine;

public class MazePartControl : MonoBehaviour {
	[SerializeField]
	public static bool AutoRefresh = false;

	// Serializable Fields
	[Space(10)]
	[SerializeField]
	protected MazeSurface _surface;
	
	/// <summary>
	/// Only read in this class, so it stays false unless a subclass sets it.
	/// </summary>
	protected bool _isFlip;
	
	[SerializeField]
	protected ControlDirection _direction = ControlDirection.Forward;

	// Default Methods
	protected virtual void Awake() {
		// @ Set part list
		GameMazeControl mazeCtl = gameObject.transform.GetComponentInParent<GameMazeControl>();
		// Registration needs a GameMazeControl on this object or an ancestor.
		mazeCtl.PartControlList.Add(this);
	}

	// Use this for initialization
	protected virtual void Start () {
	}

	protected virtual void OnDestroy() {
	}
	
	// Update is called once per frame
	protected virtual void Update () {
	}

	// Public Methods
	public virtual void UpdateBySurface(MazeSurface surface) {
	}

	public virtual void UpdateByGameStatus(GameStatus status) {
	}

	public virtual void Pause() {
	}

	public virtual void Resume() {
	}
	
	public virtual void UpdatePart() {
		// @ Direction Fixed
		Quaternion qtn = new Quaternion();
		// The surface turn steps 90 degrees about the Right axis in the order Top, Back, Bottom,
		// Front; Right and Left instead turn 90 degrees about the Front and Back axes.
		switch(_surface) {
		case MazeSurface.Top:
			qtn = Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Right) * 0);	
			break;
		case MazeSurface.Back:
			qtn = Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Right) * 90);
			break;
		case MazeSurface.Bottom:
			qtn = Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Right) * 180);
			break;
		case MazeSurface.Front:
			qtn = Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Right) * 270);
			break;
		case MazeSurface.Right:
			qtn = Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Front) * 90);
			break;
		case MazeSurface.Left:
			qtn = Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Back) * 90);
			break;
		}
		
		// @ Direction Setting
		float offset = _isFlip ? 180f : 0f;
		switch(_direction) {
		case ControlDirection.Forward:
			// Multiplying on the right applies the direction turn in the frame already rotated by
			// the surface turn.
			qtn *= Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Top) * offset);
			break;
		case ControlDirection.Back:
			qtn *= Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Top) * (180f + offset));
			break;
		case ControlDirection.Right:
			qtn *= Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Top) * (90f + offset));
			break;
		case ControlDirection.Left:
			qtn *= Quaternion.Euler(GameStageControl.GetVectorBySurface(MazeSurface.Top) * (270f + offset));
			break;
		}
		transform.rotation = qtn;
	}
	
	// Protected Methods
	protected MazeSurface GetReverseSurface(MazeSurface surface) {
		switch(surface) {
		case MazeSurface.Top:
			return MazeSurface.Bottom;
		case MazeSurface.Bottom:
			return MazeSurface.Top;
		case MazeSurface.Front:
			return MazeSurface.Back;
		case MazeSurface.Back:
			return MazeSurface.Front;
		case MazeSurface.Right:
			return MazeSurface.Left;
		case MazeSurface.Left:
			return MazeSurface.Right;
		}
		// Any value not matched above falls back to Top.
		return MazeSurface.Top;
	}
}
