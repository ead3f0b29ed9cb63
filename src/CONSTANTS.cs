public static class CONSTANTS
{
	// Store product ids, as GameManager.onMarketPurchase reads them.
	public const string POWER_PACK = "snowtimePOWPACK";
	public const string NO_ADS = "snowtimeNOADS";
	public const string ALL_CHARS = "snowtimeALLCHARS";
	public const string ALL_CHARS_NO_ADS = "snowtimeALLCHARSNOADS";
	public const string ONE_CHAR = "snowtimeONECHAR";

	public const int MINUTES_SURPRISE = 30;

	// The character sprite names in the picker's order; the first two are unlocked by default.
	public static readonly string[] CHAR_UNLOCK_KEYS = new string[] {
		"Santa", "Elf", "Snowman", "Reindeer", "Penguin", "Gingerbread", "Nutcracker", "PolarBear", "Angel",
		"Yeti", "Owl", "Fox", "Bunny", "Squirrel", "Bear", "Robin", "Husky"
	};
}
