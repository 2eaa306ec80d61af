/*
 * Derives a two-colour skybox gradient from a base colour and writes it into the scene's skybox
 * material.
 */
using UnityEngine;

public class BgControl : MonoBehaviour {
	protected const string STR_COLOR_TOP = "_TopColor";
	protected const string STR_COLOR_BOTTOM = "_BottomColor";

	protected Material _material;
	protected Color _baseClr = Color.white;

	protected virtual void Awake(){
		_material = RenderSettings.skybox;
	}
	#region 非公開

	protected virtual void UpdateColor(Color baseClr){
		_baseClr = baseClr;
		
		// For the top colour, saturation rises by 100/255 and value drops by 200/255; the bottom
		// colour then adds 10/360 hue and 60/255 value, so its value ends 140/255 below the base.
		HsvColor clr = new HsvColor(_baseClr);
		clr.S += 100 / 255f;
		clr.V -= 200 / 255f; 
		_material.SetColor(STR_COLOR_TOP, clr.GetColor());
		
		clr.H += 10 / 360f;
		clr.V += 60 / 255f;
		_material.SetColor(STR_COLOR_BOTTOM, clr.GetColor());
		
		// Reassigning the skybox applies the changed material.
		RenderSettings.skybox = _material;
	}
	#endregion
}
