/*
 * Moves the camera through a queue of warp and lerp targets and shakes it on request, all driven
 * by one scene instance that static wrappers reach through a shared reference. Callers add target
 * nodes, and Update works on the front node each frame until that node is reached, then moves on
 * to the next. A node is either a snap, finished in a single frame, or a smooth move that follows
 * either a fixed pose or a GameObject's current transform. Shaking runs separately on a repeating
 * invoke. It adds a random offset each tick and removes the previous one first.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CameraControlHelper : MonoBehaviour {

    private Vector3 lastShake = Vector3.zero;
    private float fullShakeTimer;
    private float currentShakeTimer;
    private float currentAmount;
    private Vector3 posTarget;
    private GameObject goTarget;

    private float speed = 1;
    public bool staticCamRef = true;

    /// <summary>
    /// Set in Awake to the most recently awoken instance; every static method dereferences it, so
    /// one must exist before those are called.
    /// </summary>
    public static CameraControlHelper cch;

    private Queue<CameraNode> cNodeQueue = new Queue<CameraNode>();

    //Aditional Camera Control Component
    private void Awake()
    {
        cch = this;
        posTarget = transform.position;
    }

    //Handle node creation
    private void Update()
    {
        //Only continue if there are elements in the queue
        if (cNodeQueue.Count == 0)
            return;

        // Peek leaves the node at the front, so a lerp node keeps steering the camera across many
        // frames until its distance test dequeues it.
        var node = cNodeQueue.Peek();

        //Handle warp
        if (node.warp == true)
        {
            // A node built with a GameObject follows that object's transform as it is now, so a
            // moving target is tracked; nodes built from a pose use the stored pos and rot.
            if(node.go != null)
            {
                transform.position = node.go.transform.position;
                transform.rotation = node.go.transform.rotation;
                camera.orthographicSize = node.orthSize;
                cNodeQueue.Dequeue();
            }
            else{
                transform.position = node.pos;
                transform.rotation = node.rot;
                camera.orthographicSize = node.orthSize;
                cNodeQueue.Dequeue();
            }
        }
        else
        {
            //Handle lerp
            if(node.go != null)
            {
                // Each frame covers the fraction deltaTime*speed of the remaining gap, so motion
                // eases out: at 60 fps with speed 3 that is 5% per frame.
                transform.position = Vector3.Lerp(transform.position, node.go.transform.position,Time.deltaTime * node.speed);
                transform.rotation = Quaternion.Lerp(transform.rotation, node.go.transform.rotation, Time.deltaTime * node.speed);
                camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, node.orthSize, Time.deltaTime * node.speed);

                // Completion looks only at position within 0.1 units; rotation and orthographic
                // size may still be short of their targets when the node is dropped.
                if ((transform.position - node.go.transform.position).magnitude < 0.1f)
                {
                    cNodeQueue.Dequeue();
                }
                
            }
            else{
                transform.position = Vector3.Lerp(transform.position, node.pos, Time.deltaTime * node.speed);
                transform.rotation = Quaternion.Lerp(transform.rotation, node.rot, Time.deltaTime * node.speed);
                camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, node.orthSize, Time.deltaTime * node.speed);

                if ((transform.position - node.pos).magnitude < 0.1f){
                    cNodeQueue.Dequeue();
                }
            }
        }
    }

    ////Helper functions////

    //Shake the camera
    public static void StartShakeStatic(float lengthOfTime, float amount)
    {
        cch.StartShake(lengthOfTime, amount);
    }

    public void StartShake(float lengthOfTime, float amount)
    {
        currentAmount = amount;
        currentShakeTimer = lengthOfTime;
        fullShakeTimer = lengthOfTime;

        // Cancelling first stops a second repeating invoke from stacking when a shake starts
        // during another one.
        CancelInvoke("ShakeUpdate");
        InvokeRepeating("ShakeUpdate", 0f, Time.fixedDeltaTime);
    }

    private void ShakeUpdate()
    {
        currentShakeTimer -= Time.fixedDeltaTime;

        // The previous offset is taken back before a new one is applied, so the shake jitters
        // around the true position and never drifts.
        transform.position -= lastShake;
        lastShake = Vector3.zero;

        // The range shrinks linearly with the time left: for length 1 and amount 0.5, at half time
        // each axis gets an offset in ±0.25.
        var shakeAmount = currentAmount * (currentShakeTimer/fullShakeTimer);

        // The offset has already been removed above, so the shake ends with the camera back at its
        // unshaken position.
        if (currentShakeTimer <= 0)
        {
            CancelInvoke("ShakeUpdate");
            return;
        }
        else
        {
            lastShake = new Vector3(UnityEngine.Random.Range(-shakeAmount,shakeAmount),UnityEngine.Random.Range(-shakeAmount, shakeAmount), UnityEngine.Random.Range(-shakeAmount, shakeAmount));
            transform.position += lastShake;
        }

    }

    //Lerp the camera
    public static void StartLerpToStatic(Vector3 position, Quaternion rot,float speed, float orthSize, bool queued)
    {
        cch.StartLerpTo(position, rot, speed, orthSize, queued);
    }

    public static void StartLerpToStatic(GameObject goLerp, float speed, float orthSize, bool queued)
    {
        cch.StartLerpTo(goLerp, speed, orthSize, queued);
    }

    public void StartLerpTo(Vector3 pos, Quaternion rot, float speed, float orthSize, bool queued)
    {
        CameraNode newNode;
        newNode = new CameraNode();
        newNode.orthSize = orthSize;
        newNode.warp = false;

        newNode.speed = speed;
        newNode.pos = pos;
        newNode.rot = rot;

        // An unqueued request clears any pending targets, so the new target replaces whatever move
        // is in progress.
        if (!queued)
            cNodeQueue.Clear();

        cNodeQueue.Enqueue(newNode);
    }

    public void StartLerpTo(GameObject goLerp, float speed, float orthSize, bool queued)
    {
        CameraNode newNode;
        newNode = new CameraNode();
        newNode.orthSize = orthSize;
        newNode.warp = false;

        newNode.speed = speed;
        newNode.go = goLerp;

        if (!queued)
            cNodeQueue.Clear();

        cNodeQueue.Enqueue(newNode);
    }

    //Warp
    public static void WarpToStatic(Vector3 pos, Quaternion rot, float orthSize, bool queued)
    {
        cch.WarpTo(pos, rot, orthSize, queued);
    }

    public static void WarpToStatic(GameObject go, float orthSize, bool queued)
    {
        cch.WarpTo(go, orthSize, queued);
    }

    public void WarpTo(Vector3 pos, Quaternion rot, float orthSize, bool queued)
    {
        CameraNode newNode;
        newNode = new CameraNode();
        newNode.orthSize = orthSize;
        newNode.warp = true;
        newNode.pos = pos;
        newNode.rot = rot;

        if (!queued)
            cNodeQueue.Clear();

        cNodeQueue.Enqueue(newNode);
    }

    public void WarpTo(GameObject go, float orthSize, bool queued)
    {
        CameraNode newNode;
        newNode = new CameraNode();
        newNode.orthSize = orthSize;
        newNode.warp = true;
        newNode.go = go;

        if (!queued)
            cNodeQueue.Clear();

        cNodeQueue.Enqueue(newNode);
    }

    //Custom node
    public struct CameraNode{
        public bool warp;
        public GameObject go;
        public Vector3 pos;
        public Quaternion rot;
        public float speed;
        public float orthSize;
    }
}
