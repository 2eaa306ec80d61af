/*
 * Lists the maze surfaces a bridge piece touches, derived from the surface and direction it
 * inherits. Awake builds that list once. It then builds a parallel list holding GetReverseSurface
 * of each entry at the same index, so both lists share positions. Both lists are fields that this
 * class and its subclasses can read.
 */
using UnityEngine;
using System.Collections.Generic;

public class BridgePartControl : MazePartControl {
	[SerializeField]
	protected PlayerSensorSenderControl _topSensorCtl;
	[SerializeField]
	protected PlayerSensorSenderControl _bottomSensorCtl;

	protected List<MazeSurface> _surfaceList;
	protected List<MazeSurface> _revSurfaceList;

	#region MonoBehaviour
	protected override void Awake () {
		base.Awake();
		// The lists are built only here, so changing _surface or _direction later does not update
		// them.
		_surfaceList = GetSurfaceList();
		_revSurfaceList = new List<MazeSurface>();
		for(int i = 0; i < _surfaceList.Count; i++){
			// Index i of _revSurfaceList corresponds to index i of _surfaceList.
			_revSurfaceList.Add( GetReverseSurface(_surfaceList[i]));
		}
	}
	#endregion
	
	#region 非公開
	/// <summary>
	/// Returns the piece's own surface first and the adjoining surface second; for example, Top
	/// with Forward gives [Top, Front] and Back with Forward gives [Back, Top]. An unmatched
	/// direction leaves only the own surface, and an unmatched surface gives an empty list.
	/// </summary>
	protected List<MazeSurface> GetSurfaceList(){
		List<MazeSurface> surfaceList = new List<MazeSurface>();
		
		switch(_surface){
		case MazeSurface.Top:
			surfaceList.Add(MazeSurface.Top);
			switch(_direction){
			case ControlDirection.Forward:
				surfaceList.Add(MazeSurface.Front);
				break;
			case ControlDirection.Back:
				surfaceList.Add(MazeSurface.Back);
				break;
			// On Top, Back, Bottom and Front alike, Right maps to Left and Left maps to Right.
			case ControlDirection.Right:
				surfaceList.Add(MazeSurface.Left);
				break;
			case ControlDirection.Left:
				surfaceList.Add(MazeSurface.Right);
				break;
			}
			break;
		case MazeSurface.Back:
			surfaceList.Add(MazeSurface.Back);
			switch(_direction){
			case ControlDirection.Forward:
				surfaceList.Add(MazeSurface.Top);
				break;
			case ControlDirection.Back:
				surfaceList.Add(MazeSurface.Bottom);
				break;
			case ControlDirection.Right:
				surfaceList.Add(MazeSurface.Left);
				break;
			case ControlDirection.Left:
				surfaceList.Add(MazeSurface.Right);
				break;
			}
			break;
		case MazeSurface.Bottom:
			surfaceList.Add(MazeSurface.Bottom);
			switch(_direction){
			case ControlDirection.Forward:
				surfaceList.Add(MazeSurface.Back);
				break;
			case ControlDirection.Back:
				surfaceList.Add(MazeSurface.Front);
				break;
			case ControlDirection.Right:
				surfaceList.Add(MazeSurface.Left);
				break;
			case ControlDirection.Left:
				surfaceList.Add(MazeSurface.Right);
				break;
			}
			break;
		case MazeSurface.Front:
			surfaceList.Add(MazeSurface.Front);
			switch(_direction){
			case ControlDirection.Forward:
				surfaceList.Add(MazeSurface.Bottom);
				break;
			case ControlDirection.Back:
				surfaceList.Add(MazeSurface.Top);
				break;
			case ControlDirection.Right:
				surfaceList.Add(MazeSurface.Left);
				break;
			case ControlDirection.Left:
				surfaceList.Add(MazeSurface.Right);
				break;
			}
			break;
		case MazeSurface.Right:
			surfaceList.Add(MazeSurface.Right);
			switch(_direction){
			case ControlDirection.Forward:
				surfaceList.Add(MazeSurface.Front);
				break;
			case ControlDirection.Back:
				surfaceList.Add(MazeSurface.Back);
				break;
			// On the Right and Left surfaces the sideways directions map to Top and Bottom
			// instead: Right with Right gives Top, and Left with Right gives Bottom.
			case ControlDirection.Right:
				surfaceList.Add(MazeSurface.Top);
				break;
			case ControlDirection.Left:
				surfaceList.Add(MazeSurface.Bottom);
				break;
			}
			break;
		case MazeSurface.Left:
			surfaceList.Add(MazeSurface.Left);
			switch(_direction){
			case ControlDirection.Forward:
				surfaceList.Add(MazeSurface.Front);
				break;
			case ControlDirection.Back:
				surfaceList.Add(MazeSurface.Back);
				break;
			case ControlDirection.Right:
				surfaceList.Add(MazeSurface.Bottom);
				break;
			case ControlDirection.Left:
				surfaceList.Add(MazeSurface.Top);
				break;
			}
			break;
		}
		
		return surfaceList;
	}
	#endregion
}
