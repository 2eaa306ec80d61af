/*
 * Reports whether a direction is open: every non-null sensor assigned to that direction must have
 * something inside it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSensorGroupControl : MonoBehaviour {
	// Serializable Fields
	[SerializeField]
	protected List<PlayerSensorControl> _sensorList = new List<PlayerSensorControl>();
	
	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () {	}

	public bool IsValid(ControlDirection direction) {
		for( int i = 0; i < _sensorList.Count; i++ ) {
			PlayerSensorControl sensorCtl = _sensorList[i];
			if( sensorCtl == null ) continue;
			if( sensorCtl.Direction == direction ) {
				if( !sensorCtl.IsValid() ) {
					return false;
				}
			}
		}

		// If no sensor matches the direction, the result is true.
		return true;
	}
}
