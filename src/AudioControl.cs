using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioControl : MonoBehaviour
{
	/// <summary>
	/// With repeatable false the object ends itself; with repeatInterval 0 it loops; otherwise it
	/// plays again after each clip plus the interval.
	/// </summary>
	public bool repeatable = false;														// 重复性
	public float repeatInterval = 0.0f;													// 重复间隔
	
	public bool fadeEffect = false;														// 渐入渐出
	public AnimationCurve fadeIn = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);		// 渐入过程
	public AnimationCurve fadeOut = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 0.0f);		// 渐出过程
	
	private AudioSource _source = null;													// 音源
	private float _startTime = 0.0f;													// 播放时间
	private float _stopTime = 0.0f;														// 停止时间
	private float _volume = 1.0f;														// 播放音量
	
	public AudioSource Source{get{return this._source;}}
	
	void Awake()
	{
		this._source = audio;
	}
	
	void Start()
	{
		// The volume set before the first frame scales the fade curves.
		this._volume = this._source.volume;
		if (this._source.clip != null)
		{
			if (!repeatable)
			{
				// The timer counts from the delayed start; the extra half second lets the clip finish
				// before Terminate removes it from the manager.
				Invoke("Terminate", this._startTime - Time.realtimeSinceStartup + this._source.clip.length + 0.5f);	// 定时销毁
			}
			else
			{
				if (repeatInterval == 0.0f)
				{
					this._source.loop = true;													// 背景音乐
				}
				else
				{
					// The repeat is scheduled only once here; it is not scheduled again after that
					// play.
					Invoke("Play", this._source.clip.length + repeatInterval);					// 重复性效果
				}
			}
		}
	}

	void Update()
	{
		if (fadeEffect)
		{
			// Zero means unset, so the fade in runs while _startTime is set and the fade out runs
			// after Stop clears it.
			if (this._startTime != 0.0f)
			{
				// The curve is read in real seconds since play and scales the set volume, e.g. 0.5 s
				// into the default linear fade in gives half of it.
				this._source.volume = fadeIn.Evaluate(Time.realtimeSinceStartup - this._startTime) * this._volume;
			}
			else if (this._stopTime != 0.0f)
			{
				this._source.volume = fadeOut.Evaluate(Time.realtimeSinceStartup - this._stopTime) * this._volume;
			}
		}
	}
	
	/*
	 *  播放
	 **/
	public void Play(float delay)
	{
		// Cancels any pending Terminate or repeat, so a replay is not cut short by an earlier
		// timer.
		CancelInvoke();
		if (delay == 0.0f)
		{
			this._source.Play();
		}
		else
		{
			this._source.Stop();
			Invoke("Play", delay);
		}

		// Set to the delayed start time, so during the delay the fade curve is read at a negative
		// time.
		this._startTime = Time.realtimeSinceStartup + delay;
	}
	
	/*
	 *  停止
	 **/
	public void Stop()
	{
		// The object lives until the last key of the fade out curve, e.g. 1 s for the default
		// curve, or dies at once without a fade.
		float outTime = fadeEffect ? (fadeOut.length > 0 ? fadeOut[fadeOut.length - 1].time : 0.0f) : 0.0f;
		Destroy(gameObject, outTime);
		this._startTime = 0.0f;
		this._stopTime = Time.realtimeSinceStartup;
	}
	
	/*
	 *  开始
	 **/
	private void Play()
	{
		this._source.Play();
	}
	
	/*
	 *  终止
	 **/
	private void Terminate()
	{
		// Goes through the manager so the sound also leaves its tracking list; destroying the
		// object directly would leave a stale entry.
		AudioManager.Instance.Terminate(this);
	}
}
