/*
 * A central audio player that survives scene loads. It holds the clips and sources, plays effect
 * and animal sounds by string key, and mutes or unmutes effects and music while saving the choice
 * in UserPrefs. Effects use gamePlayEffectsSource, footsteps use RunAudioSource and music uses
 * BackgroundSoundSource, so a footstep loop and an animal call can sound together. In this code
 * the saved flags mean muted: isSound true goes with effects muted, and isMusic true with music
 * muted.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : SingletonForScripts<SoundManager>
{
    public AudioClip JungleBGMusic, Attack, LionRoar, Elephant, Fox, Lioness, Stag, Rhino, WaterSplash, Zebra,
     Bee, Buffalo, Crocodile, Eat, Eat1, Hyena, Leopard, Rabbit, Run, Run_Grass, Run_Grass2, Tiger, trot, WaterSound, levelUp, QuestComplete, menuBGSound, ButtonPress;
    public AudioSource gamePlayEffectsSource, RunAudioSource;

    public AudioSource[] AllOtherSoundEffect;

    public AudioSource BackgroundSoundSource;
    public bool isDualSound = false;

    private bool isGamePlaySound = false;
    static Dictionary<string, int> mx;
    static Dictionary<string, int> my;

    void Start()
    {
        DontDestroyOnLoad(this);

        // AllOtherEffectOn_Off(true) mutes and false unmutes, so this passes the saved flag
        // straight through; isSound false leaves effects audible.
        if (!UserPrefs.isSound)
        {
            AllOtherEffectOn_Off(false);
        }
        else
        {
            AllOtherEffectOn_Off(true);
        }

        // isMusic true mutes the music, matching MuteMusic.
        if (!UserPrefs.isMusic)
        {
            BackgroundSoundSource.mute = false;
        }
        else
        {

            BackgroundSoundSource.mute = true;
        }
        // This goes through Instance, which resolves to this component once Awake has registered
        // it.
        SingletonForScripts<SoundManager>.Instance.PlayMenuBGSound();
    }

    public void GetAllOtherSoundEffect()
    {

        // Collects the active sources in the scenes loaded now. Call it after a scene change to
        // apply the saved mute state to new sources.
        AllOtherSoundEffect = FindObjectsOfType<AudioSource>();

        AllOtherEffectOn_Off(UserPrefs.isSound);

    }
    private void AllOtherEffectOn_Off(bool value)
    {
        if (value)
        {

            foreach (AudioSource AS in AllOtherSoundEffect)
            {


                // Any source whose name contains the background source's name is skipped, so the
                // music keeps its own mute state. With a background source named Music, a source
                // named Music2 is skipped too.
                if (AS.name.Contains(BackgroundSoundSource.name))
                {

                    continue;
                }


                AS.mute = true;


            }

        }
        else if (!value)
        {
            foreach (AudioSource AS in AllOtherSoundEffect)
            {

                if (AS.name.Contains(BackgroundSoundSource.name))
                {

                    continue;
                }


                AS.mute = false;



            }
        }
    }

    public void ButtonPressSound()
    {

        // Skipped while the effect source is busy, so a press during another effect stays silent
        // rather than being queued.
        if (!gamePlayEffectsSource.isPlaying)
        {
            gamePlayEffectsSource.PlayOneShot(ButtonPress);
        }
    }
    public void playGameEffectSound(string Value)
    {
        // Unknown keys fall through the switch and play nothing.
        switch (Value)
        {
            case "LevelUp":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.PlayOneShot(levelUp);
                }
                break;
            case "QuestComplete":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.PlayOneShot(QuestComplete);
                }
                break;
            case "Click":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.PlayOneShot(ButtonPress);
                }
                break;

        }
    }

    #region Sound Section
    public void playAnimalSound(string Value)
    {

        // Most cases set the clip and call Play, so they sound only when the effect source is
        // idle, and they replace its clip. Eat1 uses PlayOneShot instead and leaves the clip
        // unchanged.
        switch (Value)
        {


            case "Attack":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Attack;
                    gamePlayEffectsSource.Play();

                }

                break;
            case "Elephant":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Elephant;
                    gamePlayEffectsSource.Play();

                }
                break;
            case "Fox":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Fox;
                    gamePlayEffectsSource.Play();

                }
                break;
            case "Lioness":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Lioness;
                    gamePlayEffectsSource.Play();

                }
                break;

            case "Rhino":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Rhino;
                    gamePlayEffectsSource.Play();

                }
                break;
            case "Stag":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Stag;
                    gamePlayEffectsSource.Play();

                }
                break;
            case "Zebra":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Zebra;
                    gamePlayEffectsSource.Play();

                }
                break;
            case "Roar":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = LionRoar;
                    gamePlayEffectsSource.Play();

                }
                break;
            case "Water":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = WaterSplash;
                    gamePlayEffectsSource.Play();

                }
                break;
            case "Drink":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = WaterSound;
                    gamePlayEffectsSource.Play();

                }

                break;
            case "Eat":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Eat;
                    gamePlayEffectsSource.Play();

                }
                break;

            case "Bee":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Bee;
                    gamePlayEffectsSource.Play();

                }
                break;

            case "Eat1":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.PlayOneShot(Eat1);

                }

                break;

            case "Hyena":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Hyena;
                    gamePlayEffectsSource.Play();

                }
                break;
            case "Leopard":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Leopard;
                    gamePlayEffectsSource.Play();

                }
                break;
            case "Rabbit":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Rabbit;
                    gamePlayEffectsSource.Play();

                }
                break;
            // The run loop is guarded the same way. Switching from Run to RunFast while a clip
            // plays keeps the old clip, so send Stop first.
            case "RunFast":
                if (!RunAudioSource.isPlaying)
                {
                    RunAudioSource.clip = Run;
                    RunAudioSource.Play();

                }
                break;
            case "Run":
                if (!RunAudioSource.isPlaying)
                {
                    RunAudioSource.clip = trot;
                    RunAudioSource.Play();

                }
                break;
            case "Stop":
                // Clearing the clip after stopping lets the next Run or RunFast start at once.
                RunAudioSource.Stop();
                RunAudioSource.clip = null;
                break;
            case "Buffalo":
                if (!gamePlayEffectsSource.isPlaying)
                {
                    gamePlayEffectsSource.clip = Buffalo;
                    gamePlayEffectsSource.Play();

                }
                break;
        }

    }
    #endregion

    #region UiManagementSound
    public void MuteSound()
    {

        // Muting the effect source directly covers it whether or not it is in AllOtherSoundEffect.
        gamePlayEffectsSource.mute = true;
        AllOtherEffectOn_Off(true);

        // true is the saved value for sound off, which Start and GetAllOtherSoundEffect read back.
        UserPrefs.isSound = true;
        UserPrefs.Save();
    }

    public void UnMuteSound()
    {

        gamePlayEffectsSource.mute = false;
        AllOtherEffectOn_Off(false);
        // Saving false marks effects as audible for the next Start.
        UserPrefs.isSound = false;
        UserPrefs.Save();
    }
    #endregion
    #region Sound mangage

    public void MuteMusic()
    {

        // Only the background source changes; Start reads isMusic true back as muted.
        BackgroundSoundSource.mute = true;
        UserPrefs.isMusic = true;
        UserPrefs.Save();
    }

    public void UnMuteMusic()
    {


        BackgroundSoundSource.mute = false;
        UserPrefs.isMusic = false;
        UserPrefs.Save();
    }
    #endregion

    public void PlayMenuBGSound()
    {
        // Play restarts the clip from the beginning even if it is already playing.
        BackgroundSoundSource.clip = menuBGSound;
        BackgroundSoundSource.Play();
    }
}
