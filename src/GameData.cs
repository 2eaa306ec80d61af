/*
 * Holds game-wide settings and progress in memory, and persists only the play, sound, rated and
 * upgrade flags under fixed string keys through the ES2 reader and writer given to Load and Save.
 * Load passes each field's current value as the fallback. It then reapplies a stored upgrade so
 * ads stay switched off after a restart.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class GameData: Data
{
    protected const string KEY_IS_PLAY = "isplay";
    protected const string KEY_IS_SOUND = "issound";
    protected const string KEY_IS_UPGRADE = "isupgrade";
    protected const string KEY_IS_RATED = "israted";

    protected int _stageId;
    protected bool _isPlay = false;
    protected bool _isRated = false;
    protected bool _isUpgrade = false;

    protected int _noId=1;
    /// <summary>
    /// Channel values are divided by 255 to fit Unity's 0–1 range; leading zeros don't make C#
    /// literals octal, so 022 is 22.
    /// </summary>
    protected Color _bgColor = new Color(77/255f, 022/255f, 065/255f);
    protected ModeShowType _modeShowType = ModeShowType.Top;
    protected bool _isSound =true;

    public GameData()
    {
        _classId = "game";
    }

    public int StageId
    {
        get {
            return _stageId;
        }
        set
        {
            _stageId = value;
        }
    }
    public int NoId
    {
        get
        {
            return _noId;
        }
        set
        {
            _noId = value;
        }
    }
    public Color BgColor
    {
        get
        {
            return _bgColor;
        }
        set
        {
            _bgColor = value;
        }
    }
    public ModeShowType ModeShowType
    {
        get
        {
            return _modeShowType;
        }
        set
        {
            _modeShowType = value;
        }
    }
    public bool IsPlay
    {
        get
        {
            return _isPlay;
        }
        set
        {
            _isPlay = value;
        }
    }
    public bool IsSound
    {
        get
        {
            return _isSound;
        }
        set
        {
            _isSound = value;
        }
    }
    public bool IsRated
    {
        get
        {
            return _isRated;
        }
        set
        {
            _isRated = value;
        }
    }
    /// <summary>
    /// Read-only: outside this class the flag can only be raised, through ReleaseUpgrade.
    /// </summary>
    public bool IsUpgrade
    {
        get
        {
            return _isUpgrade;
        }
    }
    public void ReleaseUpgrade()
    {
        _isUpgrade = true;
        var am = AdsManager.Instance;
        // Since _isUpgrade was just set to true, flag is always false here, so both interstitial
        // and video ads get disabled.
        bool flag = !_isUpgrade;
        am.Inters.Enable = flag;
        am.Video.Enable = flag;
    }

    public override void Load(ES2Reader reader)
    {
         _isPlay = GetVars<bool>(reader, KEY_IS_PLAY, _isPlay);
        _isSound = GetVars<bool>(reader, KEY_IS_SOUND, _isSound);
        _isRated = GetVars<bool>(reader, KEY_IS_RATED, _isRated);
        _isUpgrade = GetVars<bool>(reader, KEY_IS_UPGRADE, _isUpgrade);
        // A stored false leaves the ad settings untouched; only a stored true switches ads off
        // again.
        if (_isUpgrade)
        {
            ReleaseUpgrade();
        }
          
    }

    public override void Save(ES2Writer writer)
    {

        SetVars<bool>(writer, KEY_IS_PLAY, _isPlay);
        SetVars<bool>(writer, KEY_IS_SOUND, _isSound);
        SetVars<bool>(writer,KEY_IS_RATED, _isRated);
        SetVars<bool>(writer, KEY_IS_UPGRADE, IsUpgrade);
    }
    }
