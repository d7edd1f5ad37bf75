/// <summary>
/// Plain enums used across the program for status and result codes, ad sizes, months, confirm
/// menus, achievements and similar choices; no logic lives here. Members without an explicit value
/// number from 0 in declared order, so inserting or reordering them shifts every later integer,
/// while explicitly valued members keep their numbers. Some enums skip 0, so default(T) of those
/// types names no member.
/// </summary>
public enum GK_TurnBasedMatchStatus  {	Unknown, Open, Ended, Matching }
public enum GK_PlayerConnectionState  {	Unknown, Connected, Disconnected }
public enum GK_CollectionType       {	FRIENDS, GLOBAL }
public enum GK_TimeSpan             {   TODAY, WEEK, ALL_TIME }
public enum GK_TurnBasedMatchOutcome {  None, Quit, Won, Lost, Tied, TimeExpired, First, Second, Third, Fourth }
public enum GK_TurnBasedParticipantStatus { 
	Unknown, 
	Invited,
	Declined,
	Matching,
	Active,
	Done
}
public enum GK_MatchSendDataMode    { RELIABLE, UNRELIABLE }
public enum GK_MatchType { TurnBased, RealTime }
/// <summary>
/// Accepted is 0, so a default value of this type reads as Accepted, not as a failure.
/// </summary>
public enum GK_InviteRecipientResponse { Accepted, Declined, Failed, Incompatible, UnableToConnect, NoAnswer }
public enum GK_PhotoSize    {   GKPhotoSizeSmall, GKPhotoSizeNormal}
/// <summary>
/// Values are sparse: 0 to 7, then 14 and 15, then 2000 to 2003; casting another integer such as 8
/// still succeeds but yields an unnamed value.
/// </summary>
public enum GP_AppStateStatusCodes 	{
	STATUS_OK = 0,
	STATUS_INTERNAL_ERROR = 1,
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,
	STATUS_NETWORK_ERROR_STALE_DATA = 3,
	STATUS_NETWORK_ERROR_NO_DATA = 4,
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
	STATUS_DEVELOPER_ERROR = 7,
	
	STATUS_INTERRUPTED = 14,
	STATUS_TIMEOUT = 15,
	
	
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
	STATUS_WRITE_SIZE_EXCEEDED = 2001,
	STATUS_STATE_KEY_NOT_FOUND = 2002,
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

public enum GP_GamesActivityResultCodes {
	
	/// <summary>
	/// RESULT_OK is -1 and RESULT_CANCELED is 0, so a zero integer reads as canceled, not success.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
}

public enum AdroidActivityResultCodes {

	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
}

/// <summary>
/// Yes is 0 and No is 1, so default(AN_Bool) is Yes.
/// </summary>
public enum AN_Bool { Yes, No}

public enum AN_CameraCaptureType { Thumbnail, FullSizePhoto }
public enum AndroidCameraImageFormat {JPG, PNG}

public enum AN_InAppType {  Consumable, NonConsumable, Subscription}

public  enum AN_LicenseRequestResult {
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}


public enum GADBannerSize {
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5
};

public enum GADInAppResolution {
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
};




public enum AN_SoomlaEventType {
	SOOMLA_EVENT_STARTED  = 1,
	SOOMLA_EVENT_FINISHED = 2,
	SOOMLA_EVENT_CNACELED = 3,
	SOOMLA_EVENT_FAILED   = 4
};

public enum AN_SoomlaSocialProvider {
	FACEBOOK  = 1,
	TWITTER = 2,
	GOOGLE = 3,
	INSTAGRAM = 4
};

public enum AN_PlusBtnAnnotation {ANNOTATION_NONE, ANNOTATION_BUBBLE, ANNOTATION_INLINE};
public enum AN_PlusBtnSize {SIZE_SMALL, SIZE_MEDIUM, SIZE_TALL, SIZE_STANDARD};
public enum AndroidDialogResult{YES, NO, RATED, REMIND, DECLINED, CLOSED};
/// <summary>
/// Months count from 0: calendar month 3 is MARCH = 2, so a 1-based month number needs 1
/// subtracted.
/// </summary>
public enum AndroidMonth {
	JANUARY = 0,
	FEBRUARY = 1,
	MARCH = 2,
	APRIL = 3,
	MAY = 4,
	JUNE = 5,
	JULY = 6,
	AUGUST = 7,
	SEPTEMBER = 8,
	OCTOBER = 9,
	NOVEMBER = 10,
	DECEMBER = 11,
}



public enum GPConnectionState {STATE_UNCONFIGURED, STATE_DISCONNECTED,  STATE_CONNECTING, STATE_CONNECTED}
public enum GPBoardTimeSpan {TODAY, WEEK, ALL_TIME}
/// <summary>
/// FRIENDS and GLOBAL are in the opposite order from GK_CollectionType, so FRIENDS is 1 here and 0
/// there; converting between the two through their integers does not keep the meaning.
/// </summary>
public enum GPCollectionType {GLOBAL, FRIENDS}
public enum GPLogLevel  {VERBOSE, INFO, WARNING, ERROR}
/// <summary>
/// TYPE_GIFT is 1 and TYPE_WISH, with no explicit value, follows as 2.
/// </summary>
public enum GPGameRequestType {TYPE_GIFT = 1, TYPE_WISH}
public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }
public enum GPAchievementType {TYPE_STANDARD, TYPE_INCREMENTAL}


