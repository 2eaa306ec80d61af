/*
 * Shows one of four tutorial parts, chosen from the practice stage number or from the serialized
 * type, and tracks whether it has been completed. Setting Type hides all four parts and shows the
 * matching one. Completing the single-tap tutorial switches to the goal tutorial 1.2 seconds
 * later.
 */
using UnityEngine;

/// <summary>
/// チュートリアルコントローラ
/// </summary>
public class TutorialControl : MonoBehaviour
{
    [SerializeField]
    protected TutorialType _type;

    [SerializeField]
    protected TutorialPartControl _tutorial1Ctl ;
    [SerializeField]
    protected TutorialPartControl _tutorial2Ctl ;
    [SerializeField]
    protected TutorialPartControl _tutorial3Ctl ;
    [SerializeField]
    protected TutorialPartControl _tutorial4Ctl ;


    protected bool _isComplete;


    /// <summary>
    /// タイプを取得・設定する
    /// </summary>
    public TutorialType Type
    {
        get { return _type; }
        set
        {
            _type = value;
            UpdateType();
        }
    }


    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // All four part objects start active; after that, their visibility is set only through
        // their Hide and Show calls.
        _tutorial1Ctl.gameObject.SetActive(true);
        _tutorial2Ctl.gameObject.SetActive(true);
        _tutorial3Ctl.gameObject.SetActive(true);
        _tutorial4Ctl.gameObject.SetActive(true);
    }

    /// <summary>
    /// 起動時初期化
    /// </summary>
    void Start()
    {
        var gameDt = Singleton<DataManager>.Instance.Game;
        // Only numbers 1, 2 and 3 of stage 0 choose a tutorial; other stages and numbers keep the
        // serialized type.
        if (gameDt.StageId == 0)
        {
            if (gameDt.NoId == 1)
            {
                Type = TutorialType.SingleTap;
            }
            else if (gameDt.NoId == 2)
            {
                Type = TutorialType.Stairs;
            }
            else if (gameDt.NoId == 3)
            {
                Type = TutorialType.DoubleTap;
            }
        }

        // This also covers the case where no branch above set Type, so the serialized type is
        // shown as well.
        UpdateType();
    }

    /// <summary>
    /// 毎フレーム処理
    /// </summary>
    void Update()
    {
    }


    /// <summary>
    /// 処理を再開する
    /// </summary>
    public void Resume()
    {
        var ctl = GetTutorialControl(_type);
        if (ctl != null)
        {
            ctl.Resume();
        }
    }

    /// <summary>
    /// 処理を一時停止する
    /// </summary>
    public void Pause()
    {
        var ctl = GetTutorialControl(_type);
        if (ctl != null)
        {
            ctl.Pause();
        }
    }

    /// <summary>
    /// チュートリアルを完了させる
    /// </summary>
    public void CompleteTutorial(TutorialType type, bool isShowBalloon = true)
    {
        // Completion for any other type is ignored, and so is any repeat, so each shown tutorial
        // completes once.
        if (type != _type)
        {
            return;
        }

        if (_isComplete)
        {
            return;
        }

        var ctl = GetTutorialControl(_type);
        if (ctl != null)
        {
            ctl.Complete(isShowBalloon);

            // Set only when a part exists for the type, so a type without a part never counts as
            // complete.
            _isComplete = true;

            Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.TutorialClear);

            if (Type == TutorialType.SingleTap)
            {
                Invoke("RunTutorialGoal", 1.2f);
            }
        }
    }

    /// <summary>
    /// ゴール用のチュートリアルを実行する
    /// </summary>
    public void RunTutorialGoal()
    {
        // Cleared before the switch so that the goal tutorial can be completed in turn.
        _isComplete = false;
        Type = TutorialType.Goal;
    }
    

    /// <summary>
    /// タイプを指定してチュートリアルコントローラを取得する
    /// </summary>
    protected TutorialPartControl GetTutorialControl(TutorialType type)
    {
        switch (type)
        {
        case TutorialType.SingleTap:
            return _tutorial1Ctl;
        case TutorialType.Goal:
            return _tutorial2Ctl;
        case TutorialType.Stairs:
            return _tutorial3Ctl;
        case TutorialType.DoubleTap:
            return _tutorial4Ctl;
        }

        // Any other type has no part: Resume, Pause and CompleteTutorial then do nothing, and
        // UpdateType leaves all four parts hidden.
        return null;
    }

    /// <summary>
    /// タイプを更新する
    /// </summary>
    protected void UpdateType()
    {
        _tutorial1Ctl.Hide();
        _tutorial2Ctl.Hide();
        _tutorial3Ctl.Hide();
        _tutorial4Ctl.Hide();

        var ctl = GetTutorialControl(_type);
        if (ctl != null)
        {
            ctl.Show();
        }
    }
}
