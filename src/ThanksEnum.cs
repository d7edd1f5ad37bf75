public enum ThanksEnum
{
	/// <summary>
	/// Any value but GiveRatingDiamonds picks the receive text in ThanksMenu.
	/// </summary>
	ReceiveDiamonds,
	GiveRatingDiamonds
};
