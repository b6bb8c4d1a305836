/// <summary>
/// Lists movement states for a pickup character, from idle to jumping.
/// </summary>
public enum PickupCharacterState
{
	Idle,
	Walking,
	Trotting,
	Running,
	Jumping
}
