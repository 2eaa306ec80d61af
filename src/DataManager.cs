/*
 * Holds the game, ads and stage data as a singleton, builds the fixed stage list and stores
 * everything in one encrypted ES2 file. The constructor builds the stages and then calls Load,
 * which restores saved records and recomputes which stage numbers are released. Lookups run from
 * stage ID to StageData and from number ID to StageNoData, with the selected pair taken from Game.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// データマネージャ
/// </summary>
public class DataManager : Singleton<DataManager>
{
    protected const string DEF_FILE = "data.txt";
    protected const string DEF_PASS = "YOUR_SAVE_PASSWORD";

    /// <summary>
    /// コンストラクタ
    /// </summary>
    DataManager()
    {
        Game = new GameData();
        Ads = new AdsData();
        StageList = new List<StageData>();

		{
			// Stage 0 is the practice stage with three numbers; each color channel is a 0–255
			// value scaled into Unity's 0–1 range.
			var stageDt = new StageData (
				stageId: 0,
				name: Utils.Localize ("PLACTICE"),
				maxNo: 3,
				bgColor1 : new Color(208f / 255f, 207f / 255f, 255f / 255f),
				bgColor2 : new Color(63f / 255f, 197f / 255f, 146f / 255f)
			);
			StageList.Add (stageDt);
		}

		{
			var stageDt = new StageData (
				stageId: 1,
				name: Utils.Localize ("STAGE") + " 1",
				maxNo: 20,
				bgColor1 : new Color(220f / 255f, 241f / 255f, 234f / 255f),
				bgColor2 : new Color(229f / 255f, 182f / 255f, 72f / 255f)
			);
			StageList.Add (stageDt);
		}

		{
			var stageDt = new StageData (
				stageId: 2,
				name: Utils.Localize ("STAGE") + " 2",
				maxNo: 20,
				bgColor1 : new Color(249f / 255f, 216f / 255f, 252f / 255f),
				bgColor2 : new Color(106f / 255f, 168f / 255f, 232f / 255f)
			);
			StageList.Add (stageDt);
		}

        // The stages are built before Load, which reads one saved record per listed stage in list
        // order, the same order Save writes them.
        Load();
    }

    /// <summary>
    /// ゲームのデータを返す
    /// </summary>
	public GameData Game { get; protected set; }

    /// <summary>
    /// 広告のデータを返す
    /// </summary>
    public AdsData Ads { get; protected set; }

    /// <summary>
    /// ステージのデータを返す
    /// </summary>
    public List<StageData> StageList { get; protected set; }


    /// <summary>
    /// ステージＩＤを指定してステージデータを返す
    /// </summary>
    /// <param name="stageId">ステージＩＤ</param>
    public StageData GetStageData(int stageId)
    {
        for (int i = 0; i < StageList.Count; i++)
        {
            if (StageList[i].StageId == stageId)
            {
                return StageList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// ステージＩＤ、ＮＯＩＤを指定してステージＮＯデータを返す
    /// </summary>
    /// <param name="stageId">ステージＩＤ</param>
    /// <param name="noId">ＮＯＩＤ</param>
    public StageNoData GetStageNoData(int stageId, int noId)
    {
        var stageDt = GetStageData(stageId);
        if (stageDt == null)
        {
            return null;
        }

        return GetStageNoData(stageDt, noId);
    }

    /// <summary>
    /// ステージデータ、ＮＯＩＤを指定してステージＮＯデータを返す
    /// </summary>
    /// <param name="stageDt">ステージデータ</param>
    /// <param name="noId">ＮＯＩＤ</param>
    public StageNoData GetStageNoData(StageData stageDt, int noId)
    {
        // A null stage gives null, so the (stageId, noId) overload can pass its lookup result
        // straight through.
        if (stageDt == null)
        {
            return null;
        }

        for (int i = 0; i < stageDt.NoList.Count; i++)
        {
            if (stageDt.NoList[i].NoId == noId)
            {
                return stageDt.NoList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 現在選択しているステージデータを返す
    /// </summary>
    public StageData SelectedStageData()
    {
        return GetStageData(Game.StageId);
    }

    /// <summary>
    /// 現在選択しているステージＮＯデータを返す
    /// </summary>
    public StageNoData SelectedStageNoData()
    {
        return GetStageNoData(Game.StageId, Game.NoId);
    }

    /// <summary>
    /// 最も新しいステージデータを返す
    /// </summary>
    public StageData NewestStageData()
    {
        // The list must not be empty; if no stage is released, the first stage is returned.
        var stageDt = StageList[0];
        // This keeps overwriting, so the result is the last released stage in list order.
        for (int i = 0; i < StageList.Count; i++)
        {
            if (StageList[i].IsRelease)
            {
                stageDt = StageList[i];
            }
        }

        return stageDt;
    }

    /// <summary>
    /// ステージの解放状態を更新する
    /// </summary>
    /// <param name="isAnim">アニメーションを行うか</param>
    public void ReleaseStage(bool isAnim)
    {
        // Walks the stages in order and releases numbers that are not yet cleared until
        // ReleaseCount of them are open in one stage, then stops. Cleared numbers do not count, so
        // a stage with fewer open numbers lets the walk go on to the next stage.
        for (int stgIdx = 0; stgIdx < StageList.Count; stgIdx++)
        {
            var stageDt = StageList[stgIdx];
            var noList = stageDt.NoList;
            int relCnt = 0;
            bool isRelBefore = stageDt.IsRelease;

            for (int noIdx = 0; noIdx < noList.Count; noIdx++)
            {
                var noDt = noList[noIdx];
                if (noDt.IsClear)
                {
                    continue;
                }

                if (!noDt.IsRelease)
                {
                    noDt.IsRelease = true;
                    // Example with ReleaseCount 3: at index 2 the test is 3 < 3, which is false,
                    // so only numbers from index 3 on get the release animation.
                    if (isAnim && stageDt.ReleaseCount < noIdx + 1)
                    {
                        noDt.IsReleaseAnim = true;
                    }
                }
                relCnt++;

                // Example with ReleaseCount 3 and numbers 0 and 1 cleared: indexes 2, 3 and 4 are
                // released, relCnt reaches 3 at index 4, and the method returns.
                if (stageDt.ReleaseCount <= relCnt)
                {
                    // Only a stage other than the first, which was not released when its pass
                    // began, gets the release animation; the previous stage's number animations
                    // are then switched off.
                    if (!isRelBefore && isAnim && 0 < stgIdx)
                    {
                        stageDt.IsReleaseAnim = true;

                        var stageDtBe = StageList[stgIdx - 1];
                        for (int j = 0; j < stageDtBe.NoList.Count; j++)
                        {
                            stageDtBe.NoList[j].IsReleaseAnim = false;
                            stageDtBe.NoList[j].IsClearAnim = false;
                        }
                    }

                    return;
                }
            }
        }
    }


    /// <summary>
    /// データを読み込む
    /// </summary>
    public void Load()
    {
        Debug.Log(Application.persistentDataPath);

        // This checks the bare file name, while the reader opens the name with the encryption
        // parameters added.
        if (ES2.Exists(DEF_FILE))
        {
            // ES2のデータがある場合読み込む
            using (var reader = ES2Reader.Create(GetDataFileWithParam()))
            {
                Game.Load(reader);
                Ads.Load(reader);
                for (int i = 0; i < StageList.Count; i++)
                {
                    StageList[i].Load(reader);
                }
                Debug.Log("データを読み込みました。");
            }
        }

        // Runs even when no file exists, so a first launch still releases the opening numbers;
        // false keeps release animations off.
        ReleaseStage(false);
    }

    /// <summary>
    /// データを保存する
    /// </summary>
    public void Save()
    {
        using (var writer = ES2Writer.Create(GetDataFileWithParam()))
        {
            Game.Save(writer);
            Ads.Save(writer);
            for (int i = 0; i < StageList.Count; i++)
            {
                StageList[i].Save(writer);
            }
            writer.Save();
            Debug.Log("データを保存しました。");
        }
    }

    protected string GetDataFileWithParam()
    {
        // Load and Save both open the file through this string, so reading and writing use the
        // same encryption type and password.
        string param = string.Format("{0}?encrypt=true&encryptiontype=obfuscate&password={1}", DEF_FILE, DEF_PASS);
        return param;
    }
}
