/*
 * Holds a shared material and the maze bounds, and fills the material for a stage. UpdateTexture
 * loads a numbered stage texture from Resources and tiles it at quarter scale. UpdateColor derives
 * top, front, right and rim gradient colours from one base colour in HSV and sets the vertical
 * gradient range from the bounds. Both are protected and virtual, and both do nothing when no
 * material is assigned.
 */
using UnityEngine;

public class MazeControl : MonoBehaviour {

	#region 상수
	protected const string STR_COLOR_TOP = "_TopColor";			//색 변수이름
	protected const string STR_COLOR_BOTTOM = "_BottomColor";
	#endregion

	#region 변수
	[SerializeField]
	protected Material _sharedMaterial = null;				//재질
	protected Color _baseClr = Color.white;			//기본색
	[SerializeField]
	protected Bounds _bounds = new Bounds();					//바운드
	#endregion

	#region 프로퍼티
	//재질 셋업
	public Material SharedMaterial{
		get{ return _sharedMaterial; }
		set{ _sharedMaterial = value; }
	}
	//바운드 셋업
	public Bounds Bounds{
		get{ return _bounds; }
		set{ _bounds = value; }
	}
	#endregion

	#region 유니티 메서드
	//인스턴스 생성 메서드
	protected virtual void Awake(){
	}
	#endregion

	#region 메서드
	//텍스쳐갱신
	protected virtual void UpdateTexture(int stageId){
		if(_sharedMaterial != null){
			// The id is padded to three digits, so stage 7 loads Textures/game_stage_texture_007.
			string imgPath = string.Format("Textures/game_stage_texture_{0:000}" , stageId);
			Texture2D imgTxt = Resources.Load<Texture2D>( imgPath );
			_sharedMaterial.SetTexture("_MainTex", imgTxt);
			_sharedMaterial.mainTextureScale = new Vector2(0.25f , 0.25f);
		}
	}
	//갱신 메서드
	protected virtual void UpdateColor(Color baseClr){
		_baseClr = baseClr;
		
		if(_sharedMaterial != null){
			// The gradient starts at minus half the bounds' height and spans its full height. For
			// example, size.y 4 gives a start of -2 and a height of 4.
			_sharedMaterial.SetFloat("_GradientStartY", -_bounds.extents.y);
			_sharedMaterial.SetFloat("_GradientHeight", _bounds.size.y);
			_sharedMaterial.SetFloat("_AmbientPower", 0.0f);
			
			// Each face starts from a fresh copy of the base colour. Top uses it unchanged. Front
			// and right shift the hue 30 degrees down and up, and rim shifts it 10 degrees down;
			// each of these adds 50/255 saturation and loses 30, 30 or 60/255 value. Every bottom
			// variant adds another 50/255 saturation and loses 80/255 value, except top's, which
			// loses 20/255.
			HsvColor mainHsv = new HsvColor(_baseClr);
			HsvColor destHsv = new HsvColor( mainHsv.GetColor() );
			_sharedMaterial.SetColor(STR_COLOR_TOP, destHsv.GetColor());
			destHsv.S += (50f / 255f);
			destHsv.V -= (20f / 255f);
			_sharedMaterial.SetColor("_TopColorBottom", destHsv.GetColor());
			
			destHsv = new HsvColor( mainHsv.GetColor() );
			destHsv.H -= (30f / 360f); 
			destHsv.S += (50f / 255f);
			destHsv.V -= (30f / 255f);
			_sharedMaterial.SetColor("_FrontColor", destHsv.GetColor());
			destHsv.S += (50f / 255f);
			destHsv.V -= (80f / 255f);
			_sharedMaterial.SetColor("_FrontColorBottom", destHsv.GetColor());
			
			destHsv = new HsvColor( mainHsv.GetColor() );
			destHsv.H += (30f / 360f);
			destHsv.S += (50f / 255f);
			destHsv.V -= (30f / 255f);
			_sharedMaterial.SetColor("_RightColor", destHsv.GetColor());
			destHsv.S += (50f / 255f);
			destHsv.V -= (80f / 255f);
			_sharedMaterial.SetColor("_RightColorBottom", destHsv.GetColor());
			
			destHsv = new HsvColor( mainHsv.GetColor() );
			destHsv.H -= (10f / 360f);
			destHsv.S += (50f / 255f);
			destHsv.V -= (60f / 255f);
			_sharedMaterial.SetColor("_RimColor", destHsv.GetColor());
			destHsv.S += (50f / 255f);
			destHsv.V -= (80f / 255f);
			_sharedMaterial.SetColor("_RimColorBottom", destHsv.GetColor());
		}
	}
	#endregion
}
