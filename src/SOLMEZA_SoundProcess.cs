/*
 * Static audio manager whose pools are built by one instance's Awake as AudioSource components on
 * its GameObject. It keeps ten one-shot sources, marked busy by their enabled flag; two looping
 * music sources that are crossfaded; one looping source per player state; and one source for a
 * queued sequence of clips. Clips load from Resources under "Sound/" or "Music/" and are cached by
 * name. Each frame Update advances the sequence, frees finished one-shots and steps the crossfade.
 * Play methods return early on a dedicated server, and the methods that index the pools or use
 * m_SoundListAudio need Awake to have run first.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_SoundProcess : MonoBehaviour
{
    //最大音量
    public static float m_fDefaultSoundVolume = 1.0f;
    //預設
    public static float m_fDefaultMusicVolume = 0.2f;

    /// <summary>
    /// Current volumes; they start at the defaults and LoadConfig overwrites them.
    /// </summary>
    public static float m_fSoundVolume = m_fDefaultSoundVolume;
    public static float m_fMusicVolume = m_fDefaultMusicVolume;

    /// <summary>
    /// Size of the one-shot pool. When all ten sources are enabled, PlaySound drops the request.
    /// </summary>
    static int m_iAudioPlayCount = 10;  //假設一次可播放10個音效
    static int m_iPlayerCount = 2;

    /// <summary>
    /// Keyed by name without the folder, so a "Sound/" and a "Music/" clip with the same name share
    /// one entry, whichever loaded first.
    /// </summary>
    static Hashtable m_hsSoundObjDB = new Hashtable();

    /// <summary>
    /// Every source Awake creates, so StopAllAudios reaches the music, state and sequence sources
    /// as well.
    /// </summary>
    static ArrayList m_AllAudios = new ArrayList();
    //播放音效的物件
    static ArrayList m_aAudioPlayList = new ArrayList();

    //播放音樂的物件
    static ArrayList m_aMusicPlayList = new ArrayList();

    //順序播放的audio list
    static ArrayList m_SoundNameQueue = new ArrayList();
    static ArrayList m_PlayerStateList = new ArrayList();
    static AudioSource m_SoundListAudio = null;

    /// <summary>
    /// m_szNowMusicName is the fully faded-in track and m_szSetMusicName the requested one; they
    /// differ only while a crossfade runs. m_iNowMusicIndex picks the current music source,
    /// m_iNowMusicVolume is the outgoing volume when the fade began, and m_fGradualChange falls
    /// from 1 to 0.
    /// </summary>
    static string m_szNowMusicName = string.Empty;
    static string m_szSetMusicName = string.Empty;
    static int m_iNowMusicIndex = 0;
    static float m_iNowMusicVolume = 0.0f;
    static float m_fGradualChange = 0.0f;

    //讀取設定檔
    public static void LoadConfig()
    {
        // Missing keys fall back to the defaults.
        m_fSoundVolume = PlayerPrefs.GetFloat("SOLMEZA_SoundVolume", m_fDefaultSoundVolume);
        m_fMusicVolume = PlayerPrefs.GetFloat("SOLMEZA_MusicVolume", m_fDefaultMusicVolume);
    }

    public static void SaveConfig()
    {
        PlayerPrefs.SetFloat("SOLMEZA_SoundVolume", m_fSoundVolume);
        PlayerPrefs.SetFloat("SOLMEZA_MusicVolume", m_fMusicVolume);
    }

    public static void StopAllAudios()
    {
        foreach (AudioSource b in m_AllAudios)
        {
            b.Stop();
        }
    }

    //播放音效
    public static void PlaySound(string szSoundName)
    {
        if (Game_CommonDefine.g_DedicatedServer == true)
            return;
        if (szSoundName == string.Empty)
            return;
        AudioClip clip = GetSoundClip("Sound/", szSoundName);
        if (clip == null) return;

        // An enabled source counts as busy. AudioUpdate disables it once it stops, returning it to
        // the pool.
        for (int i = 0; i < m_aAudioPlayList.Count; i++)
        {
            AudioSource source = m_aAudioPlayList[i] as AudioSource;
            if (source.enabled == false)
            {
                source.enabled = true;
                source.clip = clip;
                source.volume = m_fSoundVolume;
                source.Play();
                return;
            }
        }
    }

    //播放音效List
    public static void PlaySoundList(string szSoundNameList)
    {
        if (Game_CommonDefine.g_DedicatedServer == true)
            return;
        if (szSoundNameList == string.Empty)
            return;
        AudioClip clip = null;

        // The queue is rebuilt when the list has a comma or nothing is queued; a single name with
        // clips still queued leaves the queue as it was and only plays what is already queued.
        if (szSoundNameList.IndexOf(",") >= 0 || m_SoundNameQueue.Count == 0)
        {
            m_SoundNameQueue.Clear();
            string[] sNameList;
            // Names whose clip does not load are dropped, so the queue holds only playable clips.
            sNameList = szSoundNameList.Split(","[0]);
            for (int i = 0; i < sNameList.Length; i++)
            {
                clip = GetSoundClip("Sound/", sNameList[i]);
                if (clip != null)
                    m_SoundNameQueue.Add(clip);
            }
        }
        if (m_SoundNameQueue.Count > 0)
        {
            // The first clip plays at once; AudioListUpdate plays each later one when the previous
            // ends.
            clip = (AudioClip)m_SoundNameQueue[0];
            m_SoundNameQueue.RemoveAt(0);

            m_SoundListAudio.clip = clip;
            m_SoundListAudio.volume = m_fSoundVolume;
            m_SoundListAudio.Play();
        }
    }
    //是否播放中
    public static bool IsSoundListPlaying()
    {
        if (Game_CommonDefine.g_DedicatedServer == true)
            return false;
        // A non-empty queue counts as playing even in the gap before the next clip starts.
        if (m_SoundNameQueue.Count > 0)
            return true;
        if (m_SoundListAudio.isPlaying == true)
            return true;
        return false;
    }

    //停止播放音效
    public static void StopSound(string szSoundName)
    {
        if (Game_CommonDefine.g_DedicatedServer == true)
            return;
        if (szSoundName == string.Empty)
            return;
        AudioClip clip = GetSoundClip("Sound/", szSoundName);
        if (clip == null) return;

        for (int i = 0; i < m_aAudioPlayList.Count; i++)
        {
            AudioSource source = m_aAudioPlayList[i] as AudioSource;

            // Only the first matching source is stopped; other copies of the same clip keep
            // playing.
            if (source.enabled == true &&
                source.clip == clip &&
                source.isPlaying == true)
            {
                source.Stop();
                source.enabled = false;
                return;
            }
        }
    }

    public static void PlayStateSound(int index, string szSoundName)
    {
        if (Game_CommonDefine.g_DedicatedServer == true)
            return;
        if (szSoundName == string.Empty)
            return;
        AudioClip clip = GetSoundClip("Sound/", szSoundName);
        if (clip == null) return;

        // index must be 0 or 1 (m_iPlayerCount). Other values make the ArrayList indexer throw.
        AudioSource source = m_PlayerStateList[index] as AudioSource;
        source.clip = clip;
        source.volume = m_fSoundVolume;
        source.Play();
    }

    public static void StopStateSound(int index)
    {
        AudioSource source = m_PlayerStateList[index] as AudioSource;
        source.Stop();
    }

    public static void StopAllStateSound()
    {
        for (int i = 0; i < m_PlayerStateList.Count; i++)
        {
            AudioSource source = m_PlayerStateList[i] as AudioSource;
            source.Stop();
        }

    }

    //播放音樂
    public static void PlayMusic(string szMusicName)
    {
        if (Game_CommonDefine.g_DedicatedServer == true)
            return;
        if (szMusicName == string.Empty)
            return;
        // Only the fully playing track is ignored. A new name during a fade restarts it: the
        // outgoing volume is re-read from the current source, and the other source, which was
        // fading in, gets the new clip.
        if (m_szNowMusicName == szMusicName)
            return;

        m_szSetMusicName = szMusicName;
        m_fGradualChange = 1.0f;
        AudioSource nowSource = m_aMusicPlayList[m_iNowMusicIndex] as AudioSource;
        m_iNowMusicVolume = nowSource.volume;
        if (m_iNowMusicIndex == 0)
        {
            nowSource = m_aMusicPlayList[1] as AudioSource;
        }
        else
        {
            nowSource = m_aMusicPlayList[0] as AudioSource;
        }
        nowSource.clip = GetSoundClip("Music/", m_szSetMusicName);
        nowSource.Play();
        // Starts silent so MusicUpdate can raise it.
        nowSource.volume = 0.0f;
    }

    public static void ChangeMusicVolume()
    {
        // Only the current source changes. During a fade, MusicUpdate already uses m_fMusicVolume
        // for the incoming source.
        AudioSource source = m_aMusicPlayList[m_iNowMusicIndex] as AudioSource;
        source.volume = m_fMusicVolume;
    }

    public static void StopAllSound()
    {
        for (int i = 0; i < m_aAudioPlayList.Count; i++)
        {
            AudioSource source = m_aAudioPlayList[i] as AudioSource;
            source.Stop();
            source.enabled = false;
        }
    }

    /// <summary>
    /// All static state is cleared first, so the pools hold only sources on this object and no
    /// components from an earlier instance.
    /// </summary>
    void Awake()
    {
        Debug.Log("SOLMEZA_SoundProcess Awake");
        m_AllAudios.Clear();
        m_hsSoundObjDB.Clear();
        m_aAudioPlayList.Clear();
        m_aMusicPlayList.Clear();
        m_SoundNameQueue.Clear();
        m_PlayerStateList.Clear();
        m_SoundListAudio = null;
        //加入播放音效的物件
        for (int i = 0; i < m_iAudioPlayCount; i++)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.loop = false;
            source.enabled = false;
            // panLevel 0 makes the source fully 2D, with no positional panning or distance
            // falloff.
            source.panLevel = 0.0f;
            m_aAudioPlayList.Add(source);
            m_AllAudios.Add(source);
        }
        //加入播放音樂的物件
        for (int i = 0; i < 2; i++)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.loop = true;
            source.panLevel = 0.0f;
            m_aMusicPlayList.Add(source);
            m_AllAudios.Add(source);
        }
        //加入角色狀態音效物件
        for (int i = 0; i < m_iPlayerCount; i++)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.loop = true;
            source.panLevel = 0.0f;
            m_PlayerStateList.Add(source);
            m_AllAudios.Add(source);
        }
        //加入音效list物件
        m_SoundListAudio = gameObject.AddComponent<AudioSource>();
        m_SoundListAudio.loop = false;
        m_SoundListAudio.panLevel = 0.0f;
        m_AllAudios.Add(m_SoundListAudio);
    }

    void Update()
    {
        AudioListUpdate();
        AudioUpdate();
        MusicUpdate();
    }

    static AudioClip GetSoundClip(string type, string szSoundName)
    {
        AudioClip clip = null;
        // Failed loads are not cached, so every later call with that name tries Resources.Load
        // again.
        if (m_hsSoundObjDB.ContainsKey(szSoundName) == false)
        {
            clip = (AudioClip)Resources.Load(type + szSoundName);
            if (clip != null)
            {
                m_hsSoundObjDB.Add(szSoundName, clip);
            }
            else
            {
                return clip;
            }
        }
        else
        {
            clip = m_hsSoundObjDB[szSoundName] as AudioClip;
        }
        return clip;
    }

    void MusicUpdate()
    {
        if (m_szSetMusicName != m_szNowMusicName)
        {
            int newIndex = 0;
            if (m_iNowMusicIndex == 0)
                newIndex = 1;
            AudioSource nowSource = m_aMusicPlayList[m_iNowMusicIndex] as AudioSource;
            AudioSource newSource = m_aMusicPlayList[newIndex] as AudioSource;
            //要變成另外一首了
            m_fGradualChange -= Time.deltaTime * 0.8f;
            if (m_fGradualChange > 0.0f)
            {
                newSource.volume = m_fMusicVolume * (1.0f - m_fGradualChange);
                nowSource.volume = m_iNowMusicVolume * m_fGradualChange;
            }
            else
            {
                // Snap to the final volumes, stop the old track and swap roles. The names then
                // match, so the fade ends.
                if (newSource.volume != m_fMusicVolume)
                    newSource.volume = m_fMusicVolume;
                if (nowSource.volume != 0.0f)
                    nowSource.volume = 0.0f;
                nowSource.Stop();

                m_iNowMusicIndex = newIndex;
                m_szNowMusicName = m_szSetMusicName;
            }
        }
    }

    /// <summary>
    /// 音效做處理
    /// </summary>
    void AudioUpdate()
    {
        for (int i = 0; i < m_aAudioPlayList.Count; i++)
        {
            AudioSource source = m_aAudioPlayList[i] as AudioSource;
            if (source.enabled == true)
            {
                if (source.isPlaying == false)
                {
                    source.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// 音效list處理
    /// </summary>
    void AudioListUpdate()
    {
        // The next queued clip waits until the current one ends; the source does not loop, so it
        // does end.
        if (m_SoundListAudio.isPlaying == true)
            return;
        if (m_SoundNameQueue.Count > 0)
        {
            AudioClip clip = (AudioClip)m_SoundNameQueue[0];
            m_SoundNameQueue.RemoveAt(0);

            m_SoundListAudio.clip = clip;
            m_SoundListAudio.volume = m_fSoundVolume;
            m_SoundListAudio.Play();
        }
    }

    void OnLevelWasLoaded(int level)
    {
    }
}
