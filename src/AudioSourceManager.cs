/*
 * Plays background music, one-shot sound effects and a loopable effect track through three
 * AudioSource components taken from the GameConfig object. The constructor fixes each source's
 * role by index (0 music, 1 effects, 2 loop channel) and creates the clip factory. The named play
 * methods fetch a clip from the factory by key and pass it to PlayBGMusic, PlayEffectMusic or
 * PlayLoopMusic. The fields musicVolume and effectVolume are shared state: the volume-change
 * methods write them together with the sources, and effect playback scales effectVolume by a
 * per-call factor. Saved settings in DataManager's hall data are read back when sound is resumed
 * or re-enabled.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 音效管理器
/// </summary>
public class AudioSourceManager : Singleton<AudioSourceManager>
{

    /// <summary>
    /// Sources read from the GameConfig object and used by index: 0 background music, 1 one-shot
    /// effects, 2 the loop channel. At least three must exist, or every method that indexes them
    /// throws.
    /// </summary>
    private AudioSource[] audioSource;
    /// <summary>
    /// Looks up clips by key for the play methods; it is hidden from the Inspector and built in the
    /// constructor with a reference back to this manager.
    /// </summary>
    [HideInInspector]
    public AudioClipFactory factory;


    /// <summary>
    /// 关闭所有音乐
    /// </summary>
    public void MuteAudio()
    {
        // Both change methods also overwrite the stored volumes with 0, so the previous levels are
        // lost and ContinueAduio has to reread them from saved data.
        OnMusicVChange(0);
        OnEffectVChange(0);
    }


    /// <summary>
    /// 开启所有音乐
    /// </summary>
    public void ContinueAduio()
    {
        try
        {
            // Any exception while reading the saved hall data jumps to the catch, which falls back
            // to full volume 1 for both music and effects.
            musicVolume = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset.VolumeSize;
            effectVolume = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset.SoundSize;

            OnMusicVChange(musicVolume);
            OnEffectVChange(effectVolume);
        }

        catch
        {
            Debug.Log("无音效管理！");

            musicVolume = 1;
            effectVolume = 1;

            OnMusicVChange(musicVolume);
            OnEffectVChange(effectVolume);
        }
    }


    /// <summary>
    /// 设置音乐音量
    /// </summary>
    /// <param name="volume"></param>
    /// <param name="effect"></param>
    public void SetMusicSound(float volume, float effect)
    {
        // Only the stored levels take these arguments. SetMusicState(true) then applies the saved
        // hall values to the sources, so the arguments only show up in later effect playback,
        // which scales by effectVolume.
        musicVolume = volume;
        effectVolume = effect;
        SetMusicState(true);
    }


    /// <summary>
    /// Music volume saved by the first ReduceBGMusicVolume call; 0 means no reduction is pending.
    /// </summary>
    float tempVolume;


    private float musicVolume = 1;
    private float effectVolume = 1;

    /// <summary>
    /// Last computed product of a channel volume and a per-call factor; only the effect path writes
    /// it onto a source.
    /// </summary>
    private float mvRido = 1;



    public AudioSourceManager()
    {
        // Runs when the singleton is constructed, so a GameConfig instance carrying the
        // AudioSource components must already be reachable at that point.
        audioSource = MonoSingleton<GameConfig>.Instance.GetComponents<AudioSource>();

        // 音乐的AudioSource循环
        audioSource[0].loop = true;
        // 音效的AudioSource不循环
        audioSource[1].loop = false;
        // 循环播放音效的音乐
        audioSource[2].loop = true;

        factory = new AudioClipFactory(this);
    }


    /// <summary>
    /// 设置音乐
    /// </summary>
    public void SetMusicState(bool f)
    {

        // When true, the saved hall data is applied, and channel 2 gets the effect level
        // SoundSize. When false, all three sources are silenced but musicVolume and effectVolume
        // are left untouched, so the next effect played resets channel 1 to its own volume.
        if (f)
        {
            audioSource[0].volume = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset.VolumeSize;
            audioSource[1].volume = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset.SoundSize;
            audioSource[2].volume = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset.SoundSize;
            return;
        }
        audioSource[0].volume = 0;
        audioSource[1].volume = 0;
        audioSource[2].volume = 0;
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopBg()
    {
        try
        {
            // Stop rewinds the source, so a later ContinueBGMusic plays the clip from its start;
            // any exception is only logged.
            audioSource[0].Stop();
        }
        catch
        {
            Debug.LogError("停止音乐失败！");
        }
    }

    //继续播放背景音乐
    public void ContinueBGMusic()
    {
        // Resumes the clip still assigned to channel 0; after StopBg, playback starts again at the
        // beginning.
        audioSource[0].Play();
    }

    /// <summary>
    /// 播放大厅背景音乐
    /// </summary>
    public void PlayHallRoomBg()
    {
        try
        {
            // The key is BGM_ plus the name stored under -1, the same entry Cheat.Z0_BackHome
            // loads as a scene. Any failure in the lookup, load or playback is caught and only
            // logged.
            PlayBGMusic(factory.GetSingleResources("BGM_" + LevelNameDic.LevleNameDictionary[-1]));
        }
        catch
        {
            Debug.LogError("播放大厅背景音乐失败");
        }
    }
    public void PlayLevelBg(AudioClip clip)
    {
        try
        {
            // PlayBGMusic throws on a null clip, and that exception is caught here and logged.
            PlayBGMusic(clip);
        }
        catch
        {
            Debug.LogError("播放关卡背景音乐失败");
        }
    }


    public void PlayLoadingBg()
    {
        try
        {
            // Same pattern as the hall music, using the entry stored under -2.
            PlayBGMusic(factory.GetSingleResources("BGM_" + LevelNameDic.LevleNameDictionary[-2]));
        }
        catch
        {
            Debug.LogError("播放加载界面背景音乐失败");
        }
    }

    #region PlayEffectAduio
    //播放自定义音效
    public void PlayEffectAduio(AudioClip clip)
    {
        // Plays a caller-supplied clip on channel 1 at effectVolume, with a factor of 1.
        PlayEffectMusic(clip);
    }

    /// <summary>
    /// 播放商店点击音效
    /// </summary>
    public void PlayButtonAudioClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Button"));
    }




    /// <summary>
    /// 播放钱币不足音效
    /// </summary>
    public void PlaySouNotGetEnoughClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_SouNotGet_Level"));
    }



    /// <summary>
    /// 播放点击音效
    /// </summary>
    public void PlaClickAudioClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Clip"));
    }

    /// <summary>
    /// 播放金币音效
    /// </summary>
    public void PlayCoinAudioClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Coin"));
    }

    /// <summary>
    /// 播放长按添加不断增加体力音效
    /// </summary>
    public void PlayPsLongAudioClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_AddPsLong"));
    }

    /// <summary>
    /// 播放添加少量体力音效
    /// </summary>
    public void PlayPsAudionClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_AddPs"));
    }




    /// <summary>
    /// 播放任务完成音效
    /// </summary>
    public void PlayAudioOrderFlash()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_OrderFlash"));
    }

    /// <summary>
    /// 播放提示音乐
    /// </summary>
    public void PlayAudioRecuitment()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Recuritment"));
    }


    /// <summary>
    /// 播放提示音乐
    /// </summary>
    public void PlayAudioTips()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Tips"));
    }

    /// <summary>
    /// 播放倒计时
    /// </summary>
    public void PlayAudioCountDown()
    {
        // Three more plays are scheduled right now through HCUtils.TimeTween with durations of 1,
        // 2 and 3, so all offsets count from this call. The last one uses the Go clip, giving
        // three ticks and then Go.
        PlayEffectMusic(factory.GetSingleResources("Audio_CountDown"));

        HCUtils.TimeTween(1f, null, () =>
        {
            PlayEffectMusic(factory.GetSingleResources("Audio_CountDown"));
        });

        HCUtils.TimeTween(2f, null, () =>
        {
            PlayEffectMusic(factory.GetSingleResources("Audio_CountDown"));

        });

        HCUtils.TimeTween(3f, null, () =>
        {
            PlayEffectMusic(factory.GetSingleResources("Audio_CountDown_Go"));
        });
    }


    /// <summary>
    /// 播放关卡成功音乐
    /// </summary>
    public void PlayAudioGameSuc()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_GameSuc"));
    }
    /// <summary>
    /// 播放关卡失败音乐
    /// </summary>
    public void PlayAudioGameFail()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_GameFail"));
    }

    /// <summary>
    /// 播放招募时音效
    /// </summary>
    public void PlayAudioRecuitmentShow()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_RecuritmentShow"));
    }

    /// <summary>
    /// 播放找到成就道具点击时
    /// </summary>
    public void PlayAudioFindAchievementItemClick()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_FindAchievementItemClick"));
    }


    /// <summary>
    /// 特殊道具点击
    /// </summary>
    public void PlayAduioSpecialEffect()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_CLickSpecial"));
    }

    /// <summary>
    /// 获取成就道具时
    /// </summary>
    public void PlayAudioGetAchievementProp()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_GetAchieveProp"));
    }

    /// <summary>
    /// 播放删除音乐
    /// </summary>
    public void PlayAduioDelete()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Delete"));

    }

    public void PlayAudioBecameVip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_becameVip"));
    }

    /// <summary>
    /// 播放关卡杯子查找关卡成功播放的音乐
    /// </summary>
    public void PlayAudioLevelATSuc()
    {

        PlayEffectMusic(factory.GetSingleResources("Audio_Level_FindSuc"));
    }

    /// <summary>
    /// 播放过关时杯子查找失败时播放的音乐
    /// </summary>
    public void PlayAudioLevelATFail()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Level_FindFail"));
    }


    //日常签到
    /// <summary>
    /// 播放开宝箱音乐
    /// </summary>    
    public void PlayAudioGoldBaokai()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_JBBaoKai"));
    }
    /// <summary>
    /// 播放转盘音乐开始
    /// </summary>
    public void PlayRollAudio()
    {
        // Uses channel 2 with isLoop false, so the roll sound plays once but can still be cut
        // short by StopLoopMusic.
        PlayLoopMusic(factory.GetSingleResources("Audio_SignIn_Roll"), 1f, false);
    }
    /// <summary>
    /// 播放转盘结束
    /// </summary>
    public void PlayRollEndAudio()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_SignIn_StopRoll"));
    }

    /// <summary>
    /// 播放发放的奖励音乐
    /// </summary>
    public void PlayScaleNumAudio()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_SignIn_ShowNum"));
    }


    #endregion

    #region PlayMusic
    public void PlayBGMusic(UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<AudioClip> audioClip, float _volue = 1)
    {
        // An invalid handle is dropped silently. Otherwise the clip plays only when loading
        // finishes with Succeeded, and a failed load plays nothing.
        if (!audioClip.IsValid())
        {
            return;
        }
        //添加资源加载完毕的回调
        audioClip.Completed += (AsyncOperationHandle) =>
        {
            //加载完毕，判断有没有成功
            if (audioClip.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
            {
                // mvRido is recorded here, but channel 0 keeps whatever volume it already has.
                mvRido = musicVolume * _volue;
                audioSource[0].clip = audioClip.Result;
                // LoadAudioData makes sure the clip's sample data is loaded before Play.
                audioSource[0].clip.LoadAudioData();
                audioSource[0].Play();
            }

        };
    }

    public void PlayBGMusic(AudioClip audioClip, float _volue = 1)
    {
        // Synchronous variant for a clip already in hand; a null clip throws at the LoadAudioData
        // call.
        mvRido = musicVolume * _volue;
        audioSource[0].clip = audioClip;
        audioSource[0].clip.LoadAudioData();
        audioSource[0].Play();
    }



    public void PlayLoopMusic(UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<AudioClip> audioClip, float _volue = 1, bool isLoop = true)
    {
        //添加资源加载完毕的回调
        if (!audioClip.IsValid())
        {
            return;
        }
        audioClip.Completed += (AsyncOperationHandle) =>
        {
            if (AsyncOperationHandle.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
            {
                mvRido = effectVolume * _volue;
                // The loop flag is overwritten on every call, so a previous non-looping play does
                // not carry over.
                audioSource[2].loop = isLoop;
                audioSource[2].clip = AsyncOperationHandle.Result;
                audioSource[2].clip.LoadAudioData();
                audioSource[2].Play();
            }

        };
    }

    public void PlayLoopMusic(AudioClip audioClip, float _volue = 1, bool isLoop = true)
    {
        mvRido = effectVolume * _volue;
        audioSource[2].loop = isLoop;
        audioSource[2].clip = audioClip;
        audioSource[2].clip.LoadAudioData();
        audioSource[2].Play();
    }

    //播放过程中类似于背景音乐可控制停止播放
    public void StopLoopMusic()
    {
        try
        {
            audioSource[2].Stop();
        }
        catch
        {
            Debug.LogError("停止音乐失败！");
        }
    }

    /// <summary>
    /// 播放播报音乐
    /// </summary>
    /// <param name="audioClip"></param>
    /// <param name="_volue"></param>
    public void PlayEffectMusic(UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<AudioClip> audioClip, float _volue = 1)
    {
        if (!audioClip.IsValid())
        {
            return;
        }
        audioClip.Completed += (AsyncOperationHandle) =>
        {
            if (AsyncOperationHandle.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
            {
                // The volume is set on the source before PlayOneShot. For example, effectVolume
                // 0.8 and _volue 0.5 give 0.4.
                mvRido = effectVolume * _volue;
                audioSource[1].volume = mvRido;
                audioSource[1].PlayOneShot(AsyncOperationHandle.Result);
            }

        };
    }

    /// <summary>
    /// This overload is private, so outside code plays raw clips through PlayEffectAduio.
    /// </summary>
    private void PlayEffectMusic(AudioClip audioClip, float _volue = 1)
    {
        mvRido = effectVolume * _volue;
        audioSource[1].volume = mvRido;
        audioSource[1].PlayOneShot(audioClip);

    }
    /// <summary>
    /// 改变音乐音量
    /// </summary>
    /// <param name="_volume"></param>
    public void OnMusicVChange(float _volume)
    {
        musicVolume = _volume;
        audioSource[0].volume = musicVolume;
        // The loop channel follows the music level here, while SetMusicState gives it the effect
        // level.
        audioSource[2].volume = musicVolume;
    }
    /// <summary>
    /// 降低语音音量
    /// </summary>
    /// <param name="proportion"></param>
    public void ReduceBGMusicVolume(float proportion)
    {
        // Lerp clamps the factor into the range 0 to 1, so a value above 1 cannot raise the
        // volume. Example: music 0.8 and two calls with 0.5 give 0.4 and then 0.2, while
        // tempVolume keeps 0.8.
        proportion = Mathf.Lerp(0, 1, proportion);
        // Only the first reduction saves the level, so repeated calls compound; if music is
        // already 0, nothing is saved.
        if (tempVolume == 0)
        {
            tempVolume = musicVolume;
        }
        musicVolume *= proportion;
        audioSource[0].volume = musicVolume;
        audioSource[2].volume = musicVolume;
    }


    public void ResumeBGMusicVolume()
    {
        // Call this only after a reduction, because with tempVolume at 0 it sets music to 0.
        // Clearing tempVolume lets the next reduction save the level again.
        musicVolume = tempVolume;
        audioSource[0].volume = musicVolume;
        audioSource[2].volume = musicVolume;
        tempVolume = 0;
    }

    /// <summary>
    /// 改变音效音量
    /// </summary>
    /// <param name="_volume"></param>
    public void OnEffectVChange(float _volume)
    {
        effectVolume = _volume;
        // Only channel 1 changes; the loop channel follows the music level instead.
        audioSource[1].volume = effectVolume;
    }

    #endregion

    public void ClearAudioAsset()
    {
        // Delegates to the factory's own ClearAudioAsset.
        factory.ClearAudioAsset();
    }
}
