/*
 * Slides the object along y at x = 0 while move is set and resets yPos to maxY when it passes a
 * bound. With more than one speed, a self-restarting coroutine steps through the speeds, waiting
 * the matching delays entry before each change. Move and Stop start and halt that cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Block : MonoBehaviour {

    public float minY;
    public float maxY;
    /// <summary>
    /// ChangeSpeed uses the same index in both arrays, so delays needs at least as many entries as
    /// speeds.
    /// </summary>
    public float[] speeds;
    public float[] delays;
    public bool up;
    public bool move;
    public float currentSpeed;
    public float yPos;
    private int speedID;
    private int delayID;
    private Coroutine changeSpeedRoutine;


	// Use this for initialization
	void Start () {
        yPos = transform.position.y;
	}

    public void Move()
    {
        move = true;
        // With one speed or none, currentSpeed keeps whatever value it already has, because
        // speeds[0] is never applied.
        if(speeds.Length > 1)
            changeSpeedRoutine = StartCoroutine(ChangeSpeed());
    }
    public void Stop()
    {
        move = false;
        if (changeSpeedRoutine != null)
            StopCoroutine(changeSpeedRoutine);
    }

	/// <summary>
	/// With speeds {2,4} and delays {1,3}, the speed becomes 4 after 1 s, then wraps to 2 after 3
	/// s, and the cycle repeats.
	/// </summary>
	IEnumerator ChangeSpeed()
    {
        yield return new WaitForSeconds(delays[delayID]);
        if(speedID < speeds.Length - 1)
        {
            speedID++;
            delayID++;
        }
        else
        {
            speedID = 0;
            delayID = 0;
        }

        currentSpeed = speeds[speedID];
        // The newest handle is stored so Stop halts the live link of the chain. The indices
        // persist, so Move resumes mid-cycle.
        changeSpeedRoutine = StartCoroutine(ChangeSpeed());
    }

	// Update is called once per frame
	void FixedUpdate () {
        if (move)
        {
            if (up)//move up
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
                yPos += currentSpeed * Time.deltaTime;

                if(yPos >= minY)
                {
                    yPos = maxY;
                }
            }
            else//move down
            {
                yPos -= currentSpeed * Time.deltaTime;
                if (yPos <= minY)
                {
					yPos = maxY;
                }
            }
            
            transform.position = new Vector2(0, yPos);
        }

	}
}
