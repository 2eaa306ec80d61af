/*
 * Drives a stairs piece of the maze that links two cube surfaces. From its own surface and
 * direction it works out which two surfaces it joins, which surface comes next from a given one,
 * and which input direction leads there. Two sensor objects report contact through AddSensor and
 * RemoveSensor: either one touched widens the side walls, and both touched means the surface
 * should update. UpdateBySurface shows the walls only on the two joined surfaces, and UpdatePart
 * sets the flip flag and the sensor's visibility.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 階段部品のコントローラ (子機)
/// </summary>
public class StairsControl : MazePartControl
{
    /// <summary>
    /// 階段のタイプ：Out(外側) , In(内側)
    /// </summary>
    public enum StairsType { Out, In }

    /// <summary>
    /// Selects Out or In; UpdatePart shows the first sensor's renderer only for In.
    /// </summary>
    [SerializeField][Space(10f)]
    protected StairsType _type;

    /// <summary>
    /// Serialized, but Awake replaces it with the GameMazeControl found on this object or a parent.
    /// </summary>
    [SerializeField][Space(20f)]
    protected GameMazeControl _mazeCtl;
    [SerializeField]
    protected GameObject _rightWallObj;
    [SerializeField]
    protected GameObject _leftWallObj;
    [SerializeField]
    protected GameObject _sensor1Obj;
    [SerializeField]
    protected GameObject _sensor2Obj;

    /// <summary>
    /// Contact flags that AddSensor and RemoveSensor set and clear; they decide the wall width and
    /// the result of IsUpdateSurfacce.
    /// </summary>
    protected bool _isTouchSensor1;
    protected bool _isTouchSensor2;

    /// <summary>
    /// 階段のタイプを返す
    /// </summary>
    public StairsType Type { get { return _type; } }


    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        _mazeCtl = GetComponentInParent<GameMazeControl>();
        // The first sensor starts hidden; UpdatePart may show it again for In stairs.
        var sensorRenderer = _sensor1Obj.GetComponent<Renderer>();
        if (sensorRenderer != null)
        {
            sensorRenderer.enabled = false;
        }
    }

    /// <summary>
    /// 起動時初期化
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 毎フレーム処理
    /// </summary>
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 破棄時の処理
    /// </summary>
    protected override void OnDestroy()
    {
    }


    /// <summary>
    /// 指定の次元で子機の状態を更新する
    /// </summary>
    public override void UpdateBySurface(MazeSurface surface)
    {
        // The walls are active only while the given surface is one of the two surfaces this piece
        // joins.
        var surfaceList = GetSurfaceList();
        if (surfaceList.Contains(surface))
        {
            _rightWallObj.SetActive(true);
            _leftWallObj.SetActive(true);
        }
        else
        {
            _rightWallObj.SetActive(false);
            _leftWallObj.SetActive(false);
        }
    }

    /// <summary>
    /// センサーをオブジェクトを追加する
    /// </summary>
    public void AddSensor(GameObject obj)
    {
        // Matched by reference; an object that is neither sensor changes no flag, but the walls
        // are still repositioned.
        if (_sensor1Obj == obj)
        {
            _isTouchSensor1 = true;
        }
        else if (_sensor2Obj == obj)
        {
            _isTouchSensor2 = true;
        }

        // Called after every change, so the wall spacing always follows the current flags.
        UpdateWallPos();
    }

    /// <summary>
    /// センサーをオブジェクトを取り除く
    /// </summary>
    public void RemoveSensor(GameObject obj)
    {
        if (_sensor1Obj == obj)
        {
            _isTouchSensor1 = false;
        }
        else if (_sensor2Obj == obj)
        {
            _isTouchSensor2 = false;
        }

        UpdateWallPos();
    }

    /// <summary>
    /// 表示更新を行うか調べる
    /// </summary>
    public bool IsUpdateSurfacce()
    {
        // True only while both sensors are touched at the same time.
        return _isTouchSensor1 && _isTouchSensor2;
    }


    /// <summary>
    /// 壁の位置を更新する
    /// </summary>
    protected void UpdateWallPos()
    {
        // If either sensor is touched, the walls move to x = ±0.75; if none is, they sit at ±0.5.
        // Only local x changes, and y and z are kept.
        bool isIn = _isTouchSensor1 || _isTouchSensor2;
        float posX = isIn ? 0.75f : 0.5f;
        var rWallPos = _rightWallObj.transform.localPosition;
        rWallPos.x = posX;
        _rightWallObj.transform.localPosition = rWallPos;

        var lWallPos = _leftWallObj.transform.localPosition;
        lWallPos.x = -posX;
        _leftWallObj.transform.localPosition = lWallPos;
    }

    /// <summary>
    /// サーフェスのリストを返す
    /// </summary>
    protected List<MazeSurface> GetSurfaceList()
    {
        // The first entry is the piece's own surface and the second is the surface its direction
        // leads onto; for example, Top with Forward gives [Top, Back]. On Top, Back, Bottom and
        // Front, Right and Left lead to the side surfaces of the same name, but on the side
        // surfaces they lead to Top or Bottom. A direction outside the four cases leaves one
        // entry, and an unlisted surface leaves the list empty.
        var surfaceList = new List<MazeSurface>();
        switch (_surface)
        {
        
        case MazeSurface.Top:
            surfaceList.Add(MazeSurface.Top);
            switch (_direction)
            {
            case ControlDirection.Forward:
                surfaceList.Add(MazeSurface.Back);
                break;
            case ControlDirection.Back:
                surfaceList.Add(MazeSurface.Front);
                break;
            case ControlDirection.Right:
                surfaceList.Add(MazeSurface.Right);
                break;
            case ControlDirection.Left:
                surfaceList.Add(MazeSurface.Left);
                break;
            }
            break;

        case MazeSurface.Back:
            surfaceList.Add(MazeSurface.Back);
            switch (_direction)
            {
            case ControlDirection.Forward:
                surfaceList.Add(MazeSurface.Bottom);
                break;
            case ControlDirection.Back:
                surfaceList.Add(MazeSurface.Top);
                break;
            case ControlDirection.Right:
                surfaceList.Add(MazeSurface.Right);
                break;
            case ControlDirection.Left:
                surfaceList.Add(MazeSurface.Left);
                break;
            }
            break;

        case MazeSurface.Bottom:
            surfaceList.Add(MazeSurface.Bottom);
            switch (_direction)
            {
            case ControlDirection.Forward:
                surfaceList.Add(MazeSurface.Front);
                break;
            case ControlDirection.Back:
                surfaceList.Add(MazeSurface.Back);
                break;
            case ControlDirection.Right:
                surfaceList.Add(MazeSurface.Right);
                break;
            case ControlDirection.Left:
                surfaceList.Add(MazeSurface.Left);
                break;
            }
            break;

        case MazeSurface.Front:
            surfaceList.Add(MazeSurface.Front);
            switch (_direction)
            {
            case ControlDirection.Forward:
                surfaceList.Add(MazeSurface.Top);
                break;
            case ControlDirection.Back:
                surfaceList.Add(MazeSurface.Bottom);
                break;
            case ControlDirection.Right:
                surfaceList.Add(MazeSurface.Right);
                break;
            case ControlDirection.Left:
                surfaceList.Add(MazeSurface.Left);
                break;
            }
            break;

        case MazeSurface.Right:
            surfaceList.Add(MazeSurface.Right);
            switch (_direction)
            {
            case ControlDirection.Forward:
                surfaceList.Add(MazeSurface.Back);
                break;
            case ControlDirection.Back:
                surfaceList.Add(MazeSurface.Front);
                break;
            case ControlDirection.Right:
                surfaceList.Add(MazeSurface.Bottom);
                break;
            case ControlDirection.Left:
                surfaceList.Add(MazeSurface.Top);
                break;
            }
            break;

        case MazeSurface.Left:
            surfaceList.Add(MazeSurface.Left);
            switch (_direction)
            {
            case ControlDirection.Forward:
                surfaceList.Add(MazeSurface.Back);
                break;
            case ControlDirection.Back:
                surfaceList.Add(MazeSurface.Front);
                break;
            case ControlDirection.Right:
                surfaceList.Add(MazeSurface.Top);
                break;
            case ControlDirection.Left:
                surfaceList.Add(MazeSurface.Bottom);
                break;
            }
            break;

        }

        return surfaceList;
    }


    /// <summary>
    /// 現在のサーフェスから次のサーフェスを返す
    /// </summary>
    public MazeSurface GetNextSurface(MazeSurface nowSurface)
    {
        var surfaceList = GetSurfaceList();

        // Remove drops the current surface if it is present, so the other joined surface remains:
        // for [Top, Back], Top gives Back and Back gives Top. A surface not in the list removes
        // nothing and yields the piece's own surface, and an empty remainder falls back to Top.
        surfaceList.Remove(nowSurface);

        return 0 < surfaceList.Count ? surfaceList[0] : MazeSurface.Top;
    }

    /// <summary>
    /// プレイヤーが子機上の場合、現在の方向とは別に入力すべき方向を返す
    /// </summary>
    public ControlDirection GetControlStatus(MazeSurface nowSurface)
    {
        var nextSurface = GetNextSurface(nowSurface);
        // Indexes 0 to 3 stand for Forward, Right, Back and Left; each case below maps the next
        // surface to one of these input directions.
        var ctrlDirList = new List<ControlDirection>();
        ctrlDirList.Add(ControlDirection.Forward);
        ctrlDirList.Add(ControlDirection.Right);
        ctrlDirList.Add(ControlDirection.Back);
        ctrlDirList.Add(ControlDirection.Left);

        // Each current surface has its own table: from Top, the Right surface lies at Right, but
        // from the Right surface, Bottom lies at Right.
        switch (nowSurface)
        {
        case MazeSurface.Top:
            // Example: on Top with Back next, the answer is Forward; on Right with Bottom next, it
            // is Right.
            switch (nextSurface)
            {
            case MazeSurface.Back:
                return ctrlDirList[0];
            case MazeSurface.Right:
                return ctrlDirList[1];
            case MazeSurface.Front:
                return ctrlDirList[2];
            case MazeSurface.Left:
                return ctrlDirList[3];
            }
            break;

        case MazeSurface.Bottom:
            switch (nextSurface)
            {
            case MazeSurface.Front:
                return ctrlDirList[0];
            case MazeSurface.Right:
                return ctrlDirList[1];
            case MazeSurface.Back:
                return ctrlDirList[2];
            case MazeSurface.Left:
                return ctrlDirList[3];
            }
            break;

        case MazeSurface.Front:
            switch (nextSurface)
            {
            case MazeSurface.Top:
                return ctrlDirList[0];
            case MazeSurface.Right:
                return ctrlDirList[1];
            case MazeSurface.Bottom:
                return ctrlDirList[2];
            case MazeSurface.Left:
                return ctrlDirList[3];
            }
            break;

        case MazeSurface.Back:
            switch (nextSurface)
            {
            case MazeSurface.Bottom:
                return ctrlDirList[0];
            case MazeSurface.Right:
                return ctrlDirList[1];
            case MazeSurface.Top:
                return ctrlDirList[2];
            case MazeSurface.Left:
                return ctrlDirList[3];
            }
            break;

        case MazeSurface.Right:
            switch (nextSurface)
            {
            case MazeSurface.Back:
                return ctrlDirList[0];
            case MazeSurface.Bottom:
                return ctrlDirList[1];
            case MazeSurface.Front:
                return ctrlDirList[2];
            case MazeSurface.Top:
                return ctrlDirList[3];
            }
            break;

        case MazeSurface.Left:
            switch (nextSurface)
            {
            case MazeSurface.Back:
                return ctrlDirList[0];
            case MazeSurface.Top:
                return ctrlDirList[1];
            case MazeSurface.Front:
                return ctrlDirList[2];
            case MazeSurface.Bottom:
                return ctrlDirList[3];
            }
            break;
        }

        // Reached when the current surface has no case for the next surface, for example Top when
        // GetNextSurface falls back to Top.
        return ControlDirection.None;
    }

    /// <summary>
    /// 部品を更新する
    /// </summary>
    public override void UpdatePart()
    {
        // Set before base.UpdatePart so the flag is already in place when the base method runs.
        _isFlip = true;

        base.UpdatePart();

        var sensorRenderer = _sensor1Obj.GetComponent<Renderer>();
        // This overrides the hiding done in Awake: In stairs show the first sensor, and Out stairs
        // keep it hidden.
        if (_type == StairsType.In)
        {
            sensorRenderer.enabled = true;
        }
        else
        {
            sensorRenderer.enabled = false;
        }
    }
}
