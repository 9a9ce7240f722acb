/// <summary>
/// Lists 36 dunk tricks valued by position, from Windmill at 0 to Touchdown at 35, and these values
/// differ from RCAchievement's.
/// </summary>
public enum DunkType{
	Windmill, Back2Handed, Frontflip, Backflip, Tomahawk, Kick, OneHander, Twine,
	UnderLeg, ThrowFlip, Pregnant, Hello, Airwalk, Tennis, Star, Feet, Guitar,
	Box, Head, Overball, Bicycle, Clock, Superman, Scissors, Robot, Whirpool,
	Facepalm, DoubleFrontflip, DoubleBackflip, Lebron, Zombie, BehindBack,
   DoubleWindmill, Backfeet, Mediation, Touchdown,
}
