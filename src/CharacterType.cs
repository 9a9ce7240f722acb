/// <summary>
/// Lists the character kinds, each valued by its position, so Bull is 0 and LordOfGravity is the
/// last.
/// </summary>
public enum CharacterType{
	Bull, Lion, Coyote, Puppy, Buck, Insect, Knight, Astronaut, Bison, Horse, Robot,
	Cat, Aries, Badger, Bear, Chewlion, Condor, Diablo, Frankie, Freddy, LeBaller,
	Martin, Ninja, Orange, Panda, Pitbull, Teddy, TheBoss, Grizzly, Hawk, Youtuber,
	Zombie, Dino, Batman, Superman, Gorilla, Pelican, LordOfGravity,
}
