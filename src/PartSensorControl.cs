using UnityEngine;

/// <summary>
/// Holds a reference to a target object that other code reads or sets.
/// </summary>
public class PartSensorControl : MonoBehaviour {
	// Serializable Fields
	[SerializeField]
	protected GameObject	_targetObj;

	// Properties
	public GameObject TargetObject {
		get { return _targetObj; }
		set { _targetObj = value; }
	}

	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () {	}
}
