/*
 * Animates a decorative star that faces the main camera, drifts upward on a random path and fades
 * in and out in an endless iTween cycle. The cycle starts the first time the star becomes visible,
 * pauses while it is off screen and resumes when it comes back. Each fade-in ends in
 * OnCompleteFade, which starts a fade-out; the end of the fade-out starts a new fade-in with fresh
 * random values. Result stops the cycle with a final fade.
 */
using UnityEngine;

/// <summary>
/// 星マークのコントローラ
/// </summary>
public class StarControl : MonoBehaviour
{
    protected Renderer _renderer;

    protected StarStatus _status;
    protected float _alpha;
    protected float _duration;
    protected Vector3 _defPos = Vector3.zero;


    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        _renderer = GetComponent<Renderer>();
        // Applies the starting _alpha so the material matches it before any tween runs.
        OnUpdateFade(_alpha);
    }

    /// <summary>
    /// 起動時初期化
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// 描画可能になった時の処理
    /// </summary>
    protected void OnBecameVisible()
    {
        enabled = true;

        if (_status == StarStatus.Init)
        {
            // Remembers this placement as the base for every later random path, so each cycle
            // restarts near it.
            _defPos = transform.position;
            UpdateRotation();
            RunFade(StarStatus.Fadein);
        }
        else
        {
            iTween.Resume(gameObject);
        }
    }

    /// <summary>
    /// 描画不可能になった時の処理
    /// </summary>
    protected void OnBecameInvisible()
    {
        enabled = false;
        iTween.Pause(gameObject);
    }

    /// <summary>
    /// LateUpdate
    /// </summary>
    void LateUpdate()
    {
        if (!enabled)
        {
            return;
        }

        UpdateRotation();
    }

    /// <summary>
    /// 処理を停止する
    /// </summary>
    public void Pause()
    {
        iTween.Pause(gameObject);
    }

    /// <summary>
    /// 処理を再開する
    /// </summary>
    public void Resume()
    {
        iTween.Resume(gameObject);
    }

    /// <summary>
    /// 回転を更新する
    /// </summary>
    protected void UpdateRotation()
    {
        transform.LookAt(Camera.main.transform);
    }

    /// <summary>
    /// フェードを開始する
    /// </summary>
    public void RunFade(StarStatus status)
    {
        _status = status;
        switch (_status)
        {
        case StarStatus.Init:
        case StarStatus.Fadein:

            // The duration is 6.0–10.0 s in 0.1 s steps and the scale 0.08–0.12. The fade-in takes
            // half the duration after a 0–3.0 s delay and reaches alpha 0.7 or 0.8.
            _duration = UnityEngine.Random.Range(60, 101) * 0.1f;

            float scale = UnityEngine.Random.Range(8, 13) * 0.01f;
            transform.localScale = new Vector3(scale, scale, scale);

            float time = _duration * 0.5f;
            float delay = (UnityEngine.Random.Range(0, 31) * 0.1f);

            iTween.ValueTo(gameObject, iTween.Hash(
                "from", _alpha,
                "to", UnityEngine.Random.Range(7, 9) * 0.1f,
                "time", time,
                "easeType", "easeOutQuad",
                "onupdatetarget", gameObject, "onupdate", "OnUpdateFade",
                "oncomplete", "OnCompleteFade",
                "delay", delay
            ));

            // The start is shifted by up to ±0.5 on x and z, then the path rises 0.5 over the full
            // duration with small sideways jitter.
            var startPos = _defPos;
            startPos.x += UnityEngine.Random.Range(0, 11) * 0.1f - 0.5f;
            startPos.z += UnityEngine.Random.Range(0, 11) * 0.1f - 0.5f;
            var paths = new Vector3[]
            {
                startPos,
                new Vector3(
                    startPos.x + UnityEngine.Random.Range(0, 3) * 0.1f - 0.1f,
                    startPos.y + 0.2f,
                    startPos.z + UnityEngine.Random.Range(0, 3) * 0.1f - 0.1f
                ),
                new Vector3(
                    startPos.x,
                    startPos.y + 0.4f,
                    startPos.z
                ),
                new Vector3(
                    startPos.x + UnityEngine.Random.Range(0, 11) * 0.01f - 0.05f,
                    startPos.y + 0.5f,
                    startPos.z + UnityEngine.Random.Range(0, 11) * 0.01f - 0.05f
                ),
            };
            // Uses the same delay as the fade, so the fade-in ends halfway along the path and the
            // fade-out, another half duration, ends when the path does.
            iTween.MoveTo(gameObject, iTween.Hash(
                "path", paths,
                "time", _duration,
                "easeType", "linear",
                "delay", delay
            ));
            break;

        case StarStatus.Fadeout:

            var outTime = _duration * 0.5f;

            iTween.ValueTo(gameObject, iTween.Hash(
                "from", _alpha,
                "to", 0,
                "time", outTime,
                "easeType", "easeOutQuad",
                "onupdatetarget", gameObject, "onupdate", "OnUpdateFade",
                "oncomplete", "OnCompleteFade"
            ));
            break;

        case StarStatus.Result:

            // Stops the running tweens first; this fade has no oncomplete, so the cycle ends at
            // alpha 0.
            iTween.Stop(gameObject);

            iTween.ValueTo(gameObject, iTween.Hash(
                "from", _alpha,
                "to", 0,
                "time", 2f,
                "onupdatetarget", gameObject, "onupdate", "OnUpdateFade"
            ));
            break;
        }
    }

    /// <summary>
    /// フェードの徐々に更新する
    /// </summary>
    protected void OnUpdateFade(float alpha)
    {
        var color = _renderer.material.color;
        // Only the color's alpha is clamped to 0–1; the unclamped value is kept as the start of
        // the next fade.
        color.a = Mathf.Clamp01(alpha);

        _renderer.material.color = color;
        _alpha = alpha;
    }

    /// <summary>
    /// フェードが完了した時の処理
    /// </summary>
    protected void OnCompleteFade()
    {
        // Init is the fallback for any other status, and RunFade treats Init like Fadein.
        var nextSt = StarStatus.Init;

        switch (_status)
        {
        case StarStatus.Init:
            nextSt = StarStatus.Fadeout;
            break;
        case StarStatus.Fadein:
            nextSt = StarStatus.Fadeout;
            break;
        case StarStatus.Fadeout:
            nextSt = StarStatus.Fadein;
            break;
        }

        RunFade(nextSt);
    }
}