public enum FacebookProfileImageSize {
	large, normal, small, square
};

public enum ConfirmMenuType {
	ConfirmPurchaseCoin, 
	ConfirmPurchaseFiveEnergy,
	
	ConfirmFirstLoginShowVideoAdGetGacha,
	ConfirmOverwriteServerData,
	ConfirmOverwriteLocalData
};

/// <summary>
/// Numbering starts at 2 and counts up: ConnectionTimeout 3, FacebookError 4, CalbeviaUserNotFound
/// 5, RankingEndedConnect 6. No member is 0.
/// </summary>
public enum ErrorMsgType {
	ServerError = 2,
	ConnectionTimeout,
	FacebookError, 
	CalbeviaUserNotFound, 
	RankingEndedConnect
};

public enum CoinConfigId
{
	Empty = -1	,
	
	Coin50 = 1,
	Coin125 = 2,
	Coin250 = 3	,
};

/// <summary>
/// None is 1, not 0, so default(AbilityConfigId) is not None.
/// </summary>
public enum AbilityConfigId
{
	None = 1,
	Move = 2,
	BonusCoin = 3,
	VerBomb = 4,
	HorBomb = 5,
	WildCard = 6,
	ColorBomb = 7,
	AreaBomb = 8,
};

/// <summary>
/// Declared order is not numeric order: PrAssistant (14) sits before PrDirector (12), and
/// GooglePrAssistant (1011) before GooglePrDirector (1009), so anything sorted by value lists them
/// differently.
/// </summary>
public enum AchievementConfigId
{
	Empty = -1,
	
	OpenForBusiness = 9,
	Millionaire = 10	,
	PeoplePerson = 11	,
	PrAssistant = 14	,
	
	PrDirector = 12 	,
	CelebrityChef = 13	,
	
	Contender = 15	,
	
	Recognized = 16	,
	
	Number1 = 17	,
	
	GoogleCalbeviaSupporter = 1006	,
	GoogleMillionaire = 1007	,
	GooglePeoplePerson = 1008	,
	GooglePrAssistant = 1011	,
	
	GooglePrDirector = 1009 	,
	GoogleCelebrityChef = 1010	,
	
	GoogleContender = 1012	,
	
	GoogleRecognized = 1013	,
	
	GoogleNumber1 = 1014	,
};

public enum AchievementRequireKey
{
	STAGE = 1,
	SIGNUP = 2,
	GACHA = 3,
	COIN = 4,
	RANKING = 5,
};

public enum AchievementRewardType
{
	SyderexReward = 1,
	GoogleReward = 4
};

/// <summary>
/// Counting starts at 1, so IsInitializing is 2, Initialized 3 and LoadedFbData 4.
/// </summary>
public enum FacebookState  
{  
	NotInitialized = 1, IsInitializing, Initialized, LoadedFbData
}

public enum AskUpdateEnum  
{
	None, RequiredUpdateGame, OptionalUpdateGame
}

public enum FBAppRequestState {Pending, Deleted}
/// <summary>
/// Undefined is 3, the last member; the default value 0 is Send, not Undefined.
/// </summary>
public enum FBAppRequestActionType {
	Send, AskFor, Turn, Undefined
}
