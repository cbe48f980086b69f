/*
 * Measures progress from 0 to 1 by comparing a recorded start time with Unity's scaled or unscaled
 * clock, as m_IsAffectedByTimescale selects. Start and Stop record timestamps and flags, and
 * Progress01 reads the live clock while running or the frozen stop time afterward. Run drives
 * Start, per-frame progress callbacks, Stop and completion inside a coroutine, optionally
 * repeating after a wait.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class DORVEZAProgressTimer
{
	private float m_StartTime = 0;
	private float m_StopTime = 0;
	private bool m_IsRunning = false;
	private bool m_DidStop = false;

	public float m_Duration = 1.0f;
	public bool m_IsAffectedByTimescale = true;

	public DORVEZAProgressTimer()
	{}

	public DORVEZAProgressTimer( float duration )
	{
		m_Duration = duration;
	}

	public DORVEZAProgressTimer( float duration, bool affectedByTimescale )
	{
		m_Duration = duration;
		m_IsAffectedByTimescale = affectedByTimescale;
	}

	private float InternalTime
	{
		get {
			// Keep the timescale flag fixed between Start and Stop, since m_StartTime was taken
			// from whichever clock was selected at Start.
			return m_IsAffectedByTimescale ? Time.time : Time.unscaledTime;
		}
	}

	public bool IsRunning
	{
		get {
			return m_IsRunning;
		}
	}

	public bool DidComplete
	{
		get {
			// Reads the stored stop time, so it stays false until Stop has run at or past the
			// deadline; e.g. start 2, duration 1, stop 3.5 gives true.
			return m_StartTime + m_Duration <= m_StopTime;
		}
	}

	public bool IsComplete
	{
		get {
			return m_StartTime + m_Duration <= InternalTime;
		}
	}

	public float Progress01
	{
		get {
			if ( m_IsRunning ) { return RunningProgress01; }
			else if ( m_DidStop ) { return StoppedProgress01; }
			// Before the first Start neither flag is set, so progress reads 0.
			return 0.0f;
		}
	}

	private float RunningProgress01
	{
		get {
			// Example: start 10, duration 2, now 11 gives 0.5; after 12 it clamps to 1.
			return Mathf.Clamp01(( InternalTime - m_StartTime ) / m_Duration );
		}
	}

	private float StoppedProgress01
	{
		get {
			return Mathf.Clamp01(( m_StopTime - m_StartTime ) / m_Duration );
		}
	}

	public void Start()
	{
		// Keeps a second Start from resetting a running timer's start time.
		if ( !m_IsRunning )
		{
			m_StartTime = InternalTime;
			m_IsRunning = true;
			m_DidStop = false;
		}
	}

	public void Stop()
	{
		if ( m_IsRunning )
		{
			m_StopTime = InternalTime;
			m_IsRunning = false;
			m_DidStop = true;
		}
	}

	public void Run( MonoBehaviour runner, Action<float> onProgress, bool loop = false, float loopInterval = 0.0f, Callback onComplete = null )
	{
		runner.StartCoroutine( CoroutineUpdate( runner, onProgress, loop, loopInterval, onComplete ) );
	}

	private IEnumerator CoroutineUpdate( MonoBehaviour runner, Action<float> onProgress, bool loop, float loopInterval, Callback onComplete )
	{
		Start();
		while ( !IsComplete )
		{
			onProgress( Progress01 );
			yield return null;
		}
		// Inside the loop progress is always below 1, so the exact final value is sent here.
		onProgress( 1.0f );
		Stop();
		if ( onComplete != null ) { onComplete(); }

		if ( loop )
		{
			yield return new WaitForSeconds( loopInterval );
			// The new coroutine calls Start again, which works because Stop has cleared
			// m_IsRunning.
			runner.StartCoroutine( CoroutineUpdate( runner, onProgress, loop, loopInterval, onComplete ) );
		}
	}
}
