/*
 * Plays UI sound effects and background music through two AudioSources that the component adds to
 * its own GameObject in Start, so calls that touch them need Start to have run. Music changes run
 * as coroutines that fade the background source between 0 and 0.5 volume. Only one play, fade-out
 * or resume coroutine is tracked at a time, because KillCor stops whichever is running before a
 * new one starts. Playing sound and music requires SaveLoadManager.soundActive, while pausing and
 * resuming do not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public enum EBGMusic {
        general,
        defeat,
        victory,
        max
    }

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one returned.
    /// </summary>
    public static AudioManager instance { get; private set; }

    [SerializeField]
    private AudioClip victory;
    [SerializeField]
    private AudioClip click;
    [SerializeField]
    private AudioClip defeat;

    [SerializeField]
    private AudioClip back;

    [SerializeField]
    private List<AudioClip> general = new List<AudioClip>();

    AudioSource m_BGSource;
    AudioSource m_SoundSource;

    Coroutine m_MusicCoroutine;
    Coroutine m_FadeOutCoroutine;
    Coroutine m_ResumeCoroutine;

    private AudioClip clip_bg;

    private void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {

        m_BGSource = gameObject.AddComponent<AudioSource>();
        m_SoundSource = gameObject.AddComponent<AudioSource>();

        m_SoundSource.volume = 0.5f;
        m_BGSource.volume = 0.5f;
    }

    // Update is called once per frame
    void Update() {

    }

    void StopSound() {
        if (!SaveLoadManager.soundActive()) {
            return;
        }
        if (m_SoundSource.isPlaying) m_SoundSource.Stop();
    }

    public void PlayBackSound() {
        if (!SaveLoadManager.soundActive()) {
            return;
        }
        if (back != null) {
            StopSound();
            m_SoundSource.clip = back;
            m_SoundSource.Play();
        }
    }

    public void PlayClickSound() {
        if (!SaveLoadManager.soundActive()) {
            return;
        }
        if (click != null) {
            StopSound();
            m_SoundSource.clip = click;
            m_SoundSource.Play();
        }
    }

    /// <summary>
    /// Each stopped coroutine leaves the source in the state it was heading for: an interrupted
    /// track switch stops silent, an interrupted fade-out pauses silent, and an interrupted resume
    /// jumps to the full 0.5 volume.
    /// </summary>
    void KillCor() {
        if (m_MusicCoroutine != null) {
            StopCoroutine(m_MusicCoroutine);
            m_BGSource.volume = 0;
            m_BGSource.Stop();
            m_MusicCoroutine = null;
        }

        if (m_FadeOutCoroutine != null) {
            StopCoroutine(m_FadeOutCoroutine);
            m_FadeOutCoroutine = null;
            m_BGSource.volume = 0;
            m_BGSource.Pause();
        }

        if (m_ResumeCoroutine != null) {
            StopCoroutine(m_ResumeCoroutine);
            m_ResumeCoroutine = null;
            m_BGSource.volume = 0.5f;
        }
    }

    public void PlayBGMusic(EBGMusic music, bool bRefresh = true) {
        if (!SaveLoadManager.soundActive()) {
            return;
        }
        KillCor();
        m_MusicCoroutine = StartCoroutine(_PlayBGMusic(music, bRefresh));
    }

    public void PauseBGMusic() {
        KillCor();
        m_FadeOutCoroutine = StartCoroutine(_FadeOut());
    }

    IEnumerator _FadeOut() {
        WaitForSeconds wait = new WaitForSeconds(0.03f);
        // Steps of 0.04 every 0.03 seconds take about 13 steps, roughly 0.4 seconds, to go from
        // 0.5 to silence; if nothing is playing, it pauses at once.
        if (m_BGSource.isPlaying) {
            while (m_BGSource.volume > 0) {
                m_BGSource.volume -= 0.04f;
                yield return wait;
            }
        }

        m_BGSource.volume = 0;
        m_BGSource.Pause();
    }

    /// <summary>
    /// True when a clip is assigned but not playing, which also holds after a non-looping victory
    /// or defeat clip has ended.
    /// </summary>
    public bool isPaused {
        get {
            return (m_BGSource != null && m_BGSource.clip != null && m_BGSource.isPlaying == false);
        }
    }

    public void ResumeBGMusic() {
        KillCor();
        m_ResumeCoroutine = StartCoroutine(_ResumeBGMusic());
    }

    IEnumerator _ResumeBGMusic() {
        WaitForSeconds wait = new WaitForSeconds(0.03f);
        m_BGSource.Play();
        // The fade-in runs only if the source reports playing one frame after Play; otherwise the
        // volume is set straight to 0.5.
        yield return new WaitForEndOfFrame();
        if (m_BGSource.isPlaying) {
            while (m_BGSource.volume < 0.5f) {
                m_BGSource.volume += 0.04f;
                yield return wait;
            }
        }
        m_BGSource.volume = 0.5f;
    }

    IEnumerator _PlayBGMusic(EBGMusic music, bool bRefresh = true) {
        AudioClip clip = null;
        switch (music) {
            case EBGMusic.defeat:
                m_BGSource.loop = false;
                clip = defeat;
                break;
            case EBGMusic.victory:
                m_BGSource.loop = false;
                clip = victory;
                break;
            case EBGMusic.general:
                clip = null;

                // With several tracks, the generator is reseeded from the clock in milliseconds
                // and one track is picked at random; with none, clip stays null and the coroutine
                // ends after fading out.
                if (general.Count > 1) {
                    Random.InitState((int)(System.DateTime.Now.Ticks / 10000));
                    int index = Random.Range(0, general.Count);
                    index = Mathf.Clamp(index, 0, general.Count-1);
                    clip = general[index];
                } else if (general.Count == 1) {
                    clip = general[0];
                }

                m_BGSource.loop = true;
                break;
        }

        WaitForSeconds wait = new WaitForSeconds(0.03f);
        // The old track fades by 0.05 per step, 10 steps from 0.5, before the new clip starts and
        // fades in at 0.04 per step.
        if (m_BGSource.isPlaying) {
            while (m_BGSource.volume > 0) {
                m_BGSource.volume -= 0.05f;
                yield return wait;
            }
        }

        m_BGSource.volume = 0;
        m_BGSource.Stop();

        if (clip == null) {
            m_MusicCoroutine = null;
            yield break;
        }

        m_BGSource.clip = clip;
        m_BGSource.Play();

        while (m_BGSource.volume < 0.5f) {
            m_BGSource.volume += 0.04f;
            yield return wait;
        }
        m_BGSource.volume = 0.5f;

        m_MusicCoroutine = null;
    }
}
