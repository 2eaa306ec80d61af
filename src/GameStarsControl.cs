using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宇宙空間の星の制御クラス.
/// </summary>
public class GameStarsControl : MonoBehaviour, IGameStatusHandler {
	/// <summary>
	/// Fills the background with stars. It places a bottom-biased band at Awake, then adds one more
	/// per fixed step until _maxCount is reached.
	/// </summary>
	[SerializeField]
	protected GameObject _starPrefab;

	[SerializeField]
	protected int _maxCount = 300;

	[Range(0, 1)]
	[SerializeField]
	protected float _bottomBiasRate = 1;//下部への偏りの比率: from 0 to 1.0

	protected List <StarControl> _starList = new List<StarControl>();

	private void Awake() {
		int cnt = Mathf.FloorToInt(_maxCount * _bottomBiasRate);
		for (int i = 0; i < cnt; i++) {
			CreateStar();
		}
	}

	private void Start() {
	}

	private void FixedUpdate() {
		if (_maxCount <= _starList.Count) {
			return;
		}
		CreateStar();
	}

	protected GameObject CreateStar() {
		GameObject obj = GameObject.Instantiate(_starPrefab);
		_starList.Add(obj.GetComponent<StarControl>());

		// 下にバイアスをかける
		int bottomCount = Mathf.FloorToInt(_maxCount* _bottomBiasRate);
		// Worked example with 300 stars and bias 1: bottomCount is 300 and unitCount is 42. Star
		// index 43 is in row 1, giving a tilt of 105 to 114 degrees and a spin of about 8.6
		// degrees plus 0 to 9. Stars beyond bottomCount get a random tilt of 5 to 174 degrees.
		// Under 7 bottom stars, unitCount is kept at 1.
		bool inBottom = _starList.Count <= bottomCount;
		int rowCount = 7;
		int unitCount = Mathf.Max(1, bottomCount/rowCount);
		int lastListIndex = _starList.Count - 1;
		float yLen = (inBottom)? 95f + (Mathf.Floor(lastListIndex/unitCount) * 10) + Random.Range(0, 10): 5 + Random.Range(0, 170);
		float xAngle = 360f/unitCount*(lastListIndex%unitCount) + Random.Range(0, 10);

		obj.transform.parent = transform;
		// The star starts 20 units above the origin. It is tilted around Z and then spun around Y,
		// which keeps it on a sphere of radius 20.
		obj.transform.position = new Vector3(0, 20, 0);

		obj.transform.RotateAround(Vector3.zero, new Vector3(0, 0, 1), yLen);
		obj.transform.RotateAround(Vector3.zero, new Vector3(0, 1, 0), xAngle);

		return obj;
	}

	protected void RunPause() {
		for (int i = 0; i < _starList.Count; i++) {
			_starList[i].Pause();
		}
	}

	protected void RunResume() {
		for (int i = 0; i < _starList.Count; i++) {
			_starList[i].Resume();
		}
	}

	public void OnUpdateGameStatus(GameStatus status) {
		// HACK: 各ゲーム側のStatusに応じてPlayer/Partsを更新する
		switch (status) {
		case GameStatus.Play:
			RunResume();
			break;

		case GameStatus.Pause:
			RunPause();
			break;

		case GameStatus.Result:
			break;

		case GameStatus.AdsReady:
			RunPause();
			break;
		}
	}
}
