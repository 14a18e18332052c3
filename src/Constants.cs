/// <summary>
/// Holds three shared strings: a purchase category, a success action and the game's name.
/// </summary>
public static class Constants {
	public const string GA_CATEGORY_IAP = "In-App Purchase";
	public const string GA_ACTION_TYPE_IAP_SUCCESS = "Purchase Success";
	public const string GAME_NAME = "Car Wash";
}
