/*
 * Grades difficulty in nine steps, three each for Easy, Medium and Hard, valued 0 to 8.
 */
using UnityEngine;

public enum SectionDifficulty{
	Easy_1, Easy_2, Easy_3, Medium_1, Medium_2, Medium_3, 
	Hard_1, Hard_2, Hard_3 
}
