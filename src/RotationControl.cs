using UnityEngine;

/// <summary>
/// Smoothly turns the object toward a target rotation built up from added angles.
/// </summary>
public class RotationControl : MonoBehaviour {
	// Internal Properties
	public enum TargetRotation {
		X,
		Y,
		Z
	}
	
	
	// Serializable Fields
	[SerializeField]
	protected TargetRotation	_target;
	
	// Protected Fields
	protected Vector3 _rawAngle = new Vector3();
	protected Vector3 _angle = new Vector3();
	
	protected Quaternion _showRotation = new Quaternion();
	protected Quaternion _targetRotation = new Quaternion();
	
	// @ Default Methods
	void Start () {
		_targetRotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		float delta = Time.deltaTime;		
		// Moves a share of the remaining turn each frame, so it eases out and slows near the
		// target.
		transform.rotation = Quaternion.Slerp(transform.rotation, _targetRotation, delta * 1.5f);
	}
	
	// Public Methods
	public void UpdateAngle(Vector3 angle) {
		// Calc Gap
		Vector3 gap = new Vector3();
		
		// @ Update Show
		_targetRotation *= Quaternion.Euler(angle);
		
		_angle = gap;
		_rawAngle = angle;
	}
}
