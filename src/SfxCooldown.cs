/// <summary>
/// Pairs a sound event address with the seconds left before it may play again.
/// </summary>
public class SfxCooldown
{
	public string sfx_address;

	public float cooldown;
}
