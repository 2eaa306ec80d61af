/*
 * Tracks the objects inside this sensor's trigger collider, each sensor tagged with a direction,
 * and IsValid reports whether at least one is inside. An object with a PlayerSensorSenderControl
 * whose IsValid is false at entry is not recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSensorControl : MonoBehaviour {
	// Serializable Fields
	[SerializeField]
	protected ControlDirection		_direction;

	// Protected Fields
	protected List<GameObject>		_collisionList = new List<GameObject>();
	
	// Properties
	public ControlDirection Direction {
		get { return _direction; }
		set { _direction = value; }
	}

	// Methods
	public bool IsValid() {
		return 0 < _collisionList.Count;
	}

	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () {	}
	
	// Collision Event
	void OnTriggerEnter(Collider collider) {
		PlayerSensorSenderControl senderCtl = collider.gameObject.GetComponent<PlayerSensorSenderControl>();
		if( senderCtl != null && !senderCtl.IsValid ) return;
		
		// The Contains check lists each object once, even if several of its colliders enter.
		if( !_collisionList.Contains(collider.gameObject)) {
			_collisionList.Add(collider.gameObject);
		}
	}
	
	void OnTriggerExit(Collider collider) {
		if( _collisionList.Contains(collider.gameObject)) {
			_collisionList.Remove(collider.gameObject);
		}
	}
}
