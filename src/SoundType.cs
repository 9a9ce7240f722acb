/// <summary>
/// The DONT_USE members hold their places, so CrowdMusic stays 3 and MenuSwipeMascot 19, and
/// removing them would renumber every later sound.
/// </summary>
public enum SoundType{
	TrampolineBounce, CrowdAmbient, DONT_USE_1, CrowdMusic, CrowdHappy, CrowdSad, ShoeSqueak, 
	TrampolinePerfect, BasketDunk, Landing, Jingle, Crash, BasketCrash, Comment,
	Grund, Siren, Whistle, MenuClick, DONT_USE_2, MenuSwipeMascot, VideoGiftCoin,
	StoreLightsOn, StoreLightsOff, UnlockMascot, MenuMusic, Confetti
}
