/*
 * Sets a GUI skin on each OnGUI pass, resets the time scale to 1 on Start, and keeps two rate
 * averages refreshed every updateInterval seconds: one per rendered frame in Update and one per
 * physics step in FixedUpdate.
 */
using System;
using UnityEngine;
using UnityScript;



[Serializable]
public class l : MonoBehaviour
{
	public GUISkin mySkin;

	public float updateInterval = 0.5f;
	private bool forceQuitMenu;
	private string Fps = "";

	private float accum = 0.0f;
	private int frames = 0;
	private float timeleft;
	private float p_accum = 0.0f;
	private int p_frames = 0;
	private float p_timeleft;


	private string pFps = "";
	private float timeleft2 = 0.0f; 

	public virtual void  Awake ()
	{
	}

	public virtual void  OnGUI ()
	{
		GUI.skin = mySkin;
	}

	public virtual void  Start ()
	{
		timeleft = updateInterval;
		timeleft2 = updateInterval;
		p_timeleft = updateInterval;
		
		Time.timeScale = 1.0f;
	}

	public virtual void  Update ()
	{
		timeleft -= Time.deltaTime;
		// At scale 1 with 0.02-second frames each frame adds 50, so Fps reads 50.00.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		if (timeleft <= 0.0)
		{
			Fps = (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}

	public virtual void  FixedUpdate ()
	{
		// In FixedUpdate Time.deltaTime is the fixed step, so pFps tracks physics steps per
		// second.
		p_timeleft -= Time.deltaTime;
		p_accum += Time.timeScale / Time.deltaTime;
		++p_frames;
		
		if (p_timeleft <= 0.0)
		{
			pFps = (p_accum / p_frames).ToString("f2");
			p_timeleft = updateInterval;
			p_accum = 0.0f;
			p_frames = 0;
		}
	}
}
