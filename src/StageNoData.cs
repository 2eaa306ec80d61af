/*
 * Tracks one numbered sub-stage, linked to its parent stage: its play and clear counts, its
 * release flag and its one-shot animation flags. Play and Clear update the counts at runtime. Load
 * and Save persist only the two counts under fixed keys, and Load derives the release flag from
 * the clear count.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageNoData : Data
{
	public const int NO_ID_MIN = 1;
	public const int NO_ID_MAX = 16;
	public const int NO_ID_MAX_PLACTICE = 3;

	protected const string KEY_PLAYCNT = "playcnt";
    protected const string KEY_CLEARCNT = "clearcnt";

	protected StageData _parentDt;

    protected int _noId = 1;
	protected string _name = string.Empty;
    protected int _playCount;
	protected int _clearCount;
	protected bool _isRelease;
	protected bool _isReleaseAnim;
	protected bool _isClearAnim;

	public StageNoData(StageData parentDt, int noId){
		_parentDt = parentDt;
		_noId = noId;
		_name = _noId.ToString();
		// For example, number 3 of stage 1 gets "stageno_1_3".
		_classId = string.Format("stageno_{0}_{1}", _parentDt.StageId, _noId);
	}
	
	public StageData ParentData{
		get{ return _parentDt;}
	}

    public int NoId {
		get{ return _noId; }
	}
	
	public string Name{
		get{ return _name; }
		set{ _name = value; }
	}

	public int PlayCount{
		get{ return _playCount; }
	}

	public int ClearCount{
		get{ return _clearCount; }
	}

	public bool IsRelease{
		get{ return _isRelease; }
		set{ _isRelease = value; }
	}

	public bool IsReleaseAnim{
		get{ return _isReleaseAnim; }
		set{ _isReleaseAnim = value; }
	}
	
	public bool IsClear{
		// Counts as cleared once the clear count is above zero.
		get{ return( 0 < ClearCount); }
	}

	public bool IsClearAnim{
		get{ return _isClearAnim; }
		set{ _isClearAnim = value; }
	}

	public string GetFullName(){
		// Stage 0 produces the stage name, a space and the number; other stages produce the stage
		// id, a hyphen and the number, such as 1-3.
		if(_parentDt.StageId == 0){
			return _parentDt.Name + " " + Name;
		}
		return _parentDt.StageId + "-" + Name;
	}

	public void Play(){
		_playCount += 1;
	}
	
	public void Clear(){
		// The clear animation flag is set only on the first clear; later clears just add to the
		// count.
		if(!IsClear){
			_isClearAnim = true;
		}
		_clearCount += 1;
		_isReleaseAnim = false;
	}
	
	public StageNoData GetNext(){
		List<StageNoData> stageNoList = _parentDt.NoList;
		// Relies on number n sitting at list position n − 1; the last number returns null.
		int idx = _noId - 1;
		int nextIdx = idx + 1;
		if(nextIdx < stageNoList.Count){
			return stageNoList[nextIdx];
		}
		else{
			return null;
		}
	}

	public override void Load (ES2Reader reader){
        // The current count is passed along with the key as the third argument.
        _playCount = GetVars<int>(reader, KEY_PLAYCNT, _playCount);
		_clearCount = GetVars<int>(reader, KEY_CLEARCNT, _clearCount);
		
		// A saved clear marks the sub-stage as released; a zero count leaves the current flag as
		// it is.
		if(0 < _clearCount){
			_isRelease = true;
		}
	}

	public override void Save (ES2Writer writer){
        SetVars<int>(writer, KEY_PLAYCNT, _playCount);
        SetVars<int>(writer, KEY_CLEARCNT, _clearCount);
	}
}
