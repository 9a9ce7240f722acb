/*
 * Owns one AudioSource per configured SoundGroup, each created from a prefab in Awake, and plays
 * clips from the sounds DB on them. A group plays one clip at a time, so a new request for the
 * same type replaces what its source was playing. A group's volume is 0 while SFX is off or the
 * app is out of focus. The static OnSFXChanged hook refreshes every group after the setting
 * changes. Scheduled types are replayed from Update whenever their source goes quiet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    /// <summary>
    /// Invoke this after changing PlayerPrefsAdapter.SFX so sources that already exist pick up the
    /// new volume.
    /// </summary>
    public static Action OnSFXChanged = () => { };

    [SerializeField] private List<SoundGroup> soundGroups;
    [SerializeField] private Transform soundGroupPrefab;

    private SoundsDBDefinition db;
    private List<SoundType> scheduledSoundTypes;

    private void Awake()
    {
        // Paired with the unsubscribe in OnDestroy, since the static delegate would otherwise keep
        // calling a destroyed player.
        OnSFXChanged += OnSFXChangedAction;
        scheduledSoundTypes = new List<SoundType>();
        db = DBProvider.GetSoundsDB();
        InstantiateAudioSources();
    }

    private void OnDestroy()
    {
        OnSFXChanged -= OnSFXChangedAction;
    }

    private void Update()
    {
        // A scheduled type gets a new clip, random each time, as soon as its source stops playing.
        foreach (var soundType in scheduledSoundTypes)
        {
            var soundGroup = GetSoundGroup(soundType);
            if (!soundGroup.audioSource.isPlaying)
                PlaySound(soundType);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        Debug.Log("IsMinimised: " + !focus);
        // Losing focus mutes every group, and regaining it restores the configured volumes.
        SetIsAppMinimisedToAllSoundGroups(!focus);
    }

    void OnSFXChangedAction()
    {
        foreach (var soundGroup in soundGroups)
        {
            if (soundGroup != null)
                if (soundGroup.audioSource != null)
                    soundGroup.RefreshVolume();
        }
    }

    public void SetIsAppMinimisedToAllSoundGroups(bool isMinimised)
    {
        foreach (var soundGroup in soundGroups)
        {
            if (soundGroup != null)
                if (soundGroup.audioSource != null)
                    soundGroup.SetIsAppMinimised(isMinimised);
        }
    }

    /// <summary>
    /// A variation of -1 picks a random clip; any other value indexes the clip list directly and
    /// must be in range. A type with no group is logged by GetSoundGroup and ignored. A delay near
    /// 0 plays at once; otherwise PlayDelayed waits that many seconds.
    /// </summary>
    public void PlaySound(SoundType soundType, bool loop, float delay, int variation)
    {
        var soundGroup = GetSoundGroup(soundType);
        if (soundGroup != null)
        {
            if (variation == -1)
            {
                soundGroup.audioSource.clip = db.GetSoundSet(soundType).clips.RandomElement();
            }
            else
            {
                soundGroup.audioSource.clip = db.GetSoundSet(soundType).clips[variation];
            }

            if (Mathf.Approximately(delay, 0f))
            {
                soundGroup.audioSource.Play();
            }
            else
            {
                soundGroup.audioSource.PlayDelayed(delay);
            }

            soundGroup.audioSource.loop = loop;
        }
    }

    public void PlaySound(SoundType soundType)
    {
        PlaySound(soundType, false, 0f, -1);
    }

    public void PlaySound(SoundType soundType, bool loop)
    {
        PlaySound(soundType, loop, 0f, -1);
    }

    public void PlaySound(SoundType soundType, int variation)
    {
        PlaySound(soundType, false, 0f, variation);
    }

    public void PlaySound(SoundType soundType, float delay, int variation)
    {
        PlaySound(soundType, false, delay, variation);
    }

    public void StopSound(SoundType soundType)
    {
        var soundGroup = GetSoundGroup(soundType);
        if (soundGroup != null)
            soundGroup.audioSource.Stop();
    }

    /// <summary>
    /// Plays once immediately, then Update keeps replaying it. Scheduling a type twice lists it
    /// twice, and List.Remove drops only one entry, so it then needs two unschedule calls.
    /// </summary>
    public void ScheduleSoundGroup(SoundType soundType)
    {
        scheduledSoundTypes.Add(soundType);
        PlaySound(soundType);
    }

    public void UnScheduleSoundGroup(SoundType soundType)
    {
        scheduledSoundTypes.Remove(soundType);
        StopSound(soundType);
    }

    /// <summary>
    /// Returns 0 when no group is configured for the type, even if the DB has clips for it.
    /// </summary>
    public int GetSoundsCount(SoundType soundType)
    {
        var soundGroup = GetSoundGroup(soundType);
        if (soundGroup != null)
            return db.GetSoundSet(soundType).clips.Count;
        return 0;
    }

    /// <summary>
    /// Find returns the first group with that type, so later duplicates are never used. A missing
    /// type is logged and yields null.
    /// </summary>
    SoundGroup GetSoundGroup(SoundType soundType)
    {
        var soundGroup = soundGroups.Find(x => x.type == soundType);
        if (soundGroup == null)
            Debug.LogError("SoundManager. NoSoundGroupFor: " + soundType);
        return soundGroup;
    }

    void InstantiateAudioSources()
    {
        foreach (var sg in soundGroups)
        {
            // Each group gets its own prefab instance. The prefab is expected to carry both an
            // AudioSource and a BackgroundSound.
            var newObject = Instantiate(soundGroupPrefab, transform);
            sg.audioSource = newObject.GetComponent<AudioSource>();
            sg.audioSource.playOnAwake = false;
            sg.RefreshVolume();
            sg.audioSource.GetComponent<BackgroundSound>().Init(sg);
        }
    }

    /// <summary>
    /// Serialized per-type settings; audioSource is hidden in the inspector and filled in at
    /// runtime.
    /// </summary>
    [Serializable]
    public class SoundGroup
    {
        public SoundType type;
        public bool isBackground;
        [HideInInspector] public AudioSource audioSource;

        [SerializeField] private float volume = 0.5f;

        private bool isAppMinimised;

        public float GetVolume()
        {
            // E.g. a volume of 0.5 with SFX on and the app in focus gives 0.5; either condition
            // failing gives 0.
            return PlayerPrefsAdapter.SFX && !isAppMinimised ? volume : 0;
        }

        public void RefreshVolume()
        {
            audioSource.volume = GetVolume();
        }

        public void SetIsAppMinimised(bool value)
        {
            isAppMinimised = value;
            RefreshVolume();
        }
    }
}
