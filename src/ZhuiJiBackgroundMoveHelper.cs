/*
 * Holds the settings for a scrolling strip of tiles in _targets, and SetInit stores the speed and
 * the move flag. SetPostion shifts every tile left by x. Once the first tile is at least _constdis
 * away from the flag object, SetPostion moves that tile past the last one and rotates it to the
 * end of the list.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// ZhuiJiBackgroundMoveHelper.cs
/// </summary>
public class ZhuiJiBackgroundMoveHelper : MonoBehaviour
{
    public float _speed;
    private bool _isMove;

    public bool IsMove
    {
        get { return _isMove; }
        set { _isMove = value; }
    }

    public float Speed
    {
        get { return _speed; }
        set { _speed = value; }
    }
    
    public List<GameObject> _targets = new List<GameObject>(8);
    private float _constdis = 960;
    public GameObject flag;

	void Start ()
	{
       
	}

    private float _currentOffsetX;

    void FixedUpdate()
    {
       
    }

    /// <summary>
    /// just init Move Speed.
    /// </summary>
    /// <param name="speed"></param>
    public void SetInit(float speed,bool flag)
    {
        IsMove = flag;
        Speed = speed;
    }

    private void SetPostion(float x,float y)
    {
        // This local bool hides the field of the same name, which is why the flag object is
        // reached through this.flag.
        bool flag = false;
        for (int i = 0; i < _targets.Count; i++)
        {
            var target = _targets[i];
            if (null == target)
                continue;
            // z is set to 0 on each shift, whatever value it had before.
            var vec3 = new Vector3(target.transform.localPosition.x - x,
                target.transform.localPosition.y,
                0);
            target.transform.localPosition = vec3;
            if (i == 0)
            {
                // Only the first entry is tested. Example: the first tile at x -970 with the flag
                // at 0 gives 970 ≥ 960, so that tile wraps.
                var dis = Mathf.Abs(target.transform.localPosition.x - this.flag.transform.localPosition.x);

                if (dis >= _constdis)
                    flag = true;
            }
               
        }

        if (flag)
        {
            var target = _targets[0];
            var target2 = _targets[_targets.Count-1].transform;
            // The wrapped tile goes 512 units right of the current last tile and takes that tile's
            // y and z.
            var vec3 = new Vector3(target2.localPosition.x + 512,
                    target2.localPosition.y,
                    target2.localPosition.z);
            target.transform.localPosition = vec3;
            // Moving the tile to the end leaves the next tile to wrap at index 0.
            _targets.RemoveAt(0);
            _targets.Add(target);
        }
        
    }

    private void Desory()
    {
    }
}
