/// <summary>
/// The reward kinds a watched video can give; one kind is declared.
/// </summary>
public enum VideoRewardType
{
	OneEnergyPowerup
};
