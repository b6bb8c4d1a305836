/*
 * Lists the movement states a character can be in, from idle to jumping.
 */
using UnityEngine;

public enum CharacterState
{
	Idle,
	Walking,
	Trotting,
	Running,
	Jumping
}
