/*
 * Plays music and sound effects by instantiating a host prefab that carries an AudioControl, one
 * per sound, parented under this object. It tracks at most one music track and a list of live
 * effects. Terminate removes a sound from that tracking and stops it, which destroys its object
 * after any fade-out. Awake publishes the instance in a static field. When the game settings
 * module exists, new sounds take their mute state from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance = null;
	
	/// <summary>
	/// PlayEffect(string) and PlayMusic put these prefixes before the name passed in.
	/// </summary>
	private static string _effectPrefix = "Audio/Effect/";
	private static string _musicPrefix = "Audio/Music/";

	/// <summary>
	/// Loaded from Prefabs/AudioHost on first play if not assigned.
	/// </summary>
	public GameObject audioHostPrefab = null;											// 音频托管GameObject

	private AudioControl _music = null;													// 背景音乐
	private List<AudioControl> _effectList = new List<AudioControl>();					// 音效列表
	
	void Awake()
	{
		Instance = this;
	}

	/*
	 *  声音音量
	 **/
	public float Volume
	{
		get 
		{
			// This is the global listener volume, so it scales music and effects alike.
			return AudioListener.volume;
		}
		set
		{
			AudioListener.volume = value;
		}
	}

	/*
	 *  关闭音效
	 **/
	public void MuteEffect(bool mute)
	{
		foreach (AudioControl effect in this._effectList)
		{
			MuteSound(effect, mute);
		}
	}
	
	/*
	 *  关闭背景音乐
	 **/
	public void MuteMusic(bool mute)
	{
		MuteSound(this._music, mute);
	}
	
	/*
	 *  震动
	 **/
	public void Vibrate()
	{
		Handheld.Vibrate();
	}

	/*
	 *  播放音效
	 **/
	public AudioControl PlayEffect(string effect, bool loop = false, float volume = 1.0f, float pitch = 1.0f)
	{
		AudioClip sound = ResourceMgr.Load(_effectPrefix + effect) as AudioClip;
		if (sound != null)
			return PlayEffect(sound, 0.0f, loop, volume, pitch);
		// Nothing plays when the clip fails to load.
		return null;
	}
	
	/*
	 *  播放音效
	 **/
	public AudioControl PlayEffect(AudioClip effect, float delay = 0, bool loop = false, float volume = 1.0f, float pitch = 1.0f)
	{
		AudioControl sound = PlaySound(effect);
		if (sound != null)
		{
			// Listed before playing so MuteEffect and Terminate can reach it.
			this._effectList.Add(sound);
			
			// Set before AudioControl.Start runs, which reads it to choose between
			// self-termination and looping.
			sound.repeatable = loop;
			sound.Source.volume = volume;
			sound.Source.pitch = pitch;
			// In Unity 0 is the highest priority and 255 the lowest, so effects give up voices
			// before music.
			sound.Source.priority = 255;
			if(Assets.Core.Module<Assets.GameLogic.GameModules.GameSettingModule.GameSettingModule>.Instance != null)
				sound.Source.mute = !Assets.Core.Module<Assets.GameLogic.GameModules.GameSettingModule.GameSettingModule>.Instance.Effect;
			sound.Play(delay);
		}
		return sound;
	}
	
	/*
	 *  播放音乐
	 **/
	public void PlayMusic(string music, float delay = 0.0f, float volume = 1.0f, float pitch = 1.0f)
	{
		// Any current track stops first, even if the new clip then fails to load.
		Terminate(this._music);
		AudioClip sound = ResourceMgr.Load(_musicPrefix + music) as AudioClip;
		if (sound != null)
		{
			this._music = PlaySound(sound);
			if (this._music != null)
			{
				this._music.repeatable = true;
				this._music.fadeEffect = true;
				this._music.Source.volume = volume;
				this._music.Source.pitch = pitch;
				this._music.Source.priority = 0;
				if(Assets.Core.Module<Assets.GameLogic.GameModules.GameSettingModule.GameSettingModule>.Instance != null)
					this._music.Source.mute = !Assets.Core.Module<Assets.GameLogic.GameModules.GameSettingModule.GameSettingModule>.Instance.Music;
				this._music.Play(delay);
			}
		}
	}
	
	/*
	 *  终结背景音乐
	 **/
	public void TerminateMusic()
	{
		Terminate(this._music);
	}
	
	/*
	 *  终结所有音效
	 **/
	public void TerminateEffects()
	{
		while (this._effectList.Count > 0)
		{
			// Each call removes the head entry, so the loop ends once the list is empty.
			Terminate(this._effectList[0]);
		}
	}

	/*
	 *  终结声音
	 **/
	public void Terminate(AudioControl sound)
	{
		if (sound != null)
		{
			// Music is checked first. A sound tracked as neither is left playing.
			if (this._music == sound)
			{
				this._music = null;
				sound.Stop();
			}
			else if (this._effectList.Remove(sound))
			{
				sound.Stop();
			}
		}
	}
	
	/*
	 *  播放音效
	 **/
	private AudioControl PlaySound(AudioClip sound)
	{
		AudioControl res = null;
		if (sound != null)
		{
			// 加载音频托管GameObject
			if (!this.audioHostPrefab)
			{
				this.audioHostPrefab = ResourceMgr.Load("Prefabs/AudioHost") as GameObject;
			}
			// 创建GameObject
            GameObject obj = Instantiate(this.audioHostPrefab) as GameObject;
			if (obj != null)
			{
				obj.name = sound.name;
				obj.transform.parent = transform;
				
				// 附加控制脚本
				res = obj.GetComponent<AudioControl>();
				// Null when the prefab lacks an AudioControl; the caller then gets null.
				if (res != null)
				{
					// 设置播放源
					res.Source.clip = sound;
				}
			}
		}
		return res;
	}
	
	/*
	 *  关闭声源
	 **/
	private void MuteSound(AudioControl sound, bool mute)
	{
		if (sound != null)
		{
			sound.Source.mute = mute;
		}
	}
}
