/*
 * Keeps this object at a serialized target's position plus a fixed world-space offset and copies
 * the target's rotation each frame, after Update.
 */
using UnityEngine;

/// <summary>
/// 同期コントローラ
/// </summary>
public class SyncControl : MonoBehaviour
{
    [SerializeField]
    protected Transform _targetTf;
    [SerializeField]
    protected Vector3 _offsetPos = Vector3.zero;


    /// <summary>
    /// 起動時初期化
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// LateUpdate
    /// </summary>
    void LateUpdate()
    {
        transform.position = _targetTf.position + _offsetPos;
        transform.rotation = _targetTf.rotation;
    }
}
