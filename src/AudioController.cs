/*
 * Plays the game's background music and sound effects through AudioSource fields assigned from
 * outside. Each play request is skipped if its source is already sounding, and it obeys the global
 * music and sound-effect switches. play picks a source for an AudioType and records looping
 * sources in a music list or a sound list, which turnOn/turnOff and stopAll then act on. A
 * separate three-slot array of music sources is snapshotted by pauseSounds and replayed or stopped
 * by resumeSounds; initAudioList builds it in Awake, and stop and the sound toggles read it after
 * that. The crash and taxi voices alternate between two clips each.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 声音播放(背景音乐和音效)
/// </summary>
public class AudioController : MonoInstance<AudioController>
{
    /// <summary>
    /// 将要被暂停的音源数量
    /// </summary>
    private const int WILL_PAUSE_AUDIO_COUNT = 3;
    public AudioSource uimenu;
    public AudioSource CityBg;
    public AudioSource CarEngine;
    public AudioSource CarStart;
    public AudioSource CarBrake;
    public AudioSource CarCrashCar;
    public AudioSource CarCrashHuman;
    public AudioSource uibtn;
    public AudioSource popwin;
    public AudioSource popwin_taxi;
    public AudioSource uigameover;
    public AudioSource uigameover_fail;
    public AudioSource uiswitchcar;
    public AudioSource uibuy;
    public AudioSource ui_paint;
    /// <summary>
    /// play reads elements 0 and 1 of the crash and taxi voice arrays, so each of these arrays
    /// needs at least two sources.
    /// </summary>
    public AudioSource[] crashgirl;
    public AudioSource[] crashboy;
    public AudioSource aicarborn;
    public AudioSource[] aitaxi_boy;
    public AudioSource[] aitaxi_girl;
    public AudioSource time_out;

    //将要被关闭的音源
    public AudioSource[] willPauseAudioList;
    /// <summary>
    /// 音源是否正在播放
    /// </summary>
    public bool[] isAudioPlayingList;

    /// <summary>
    /// 当前循环播放的音乐
    /// </summary>
    public List<AudioSource> currentLoopAudioList_Music = new List<AudioSource>();
    /// <summary>
    /// 当前循环播放的音效
    /// </summary>
    public List<AudioSource> currentLoopAudioList_Sound = new List<AudioSource>();

    /// <summary>
    /// Alternation indices for the two-element voice arrays. Each starts at 0 and is advanced
    /// before use, so the first play picks element 1, the next element 0, then 1 again.
    /// </summary>
    private int girlnum;
    private int boynum;
    private int taxinum_girl;
    private int taxinum_boy;

    /// <summary>
    /// 重置所有的播放列表
    /// </summary>
    public void reset()
    {
        // Only the bookkeeping is cleared; sources that are already sounding keep playing, and
        // later toggles no longer reach them.
        currentLoopAudioList_Music.Clear();
        currentLoopAudioList_Sound.Clear();
    }

    /// <summary>
    /// 初始化将要被暂停音源
    /// </summary>
    private void initAudioList()
    {
        // The slots hold the city background, menu and engine sources in that order. pauseSounds,
        // resumeSounds and isAudioPause each loop over exactly this many slots, and stop looks its
        // source up here by IndexOf.
        willPauseAudioList = new AudioSource[WILL_PAUSE_AUDIO_COUNT];
        isAudioPlayingList = new bool[WILL_PAUSE_AUDIO_COUNT];
        willPauseAudioList[0] = CityBg;
        willPauseAudioList[1]= uimenu;
        willPauseAudioList[2] = CarEngine;

        //初始化isAudioPlayingList
        for (int i = 0; i < isAudioPlayingList.Length; i++)
        {
            isAudioPlayingList[i] = false;
        }
        
    }

    void Awake()
    {
        base.Awake();
        // Built in Awake so the slots exist before other components call stop, pauseSounds or the
        // sound toggles from their Start or later.
        initAudioList();
    }

    /// <summary>
    /// 播放背景音乐和音效
    /// </summary>
    public void play(AudioType audiotp)
    {
        // canplay stays false when the chosen source is busy, so a repeated request while a clip
        // is still sounding is dropped rather than restarted.
        bool canplay = false;
        AudioSource tmp = null;
        bool isMusic = false;  //记录是否是背景音乐

        // An AudioType with no case here leaves canplay false, and nothing plays.
        switch (audiotp)
        {
            case AudioType.UI_MENU:
                if (!uimenu.isPlaying)
                {
                    canplay = true;
                    tmp = uimenu;
                    isMusic = true;
                }
                break;
            case AudioType.CITY_BG:
                if (!CityBg.isPlaying)
                {
                    canplay = true;
                    tmp = CityBg;
                    isMusic = true;
                }                
                break;
            case AudioType.CAR_ENGINE:
                if (!CarEngine.isPlaying)
                {
                    canplay = true;
                    tmp = CarEngine;
                    isMusic = true;
                }
                break;
            case AudioType.CAR_START:
                if (!CarStart.isPlaying)
                {
                    canplay = true;
                    tmp = CarStart;
                }
                break;
            case AudioType.CAR_BRAKE:
                if (!CarBrake.isPlaying)
                {
                    canplay = true;
                    tmp = CarBrake;
                }
                break;
            case AudioType.CAR_CRASH_CAR:
                // The car and human collision sources block each other, so only one collision
                // sound is heard at a time.
                if (!CarCrashCar.isPlaying &&!CarCrashHuman.isPlaying)
                {
                    canplay = true;
                    tmp = CarCrashCar;
                }
                break;
            case AudioType.CAR_CRASH_HUMAN:
                if (!CarCrashCar.isPlaying && !CarCrashHuman.isPlaying)
                {
                    canplay = true;
                    tmp = CarCrashHuman;
                }
                break;
            case AudioType.UI_BTN:
                if(!uibtn.isPlaying)
                {
                    canplay = true;
                    tmp = uibtn;
                }
                break;
            case AudioType.UI_popwin:
                if (!popwin.isPlaying)
                {
                    canplay = true;
                    tmp = popwin;
                }
                break;
            case AudioType.UI_popwin_taxi:
                if (!popwin_taxi.isPlaying)
                {
                    canplay = true;
                    tmp = popwin_taxi;
                }
                break;
            case AudioType.UI_gameover:
                if (!uigameover.isPlaying)
                {
                    canplay = true;
                    tmp = uigameover;
                }
                break;
            case AudioType.UI_gameover_fail:
                if (!uigameover_fail.isPlaying)
                {
                    canplay = true;
                    tmp = uigameover_fail;
                }
                break;
            case AudioType.UI_SWITCHCAR:
                if (!uiswitchcar.isPlaying)
                {
                    canplay = true;
                    tmp = uiswitchcar;
                }
                break;
            case AudioType.UI_BUY:
                if (!uibuy.isPlaying)
                {
                    canplay = true;
                    tmp = uibuy;
                }
                break;
            case AudioType.UI_Paint:
                if (!ui_paint.isPlaying)
                {
                    canplay = true;
                    tmp = ui_paint;
                }
                break;
            case AudioType.CRASH_GIRL:
                if (!crashgirl[0].isPlaying &&!crashgirl[1].isPlaying)
                {
                    canplay = true;
                    // Example: girlnum 0 becomes 1 and crashgirl[1] plays; on the next crash it
                    // becomes 0 and crashgirl[0] plays.
                    girlnum = (girlnum + 1) % 2;
                    tmp = crashgirl[girlnum];
                }
                break;
            case AudioType.CRASH_BOY:
                if (!crashboy[0].isPlaying &&!crashboy[1].isPlaying)
                {
                    canplay = true;
                    boynum = (boynum + 1) % 2;
                    tmp = crashboy[boynum];
                }
                break;
            case AudioType.AICAR_BORN:
                if (!aicarborn.isPlaying)
                {
                    canplay = true;
                    tmp = aicarborn;
                }
                break;
            case AudioType.AI_TAXI_BOY:
                // All four taxi voices block one another, so a boy line and a girl line never
                // overlap.
                if (!aitaxi_boy[0].isPlaying && !aitaxi_boy[1].isPlaying 
                    && !aitaxi_girl[0].isPlaying &&!aitaxi_girl[1].isPlaying)
                {
                    canplay = true;
                    taxinum_boy = (taxinum_boy + 1) % 2;
                    tmp = aitaxi_boy[taxinum_boy];
                }
                break;
            case AudioType.AI_TAXI_GIRL:
                if (!aitaxi_boy[0].isPlaying && !aitaxi_boy[1].isPlaying
                    && !aitaxi_girl[0].isPlaying && !aitaxi_girl[1].isPlaying)
                {
                    canplay = true;
                    taxinum_girl = (taxinum_girl + 1) % 2;
                    tmp = aitaxi_girl[taxinum_girl];
                }
                break;
            case AudioType.TIMEOUT:
                if (!time_out.isPlaying)
                {
                    canplay = true;
                    tmp = time_out;
                }
                break;
        }

        if (canplay && tmp!=null)
        {   
            // Looping sources are registered even when their switch is off, so that turnOnMusic or
            // turnOnSound can start them later.
            if (tmp.loop)
            {
                addToLooplist(tmp, isMusic);
            }

            // isMusic is set only for the menu, city background and engine cases; every other
            // source is judged by the sound-effect switch.
            if (isMusic)
            {
                if (GlobalInf.ismusic)
                {
                    tmp.Play();
                }
            }
            else
            {
                if (GlobalInf.issfx)
                {
                    tmp.Play();
                }
            }
        }
    }

    /// <summary>
    /// Only five types are handled. CarBrake and time_out are just stopped, since they are not
    /// tracked in the loop lists or pause slots and tmp stays null for them.
    /// </summary>
    public void stop(AudioType soundType)
    {
        AudioSource tmp = null;
        bool isMusic = false;

        switch (soundType)
        {
            case AudioType.UI_MENU:
                uimenu.Stop();
                tmp = uimenu;
                isMusic = true;
                break;
            case AudioType.CITY_BG:
                CityBg.Stop();
                tmp = CityBg;
                isMusic = true;
                break;
            case AudioType.CAR_ENGINE:
                // The engine is removed from the loop list while it is audible, and also when it
                // was registered with music off or is paused.
                if (CarEngine.isPlaying || currentLoopAudioList_Music.Contains(CarEngine))
                {
                    CarEngine.Stop();
                    tmp = CarEngine;
                    isMusic = true;
                }
                break;
            case AudioType.CAR_BRAKE:
                CarBrake.Stop();
                break;
            case AudioType.TIMEOUT:
                time_out.Stop();
                break;
        }

        // tmp is set only for the three music sources, each of which sits in a pause slot, so
        // IndexOf finds an index from 0 to 2.
        if (tmp != null)
        {
            removeFromLoopList(tmp, isMusic);
            // A stopped source is no longer resumed by resumeSounds.
            isAudioPlayingList[System.Array.IndexOf(willPauseAudioList, tmp)] = false;
        }
    }

    /// <summary>
    /// 停止所有音源
    /// </summary>
    public void stopAll()
    {
        // The looping sources are stopped before the lists are cleared, since turnOff/turnOn no
        // longer reach them after that.
        if (CityBg != null)
        {
            CityBg.Stop();
        }
        // turnOffMusic stops every registered music loop, while turnOffSound skips sources still
        // held by a pause snapshot.
        turnOffMusic();
        turnOffSound();
        currentLoopAudioList_Music.Clear();
        currentLoopAudioList_Sound.Clear();
    }

    /// <summary>
    /// 关闭背景音乐
    /// </summary>
    public void turnOffMusic()
    {
        // Stop rather than Pause, so turning music back on starts each loop again from the
        // beginning.
        for (int i = 0; i < currentLoopAudioList_Music.Count; i++)
        {
            currentLoopAudioList_Music[i].Stop();
        }
    }

    /// <summary>
    /// 开启背景音乐
    /// </summary>
    public void turnOnMusic()
    {
        for (int i = 0; i < currentLoopAudioList_Music.Count; i++)
        {
            currentLoopAudioList_Music[i].Play();
        }
    }

    /// <summary>
    /// 关闭音效
    /// </summary>
    public void turnOffSound()
    {
        // Only registered looping effects are affected; one-shot effects that are already sounding
        // run to their end.
        for (int i = 0; i < currentLoopAudioList_Sound.Count; i++)
        {
            //如果当前的audio是暂时关闭的foreach则跳过
            if (isAudioPause(currentLoopAudioList_Sound[i]))
            {
                continue;
            }
            currentLoopAudioList_Sound[i].Stop();
        }
    }

    /// <summary>
    /// 开启音效
    /// </summary>
    public void turnOnSound()
    {
        for (int i = 0; i < currentLoopAudioList_Sound.Count; i++)
        {
            //如果当前的audio是暂时关闭的foreach则跳过
            if (isAudioPause(currentLoopAudioList_Sound[i]))
            {
                continue;
            }
            // Looping effects restart from the beginning, because turnOffSound stopped them.
            currentLoopAudioList_Sound[i].Play();
        }
    }
    #region 暂停和恢复所有音效

    /// <summary>
    /// pauseSounds and resumeSounds work as a pair: the flags saved here decide which slots
    /// resumeSounds touches.
    /// </summary>
    public void pauseSounds()
    {
        //检测所有声音，如果所有声音为空则不停止这个声音的播放，如果不为空且正在播放则停止它的播放
        for (int i = 0; i < WILL_PAUSE_AUDIO_COUNT; i++)
        {
            isAudioPlayingList[i] = false;
            if (willPauseAudioList[i] != null)
            {
                // A source that is not playing but whose position is past 0.01 s also counts, so a
                // track paused mid-way (say at 12.5 s) is flagged, while a source sitting at
                // position 0 is not.
                isAudioPlayingList[i] = willPauseAudioList[i].isPlaying
                    || willPauseAudioList[i].time > 0.01f;
            }          
        }
        //暂停正在播放的声音
        for (int i = 0; i < WILL_PAUSE_AUDIO_COUNT; i++)
        {
            //先检测是否是正在被播放的
            if (isAudioPlayingList[i])
            {
                willPauseAudioList[i].Pause();
            }
        }
    }

    /// <summary>
    /// The saved flags are left set after resuming, and they stay until the next pauseSounds or
    /// until stop clears that slot.
    /// </summary>
    public void resumeSounds()
    {
        if (!GlobalInf.ismusic)  //如果没有背景音乐
        {
            // The paused sources are all music: with music off, interrupted non-looping tracks
            // are stopped instead of resumed, and looping ones stay paused.
            for (int i = 0; i < WILL_PAUSE_AUDIO_COUNT; i++)
            {
                if (isAudioPlayingList[i] && !willPauseAudioList[i].loop)
                {
                    willPauseAudioList[i].Stop();
                }
            }            
        }
        else
        {
            for (int i = 0; i < WILL_PAUSE_AUDIO_COUNT; i++)
            {
                //先检测是否是正在被播放的
                if (isAudioPlayingList[i])
                {
                    willPauseAudioList[i].Play();
                }
            } 
        }
    }

    #endregion
    #region 私有方法
    
    /// <summary>
    /// 在将要被关闭的音源列表里查看是否有这个音源
    /// </summary>
    /// <param name="audio">音源</param>
    /// <returns>是否在列表里</returns>
    private bool isAudioPause(AudioSource audio)
    {
        //在未暂停的声音里找一下当前是否正在播放，如果正在播放返回true
        for (int i = 0; i < WILL_PAUSE_AUDIO_COUNT; i++)
        {
            // Returns at the first slot holding this source and gives back that slot's saved flag.
            // A null source or one not in any slot gives false.
            if (audio != null && willPauseAudioList[i] == audio)
            {
                if (isAudioPlayingList[i])
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    private void addToLooplist(AudioSource audio, bool isMusic)
    {
        if (isMusic)
        {
            // The Contains check keeps each source in a list at most once, so repeated play calls
            // don't make turnOn start it twice.
            if (!this.currentLoopAudioList_Music.Contains(audio))
            {
                currentLoopAudioList_Music.Add(audio);
            }
            
        }
        else
        {
            if (!this.currentLoopAudioList_Sound.Contains(audio))
            {
                currentLoopAudioList_Sound.Add(audio);
            }
        }
    }

    private void removeFromLoopList(AudioSource audio, bool isMusic)
    {
        if (isMusic)
        {
            // Remove does nothing if the source was never registered, such as a source whose loop
            // flag was off.
            currentLoopAudioList_Music.Remove(audio);
        }
        else
        {
            currentLoopAudioList_Sound.Remove(audio);
        }
    }
    #endregion

    /// <summary>
    /// 逐渐增加yinqinqi引擎音调
    /// 这只是一个简单的实验，并不能反映真实的音调变动情况
    /// </summary>
    /// <param name="pit"></param>
    public void setCarEnginePitch(float pit)
    {
        // Negative input is mirrored, so the pitch depends only on the size of pit: 0.4 or -0.4
        // both give 1.0 + 0.6 = 1.6, and 0 gives the normal pitch 1.0. There is no upper bound.
        if (pit < 0)
        {
            pit = -pit;
        }

        CarEngine.pitch = 1.0f + pit * 1.5f;
    }
}
