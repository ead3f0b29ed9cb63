// The order of DIRECTION matters: WorldGenerator casts 0..3 to it, and the walls are 0 top, 1 right,
// 2 bottom, 3 left.
public enum DIRECTION { NORTH, EAST, SOUTH, WEST }

public enum AXIS { HORIZONTAL, VERTICAL }

public enum StateTween { ENTER, EXIT }

public enum WINDOWSTYPES { MAIN_MENU, OPTIONS, SHOP, PICK_CHARACTER, GAME_OVER, UNLOCKED, TUTORIAL }

public enum PROMOTION_TYPE { GIFT, RATE, WATCH }

public enum VideoRewardType { Coins, Life }

public enum InterstitialRewardType { Coins, Life }

// Each name must match an AdProvider_<name> class, which AdManagementSystem finds by name.
public enum VideoProvider { AdColony, UnityAds, Chartboost }

public enum InterstitialProvider { Chartboost }
