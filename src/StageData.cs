/*
 * Holds one stage's id, name and colours together with its ordered list of numbered sub-stages,
 * and derives release, clear and completion state from those sub-stages. The constructor creates
 * sub-stages numbered 1..maxNo, each linked back to this stage. Saving and loading are handed to
 * each sub-stage in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageData : Data
{
	public const int STAGE_ID_MIN = 0;
	public const int STAGE_ID_MAX = 1;
	public const int STAGE_ID_PLACTICE = 0;
	protected int _stageId;
	protected string _name = string.Empty;
	protected Color _baseColor = Color.white;
	protected Color _playerColor = Color.white;
	protected List<StageNoData> _noList;
	protected int _releaseCnt = 1;
	protected bool _isReleaseAnim;
	protected bool _isClearAnim;


	public StageData(int stageId, string name, int maxNo, Color bgColor1, Color bgColor2){
		_stageId = stageId;
		_name = name;
		// For example, stage 2 gets the class id "stage_2".
		_classId = string.Format("stage_{0}", _stageId);
		_baseColor = bgColor1;
		_playerColor = bgColor2;

		_noList = new List<StageNoData>();
		// List position i holds number i + 1, which StageNoData.GetNext relies on.
		for(int i = 0; i < maxNo; i++){
			int noId = i + 1;
			StageNoData noDt = new StageNoData(this, noId);
			_noList.Add (noDt);
		}
	}
	
	public int StageId{
		get{ return _stageId; }
	}
	
	public string Name{
		get{ return _name; }
		set{ _name = value; }
	}

	public Color BaseColor{
		get{ return _baseColor;}
	}

	public Color PlayerColor { 
		get{ return _playerColor;} 
	}
	
	public Color GetFadeColor(){
		// Moves the base colour 30% toward white; (0, 0, 1) becomes (0.3, 0.3, 1).
		return Color.Lerp(_baseColor, Color.white, 0.3f);
	}

	public List<StageNoData> NoList{
		get{ return _noList; }
	}

	public int ReleaseCount{
		get{ return _releaseCnt; }
		set{ _releaseCnt = value; }
	}


	public bool IsRelease{
		// The stage counts as released as soon as one sub-stage is released.
		get{ return _noList.Exists(noDt => noDt.IsRelease); }
	}

	public bool IsReleaseAnim{
		get{ return _isReleaseAnim; }
		set{ _isReleaseAnim = value; }
	}

	public bool IsClear{
		get{ 
			// The stage counts as cleared only when every sub-stage is cleared; an empty list
			// counts as cleared.
			return _noList.TrueForAll(noDt => noDt.IsClear);
		}
	}

	public bool IsClearAnim{
		get{ return _isClearAnim; }
		set{ _isClearAnim = value; }
	}


	public float GetCompleteRate(){
		// The fraction of cleared sub-stages; 4 of 16 gives 0.25, and with no sub-stages it is
		// 0/0, which is NaN.
		float r = (float)GetClearCount() / (float)GetCount();
		return r;
	}

	public int GetCount(){
		return _noList.Count;
	}

	public int GetClearCount(){
		return _noList.FindAll(noDt => noDt.IsClear).Count;
	}

	/// <summary>
	/// Assumes StageList is ordered so a stage's position is its id (practice is 0), which puts the
	/// next stage at position _stageId + 1. The last stage returns null.
	/// </summary>
	public StageData GetNext(){
		List<StageData> stageList = Singleton<DataManager>.Instance.StageList;
		int idx = _stageId;
		int nextIdx = idx + 1;
		if(nextIdx < stageList.Count){
			return stageList[nextIdx];
		}
		else{
			return null;
		}
	}
	
	public override void Load (ES2Reader reader){
		// The stage reads and writes no fields of its own here.
		for(int i = 0; i < _noList.Count; i++){
			_noList[i].Load(reader);
		}
	}

	public override void Save (ES2Writer writer){
		for(int i = 0; i < _noList.Count; i++){
			_noList[i].Save(writer);
		}
	}
}
