/*
 * Builds a chain of pooled joint objects from PointGroup and animates each joint rotating into
 * place, while a LineRenderer follows the joints' world positions. InitLine parents each joint
 * under the one before it, so rotating one joint also swings every joint after it. DoDraw starts
 * DoPlayDrawTween, which tweens joints to their Angle in steps and moves cursor forward.
 * CheckFinish hands onComplete to a CTimerManager timer once cursor reaches the last joint.
 * InitLine must run before DoDraw, because it fills pointsList and resets cursor. ResetLine and
 * GetJointPoint recycle joints through m_pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class PolygonLine : SingletonMono<PolygonLine> {
    //Line宽度
    public static float s_lineSize = 0.3f;
    //动态连线速度
    public static float s_angleSpeed = 300f;

    public GameObject JointPointPrefab;
    public Transform LineRoot;
    public Vector3[] PointGroup;

    //连接点数组
    [HideInInspector]
    public List<JointPoint> pointsList = new List<JointPoint>();

    private Stack<JointPoint> m_pool = new Stack<JointPoint>();
    public LineRenderer lineRenderer;

    private bool isReady = false;
    private int m_tweenPlayNum;
    //连线完成回调
    public Action onComplete;
    //当前索引
    public int cursor = 0;
    private bool bIsDraw = false;
    //当前动画
    private Coroutine m_playDrawTween;

    /// <summary>
    /// Every joint goes back to the pool without being destroyed or unparented. A reused joint
    /// keeps its old parent until InitLine parents it again.
    /// </summary>
    internal void ResetLine() {
        foreach (JointPoint item in pointsList) {
            m_pool.Push(item);
        }
        pointsList.Clear();
        lineRenderer.positionCount = 0;
    }

    /// <summary>
    /// Only joints taken from the pool get ResetAll; a fresh instance from the prefab is returned
    /// as it is.
    /// </summary>
    private JointPoint GetJointPoint() {
        if (m_pool.Count <= 0) {
            GameObject go = Instantiate(JointPointPrefab);
            return go.GetComponent<JointPoint>();
        }

        JointPoint point = m_pool.Pop();
        point.ResetAll();
        return point;
    }

    public void InitLine() {
        ResetLine();
        int lenght = PointGroup.Length;
        for (int i = 0; i < lenght; i++) {
            JointPoint _point = GetJointPoint();
            pointsList.Add(_point);
            Transform pivot = _point.transform;
            // The first joint is placed in world space under LineRoot. Each later joint sits on
            // its parent's local Y axis at the segment's length, for example points (0,0,0) and
            // (3,4,0) give local (0,5,0). Its identity rotation points it along the parent's up
            // axis until its tween turns it.
            if (i == 0) {
                _point.transform.SetParent(LineRoot);
                _point.transform.rotation = Quaternion.identity;
                _point.transform.position = PointGroup[i];
            }
            else {
                _point.transform.SetParent(pointsList[i - 1].transform);
                _point.transform.rotation = Quaternion.identity;
                _point.transform.localPosition = new Vector3(0, (PointGroup[i] - PointGroup[i - 1]).magnitude, 0);
            }
            // The indices wrap around, so the polygon counts as closed: with 4 points, joint 0
            // gets point 3 as prev and joint 3 gets point 0 as next.
            int prev = i - 1 >= 0 ? i - 1 : PointGroup.Length - 1;
            int next = i + 1 < PointGroup.Length ? i + 1 : 0;
            _point.InitJointPointData(i, PointGroup[prev], PointGroup[i], PointGroup[next]);
        }
        // positionCount must match the joint count before updateLineRenderer writes one position
        // per joint.
        lineRenderer.positionCount = pointsList.Count;
        //当前索引
        cursor = 0;
        m_tweenPlayNum = 0;
        isReady = true;
        updateLineRenderer();
    }

    private void Update() {

    }

    /// <summary>
    /// World positions are read again on every call, because rotating one joint moves all of its
    /// descendants.
    /// </summary>
    private void updateLineRenderer() {
        int count = pointsList.Count;
        for (int i = 0; i < count; i++) {
            lineRenderer.SetPosition(i, pointsList[i].transform.position);
        }
    }

    /// <summary>
    /// The bIsDraw guard keeps a second call from starting a parallel chain.
    /// </summary>
    public void DoDraw() {
        if (this.bIsDraw) {
            return;
        }
        this.bIsDraw = true;
        m_playDrawTween = StartCoroutine(DoPlayDrawTween());
    }

    /// <summary>
    /// Only the coroutine is stopped. DOTween tweens it has already started are not touched here.
    /// </summary>
    public void StopDraw() {
        if (m_playDrawTween != null) {
            StopCoroutine(m_playDrawTween);
            m_playDrawTween = null;
        }
        this.bIsDraw = false;
    }

    /// <summary>
    /// Tweens the joint at cursor, and its callback starts the next step. Following joints whose
    /// Angle is not negative are tweened in parallel in the same step, and cursor is moved past
    /// them. The chain ends once cursor reaches the last point, and a draw that starts there
    /// finishes at once.
    /// </summary>
    private IEnumerator DoPlayDrawTween() {
        if (cursor >= pointsList.Count - 1) {
            CheckFinish();
            yield break;
        }
        PlayDrawTween(pointsList[cursor], () => {
            cursor++;
            m_playDrawTween = StartCoroutine(DoPlayDrawTween());
            CheckFinish();
        });

        // With Angles [30, 20, -45, 10], the first step tweens joints 0 and 1 and stops the loop
        // at joint 2. When joint 0 finishes, cursor goes from 1 to 2, and the next step tweens
        // joints 2 and 3.
        int tempCursor = cursor + 1;
        while (tempCursor < pointsList.Count && pointsList[tempCursor].Angle >= 0) {
            cursor++;
            PlayDrawTween(pointsList[cursor], () => {
                CheckFinish();
            });
            tempCursor++;
        }
    }

    /// <summary>
    /// bIsDraw is cleared before the timer is added, so onComplete is scheduled at most once per
    /// draw, even though both the chained callback and the parallel callbacks call this method.
    /// </summary>
    private void CheckFinish() {
        if (bIsDraw &&  cursor >= pointsList.Count - 1) {
            bIsDraw = false;
            Framework.Singleton<CTimerManager>.Instance.AddTimer(1000, 1, delegate (int _seq) {
                if (null != onComplete) {
                    onComplete();
                }
            });
        }
    }

    private void PlayDrawTween(JointPoint point, Action callback = null) {
        m_tweenPlayNum++;
        float rotAngle = point.Angle;
        Vector3 rot = point.transform.localEulerAngles;
        float rotatonZ = rot.z;
        // The duration is the angle distance divided by s_angleSpeed: turning from 0 to 90 degrees
        // at 300 takes 0.3 seconds.
        float during = Mathf.Abs((rot.z - rotAngle) / s_angleSpeed);
        DOTween.To(delegate () {
            return rotatonZ;
        }, delegate (float angle) {
            rotatonZ = angle;
            point.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotatonZ));
            updateLineRenderer();
        }, rotAngle, during).SetEase(Ease.Linear).OnComplete(delegate () {
            // On completion the joint is set to the exact target angle and the line is redrawn
            // before callback runs.
            point.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotAngle));
            updateLineRenderer();
            m_tweenPlayNum--;
            if (null != callback) {
                callback();
            }
        });
    }
}
