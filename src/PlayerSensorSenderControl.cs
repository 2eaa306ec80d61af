using UnityEngine;

/// <summary>
/// Lets a trigger opt out of sensor detection through IsValid.
/// </summary>
public class PlayerSensorSenderControl : MonoBehaviour {
	// Serializable Fields
	[SerializeField]
	protected bool 				_isValid = true;

	// Properties
	public bool IsValid { 
		get { return _isValid; }
		set { _isValid = value; }
	}

	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () {	}
}
