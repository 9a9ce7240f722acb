/// <summary>
/// Names purchase items by position: NoAds is 0, WildCow 1 and Pelican 32, and several names differ
/// from CharacterType's.
/// </summary>
public enum IAPs{
	NoAds,
	WildCow, Coyote, Puppy, Deer, Insect, Knight, Astronaut, Bear, Bison, WildCat,
	Griffon, Diablo, Horse, Pitbull, Robot, Teddy, WildBear, WildHawk, Player, Monster,
   Ninja, Badger, Youtuber, Panda, TheBoss, Dunker, Zombie, Aries,Batman,Superman,Gorilla,Pelican
}
