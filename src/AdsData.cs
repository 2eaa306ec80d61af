/// <summary>
/// 広告データ
/// </summary>
public class AdsData : Data
{
    /// <summary>
    /// Changed only by AddIntersCnt and ClearIntersCnt.
    /// </summary>
    public int IntersCnt { get; protected set; }
    public int IntersMaxCnt { get; set; }

    public AdsData() : base()
    {
        // Default
        IntersMaxCnt = 4;
    }
    
    /// <summary>
    /// True once IntersCnt reaches IntersMaxCnt; with the default of 4, the fourth AddIntersCnt
    /// call returns true.
    /// </summary>
    public bool IsShowInters() {
        return IntersMaxCnt <= IntersCnt;
    }

    public bool AddIntersCnt() {
        IntersCnt++;
        return IsShowInters();
    }

    public void ClearIntersCnt() {
        IntersCnt = 0;
    }
}
