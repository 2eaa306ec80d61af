using UnityEngine;

/// <summary>
/// Base player that tints its body material.
/// </summary>
public class PlayerControl : MonoBehaviour {
	// Const
	protected const string STR_COLOR = "_Color";
	
	// Serializable Fields
	[SerializeField]
	protected Material _bodyMaterial;

	[Space(20)]
	protected Color _bodyClr = Color.white;
	
	// @ Default Methods
	protected virtual void Awake () {
	}

	// @ Public Methods
	protected virtual void UpdateColor(Color bodyClr) {
		_bodyClr = bodyClr;
		
		// @ Material is not ready
		if( _bodyMaterial != null ) {
			// @ Color
			HsvColor hsv = new HsvColor(_bodyClr);
			// The color is passed through HsvColor before being set.
			_bodyMaterial.SetColor(STR_COLOR, hsv.GetColor());
		}
	}
}
