/*
 * Passes Fadein and Fadeout on to a list of child fade controls. Its own Status is recomputed on
 * each read: IN if any child is IN, otherwise OUT. Fadein also makes the group visible, but
 * Fadeout leaves the group's visibility unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupGroupControl : FadeControl {
	// Serializable Fields
	[SerializeField]
	protected List<FadeControl> _fadeList = new List<FadeControl>();
	
	// Property
	public override PopupStatus Status {
		get {
			UpdateStatus();
			return _status;
		}
	}

	// Protected Methods
	protected void UpdateStatus() {
		_status = PopupStatus.OUT;
		for( int i = 0; i < _fadeList.Count; i++ ) {
			if( _fadeList[i].Status == PopupStatus.IN ) {
				_status = PopupStatus.IN;
				break;
			}
		}
	}

	// Public Methods
	public override void Fadein(bool isAnim = true) {
		Visible = true;
		for( int i = 0; i < _fadeList.Count; i++ ) {
			_fadeList[i].Fadein(isAnim);
		}
	}

	public override void Fadeout(bool isAnim = true) {
		for( int i = 0; i < _fadeList.Count; i++ ) {
			_fadeList[i].Fadeout(isAnim);
		}
	}
}
