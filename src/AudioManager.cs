/*
 * Plays the game's button, background and effect sounds through three public AudioSources, one per
 * kind of sound. Each Play method first looks for its clip in a dictionary keyed by AudioType. On
 * a miss it loads the clip by name from the single music bundle and caches it, so while cached a
 * clip is loaded only once. Init must run before anything else: it creates that cache and applies
 * saved volumes. The Close methods stop a source but keep the cache, while ClearAllAudio releases
 * every cached clip and empties the cache, so later plays load again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音控制脚本
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    //按钮音量
    private float btnVolume= 0.5f;
    //背景音乐音量
    private float bgVolume = 0.5f;
    //FBX的音量
    private float fbxVolume = 0.5f;

    //按钮声音
    public AudioSource btnAudio;

    /// <summary>
    /// 背景声音
    /// </summary>
    public AudioSource bgAudio;
    /// <summary>
    /// FBX的声音
    /// </summary>
    public AudioSource fbxAudio;
    //存储所有的声音资源
    private Dictionary<AudioType, AudioClip> audioClips;
    /// <summary>
    /// Every clip is loaded from and released through this one bundle path. It is read when used,
    /// as the engine's paths may not be read while the component is constructed.
    /// </summary>
    private string abPath { get { return Application.streamingAssetsPath + "/GameRes/music"; } }
    /// <summary>
    /// Must run before any Play method or ClearAllAudio, since they all read audioClips, which is
    /// only created here. AdManager is initialised first; saved volumes are applied afterwards, and
    /// only when stored message data is read.
    /// </summary>
    public void Init()
    {

        AdManager.Instance.Init();
        audioClips = new Dictionary<AudioType, AudioClip>();

        
        AllMsgData msgData = AllGameMsgManager.Instance.Read();
        // When no data is read, the fields keep their 0.5 defaults but SetAudio is not called, so
        // each source keeps whatever volume it already had.
        if (msgData != null)
        {
            // Stored values are divided by 100 to give AudioSource volumes, so a BgValue of 80
            // becomes 0.8.
            bgVolume = msgData.BgValue / 100f;
            fbxVolume = msgData.FbxValue / 100f;
            btnVolume = msgData.BtnValue / 100f;
            SetAudio(bgVolume, fbxVolume, btnVolume);
        }
    }
    /// <summary>
    /// 设置音量
    /// </summary>
    public void SetAudio(float mbgVolume,float mfbxVolume, float mbtnVolume)
    {
        // Only the sources change here; the bgVolume, fbxVolume and btnVolume fields are set by
        // Init, not by this method.
        bgAudio.volume = mbgVolume;
        fbxAudio.volume = mfbxVolume;
        btnAudio.volume = mbtnVolume;
    }

    public void PlayerAudio(AudioSource audio, AudioClip clip)
    {
        // The clip is assigned even when it is null, which detaches the source's current clip;
        // Play is only called when a clip is present.
        audio.clip = clip;
        if (audio.clip != null)
        {
            audio.Play();
        }
    }

    public void PlayBtnClickAudio()
    {
        // A cache hit plays at once. On a miss, the clip is loaded from the bundle by name, added
        // and played. A null load adds and plays nothing, so the next call tries the load again.
        // The ContainsKey check keeps Add from throwing on a duplicate key.
        if (audioClips.ContainsKey(AudioType.btnClick))
        {
            btnAudio.clip = audioClips[AudioType.btnClick];
            btnAudio.Play();
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("btnClick01", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.btnClick, audioClip);
                btnAudio.clip = audioClips[AudioType.btnClick];
                btnAudio.Play();
            }
        }
        
    }
    /// <summary>
    /// Uses the same btnAudio as the click sound, so either one cuts the other off mid-play; the
    /// cache-or-load steps match PlayBtnClickAudio.
    /// </summary>
    public void PlayBtnCloseAudio()
    {
        if (audioClips.ContainsKey(AudioType.btnClose))
        {
            btnAudio.clip = audioClips[AudioType.btnClose];
            btnAudio.Play();
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("btnClose", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.btnClose, audioClip);
                btnAudio.clip = audioClips[AudioType.btnClose];
                btnAudio.Play();
            }
        }
    }
    /// <summary>
    /// Home and main music share bgAudio, so starting one replaces the other.
    /// </summary>
    public void PlayHomeBg()
    {
        if (audioClips.ContainsKey(AudioType.bgHome))
        {
            bgAudio.clip = audioClips[AudioType.bgHome];
            bgAudio.Play();
            // Loop is set on the source that is already playing, so the track repeats until
            // CloseBgAudio or another background call replaces it.
            bgAudio.loop = true;
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("homeBg", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.bgHome, audioClip);
                bgAudio.clip = audioClips[AudioType.bgHome];
                bgAudio.Play();
                bgAudio.loop = true;
            }
        }
    }
    public void PlayMainBg()
    {
        if (audioClips.ContainsKey(AudioType.bgMain))
        {
            bgAudio.clip = audioClips[AudioType.bgMain];
            bgAudio.Play();
            bgAudio.loop = true;
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("mainbg", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.bgMain, audioClip);
                bgAudio.clip = audioClips[AudioType.bgMain];
                bgAudio.Play();
                bgAudio.loop = true;
            }
        }
    }
    /// <summary>
    /// All effect methods share fbxAudio, so a new effect stops any effect that is still playing.
    /// </summary>
    public void PlayZhanShiFbx()
    {
        if (audioClips.ContainsKey(AudioType.fbxZhanShi))
        {
            fbxAudio.clip = audioClips[AudioType.fbxZhanShi];
            fbxAudio.Play();
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("fbxZhanShi", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.fbxZhanShi, audioClip);
                fbxAudio.clip = audioClips[AudioType.fbxZhanShi];
                fbxAudio.Play();
            }
        }
    }
    public void PlayJinBiFbx()
    {
        if (audioClips.ContainsKey(AudioType.fbxJinBi))
        {
            fbxAudio.clip = audioClips[AudioType.fbxJinBi];
            fbxAudio.Play();
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("jinBi", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.fbxJinBi, audioClip);
                fbxAudio.clip = audioClips[AudioType.fbxJinBi];
                fbxAudio.Play();
            }
        }
    }
    public void PlayFailFbx()
    {
        if (audioClips.ContainsKey(AudioType.fbxFail))
        {
            fbxAudio.clip = audioClips[AudioType.fbxFail];
            fbxAudio.Play();
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("fail", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.fbxFail, audioClip);
                fbxAudio.clip = audioClips[AudioType.fbxFail];
                fbxAudio.Play();
            }
        }
    }
    public void PlaySuccessFbx()
    {
        if (audioClips.ContainsKey(AudioType.fbxSuccess))
        {
            fbxAudio.clip = audioClips[AudioType.fbxSuccess];
            fbxAudio.Play();
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("success", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.fbxSuccess, audioClip);
                fbxAudio.clip = audioClips[AudioType.fbxSuccess];
                fbxAudio.Play();
            }
        }
    }
    public void PlayChessDownFbx()
    {
        if (audioClips.ContainsKey(AudioType.fbxChess))
        {
            fbxAudio.clip = audioClips[AudioType.fbxChess];
            fbxAudio.Play();
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("chessdown", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.fbxChess, audioClip);
                fbxAudio.clip = audioClips[AudioType.fbxChess];
                fbxAudio.Play();
            }
        }
    }
    public void PlayFightFbx()
    {
        if (audioClips.ContainsKey(AudioType.fbxFight))
        {
            fbxAudio.clip = audioClips[AudioType.fbxFight];
            fbxAudio.Play();
        }
        else
        {
            AudioClip audioClip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>("fright", abPath, true);
            if (audioClip != null)
            {
                audioClips.Add(AudioType.fbxFight, audioClip);
                fbxAudio.clip = audioClips[AudioType.fbxFight];
                fbxAudio.Play();
            }
        }
    }
    /// <summary>
    /// Stopping and detaching the clip leaves it in audioClips, so the next matching Play call uses
    /// the cache instead of loading again.
    /// </summary>
    public void CloseBtnAudio()
    {
        btnAudio.Stop();
        btnAudio.clip = null;
    }
    public void CloseBgAudio()
    {
        bgAudio.Stop();
        bgAudio.clip = null;
    }
    public void CloseFbxAudio()
    {
        fbxAudio.Stop();
        fbxAudio.clip = null;
    }

    /// <summary>
    /// Each cached clip is released through the same bundle path it was loaded from, and then the
    /// cache is emptied so later Play calls load again. With an empty cache nothing happens.
    /// </summary>
    public void ClearAllAudio()
    {
        if (audioClips.Count > 0)
        {
            foreach (var item in audioClips.Values)
            {
                Singleton<ResManager>.Instance.ReleaseUnInsAsset(abPath, item);
            }
            // Clearing after the loop rather than inside it keeps the dictionary unchanged while
            // it is being enumerated.
            audioClips.Clear();
        }
    }
}
