// The rules of the game's saved data: what a save keeps across a restart of the program, and
// DataManager.ReleaseStage's release of numbers and stages with StageData's real values.
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DataTests : GameTest
	{
		/// <summary>Clears a number as GameControl does at a level's result: Clear, ReleaseStage(true), Save.</summary>
		static void ClearLevel(int stageId, int noId)
		{
			var dm = DataManager.Instance;
			dm.GetStageNoData(stageId, noId).Clear();
			dm.ReleaseStage(true);
			dm.Save();
		}

		/// <summary>A restart of the program on the same data folder.</summary>
		DataManager Restart()
		{
			GameHost.Reset();
			Application.persistentDataPath = Data;
			return DataManager.Instance;
		}

		[Fact]
		public void SaveAndLoad_KeepCountsAndFlagsAcrossARestart()
		{
			var dm = DataManager.Instance;
			dm.Game.StageId = 0;
			dm.Game.NoId = 1;
			dm.SelectedStageNoData().Play();
			ClearLevel(0, 1);
			Assert.True(dm.GetStageNoData(0, 2).IsReleaseAnim);
			dm.Game.IsSound = false;
			dm.Game.IsPlay = true;
			dm.Game.IsRated = true;
			dm.Game.ReleaseUpgrade();
			dm.Save();

			var loaded = Restart();

			Assert.NotSame(dm, loaded);
			var no1 = loaded.GetStageNoData(0, 1);
			Assert.Equal(1, no1.PlayCount);
			Assert.Equal(1, no1.ClearCount);
			Assert.False(loaded.Game.IsSound);
			Assert.True(loaded.Game.IsPlay);
			Assert.True(loaded.Game.IsRated);
			Assert.True(loaded.Game.IsUpgrade);
			// The ads' switch-off is not saved itself: the load reapplies it from the upgrade.
			Assert.False(AdsManager.Instance.Inters.Enable);
			Assert.False(AdsManager.Instance.Video.Enable);
			// The load releases without animation: number 2 is open, its fade-in is not replayed.
			var no2 = loaded.GetStageNoData(0, 2);
			Assert.True(no2.IsRelease);
			Assert.False(no2.IsReleaseAnim);
			Assert.Equal(0, no2.PlayCount);
		}

		[Fact]
		public void NewGame_OpensPracticeOneAlone()
		{
			var dm = DataManager.Instance;

			Assert.True(dm.GetStageNoData(0, 1).IsRelease);
			Assert.False(dm.GetStageNoData(0, 2).IsRelease);
			Assert.False(dm.GetStageNoData(0, 3).IsRelease);
			Assert.True(dm.GetStageData(0).IsRelease);
			Assert.False(dm.GetStageData(1).IsRelease);
			Assert.False(dm.GetStageData(2).IsRelease);
			Assert.Same(dm.GetStageData(0), dm.NewestStageData());
			Assert.Equal(0f, dm.GetStageData(0).GetCompleteRate());
			// The stages follow each other in order, practice first; the last has none after it.
			Assert.Same(dm.GetStageData(1), dm.GetStageData(0).GetNext());
			Assert.Null(dm.GetStageData(2).GetNext());
		}

		[Fact]
		public void ClearingAllOfPractice_ReleasesStageOnesFirstLevelWithItsAnimation()
		{
			var dm = DataManager.Instance;
			ClearLevel(0, 1);
			ClearLevel(0, 2);
			Assert.False(dm.GetStageData(1).IsRelease);
			ClearLevel(0, 3);

			var stage1 = dm.GetStageData(1);
			Assert.True(dm.GetStageData(0).IsClear);
			Assert.True(stage1.NoList[0].IsRelease);
			Assert.False(stage1.NoList[1].IsRelease);
			Assert.True(stage1.IsRelease);
			Assert.True(stage1.IsReleaseAnim);
			Assert.False(dm.GetStageData(2).IsRelease);
			Assert.Same(stage1, dm.NewestStageData());
			// Opening stage 1 ends practice's pending number animations.
			Assert.All(dm.GetStageData(0).NoList, no => Assert.False(no.IsClearAnim || no.IsReleaseAnim));
		}

		[Fact]
		public void AStageWithOneNumberUncleared_StaysTheNewestAndTheNextStaysLocked()
		{
			var dm = DataManager.Instance;
			for (int no = 1; no <= 3; no++) ClearLevel(0, no);
			for (int no = 1; no <= 19; no++) ClearLevel(1, no);
			// Clearing a number twice counts it once in the rate.
			ClearLevel(1, 19);

			var stage1 = dm.GetStageData(1);
			Assert.True(stage1.NoList[19].IsRelease);
			Assert.False(stage1.IsClear);
			Assert.Same(stage1, dm.NewestStageData());
			Assert.False(dm.GetStageData(2).IsRelease);
			Assert.Equal(2, stage1.NoList[18].ClearCount);
			Assert.Equal(19, stage1.GetClearCount());
			Assert.Equal(0.95f, stage1.GetCompleteRate(), 4);
			Assert.Equal(1f, dm.GetStageData(0).GetCompleteRate());
		}
	}
}
