/*
 * Singleton facade that turns game events into SoundType requests on its SoundPlayer, which picks
 * and plays the clips. Menu music, crowd ambient and crowd music loop, and switching between menu
 * and game stops one set and starts the other. Its only state is a count of consecutive perfect
 * trampoline bounces, which selects a rising perfect-bounce variation.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    [SerializeField] private SoundPlayer player;

    /// <summary>
    /// Reset to 0 by any bounce that is not perfect.
    /// </summary>
    private int trampolineCombo;

    public void PlayMenuMusic()
    {
        player.PlaySound(SoundType.MenuMusic, true);
    }

    public void StopMenuMusicAndPlayAmbient()
    {
        StopMenuMusic();

        player.PlaySound(SoundType.CrowdAmbient, true);
        // Ambient and crowd music run as two loops on separate sources at the same time.
        PlayCrowdMusic();
    }

    public void StopCrowdAmbientAndPlayMenuMusic()
    {
        player.StopSound(SoundType.CrowdAmbient);
        PlayMenuMusic();
    }

    public void PlayCrowdMusic()
    {
        player.PlaySound(SoundType.CrowdMusic, true);
    }

    public void StopCrowdMusic()
    {
        player.StopSound(SoundType.CrowdMusic);
    }

    /// <summary>
    /// E.g. with 3 perfect clips, combos 0, 1 and 2 play clips 0, 1 and 2, and every later perfect
    /// bounce keeps playing clip 2. The plain bounce sound plays in both cases.
    /// </summary>
    public void PlayTrampolineBounce(bool perfect = false)
    {
        if (perfect)
        {
            var soundsAmount = player.GetSoundsCount(SoundType.TrampolinePerfect);
            var variation = Mathf.Clamp(trampolineCombo, 0, soundsAmount - 1);

            player.PlaySound(SoundType.TrampolinePerfect, variation);
            trampolineCombo++;
        }
        else
        {
            trampolineCombo = 0;
        }

        player.PlaySound(SoundType.TrampolineBounce);
    }

    public void PlayShoeSqueak()
    {
        player.PlaySound(SoundType.ShoeSqueak);
    }

    public void PlayLanding()
    {
        player.PlaySound(SoundType.Landing);
    }

    public void PlayCrash()
    {
        player.PlaySound(SoundType.Crash);
    }

    public void PlayBasketCrash()
    {
        player.PlaySound(SoundType.BasketCrash);
    }

    public void PlayGrund()
    {
        player.PlaySound(SoundType.Grund);
    }

    public void PlayConfetti()
    {
        player.PlaySound(SoundType.Confetti);
    }

    public void PlayOnMascotFail()
    {
        // Each type has its own source, so these three overlap instead of cutting each other off.
        player.PlaySound(SoundType.Siren);
        player.PlaySound(SoundType.Whistle);
        player.PlaySound(SoundType.CrowdSad);
    }

    public void PlayOnMascotDunkSuccess(int score)
    {
        player.PlaySound(SoundType.CrowdHappy);
        player.PlaySound(SoundType.BasketDunk);
        player.PlaySound(SoundType.Comment);
        PlayJingle(score);
    }

    public void PlayMenuClick()
    {
        player.PlaySound(SoundType.MenuClick);
    }

    public void PlayMenuSwipeMascot()
    {
        player.PlaySound(SoundType.MenuSwipeMascot);
    }

    public void PlayVideoGiftCoin()
    {
        player.PlaySound(SoundType.VideoGiftCoin);
    }

    public void PlayStoreLightsOn() => player.PlaySound(SoundType.StoreLightsOn);
    public void PlayStoreLightsOff() => player.PlaySound(SoundType.StoreLightsOff);

    public void PlayMascotUnlocked()
    {
        player.PlaySound(SoundType.UnlockMascot);
        PlayStoreLightsOn();
    }

    public void MuteMusicWhenMinimised()
    {
        player.SetIsAppMinimisedToAllSoundGroups(true);
    }

    public void UnmuteMusicWhenMaximised()
    {
        player.SetIsAppMinimisedToAllSoundGroups(false);
    }

    /// <summary>
    /// Score is clamped into the clip range and played after a 0.5 second delay; e.g. with 5
    /// jingles, a score of 7 plays clip 4.
    /// </summary>
    private void PlayJingle(int score)
    {
        var soundsAmount = player.GetSoundsCount(SoundType.Jingle);
        var variation = Mathf.Clamp(score, 0, soundsAmount - 1);
        player.PlaySound(SoundType.Jingle, 0.5f, variation);
    }


    private void StopMenuMusic()
    {
        player.StopSound(SoundType.MenuMusic);
    }
}
