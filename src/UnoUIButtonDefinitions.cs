/*
 * Holds string constants that name menu and UI events, grouped by screen: main menu, green room,
 * free play, pause, profile select, prizes, prize room, episode, trophy room and debug. Each value
 * is the constant's name without the leading k, and the screen prefix keeps every value distinct
 * from the others.
 */
using ControllerShim;

public class UnoUIButtonDefinitions
{
    //UI Object definitions
    public const string kMainMenu_MonitorItemPressed = "MainMenu_MonitorItemPressed";
    /// <summary>
    /// These are C# const fields, so their values are copied into each caller when that caller
    /// compiles. Changing a value means rebuilding every assembly that uses it.
    /// </summary>
    public const string kMainMenu_EpisodeItemPressed = "MainMenu_EpisodeItemPressed";
    public const string kMainMenu_ButtonHighlighted = "MainMenu_ButtonHighlighted";
    public const string kMainMenu_WheelLeftMove = "MainMenu_WheelLeftMove";
    public const string kMainMenu_WheelRightMove = "MainMenu_WheelRightMove";
    public const string kMainMenu_Host_Highlighted = "MainMenu_Host_Highlighted";
    /// <summary>
    /// Host and CoHost each have their own highlight string.
    /// </summary>
    public const string kMainMenu_CoHost_Highlighted = "MainMenu_CoHost_Highlighted";

    /// <summary>
    /// The green room has one selection, one submit, and one move for each of the four directions.
    /// </summary>
    public const string kGreenRoom_ItemSelected = "GreenRoom_ItemSelected";
    public const string kGreenRoom_ItemSubmit = "GreenRoom_ItemSubmit";
    public const string kGreenRoom_UpMove = "GreenRoom_UpMove";
    public const string kGreenRoom_DownMove = "GreenRoom_DownMove";
    public const string kGreenRoom_LeftMove = "GreenRoom_LeftMove";
    public const string kGreenRoom_RightMove = "GreenRoom_RightMove";

    /// <summary>
    /// Free play has two submit strings, one for the number of players and one general, plus paging
    /// left and right and moves in all four directions.
    /// </summary>
    public const string kFreePlay_NumPlayersSubmit = "FreePlay_NumPlayersSubmit";
    public const string kFreePlay_Submit = "FreePlay_Submit";
    public const string kFreePlay_ButtonSelect = "FreePlay_ButtonSelect";
    public const string kFreePlay_PageLeft = "FreePlay_PageLeft";
    public const string kFreePlay_PageRight = "FreePlay_PageRight";
    public const string kFreePlay_UpMove = "FreePlay_UpMove";
    public const string kFreePlay_DownMove = "FreePlay_DownMove";
    public const string kFreePlay_LeftMove = "FreePlay_LeftMove";
    public const string kFreePlay_RightMove = "FreePlay_RightMove";


    /// <summary>
    /// The pause group has one highlight string and one pressed string per button, including both
    /// answers to the quit confirmation, plus cancelling the options.
    /// </summary>
    public const string kPause_ButtonHighlighted = "Pause_ButtonHighlighted";
    public const string kPause_ButtonEndPressed = "Pause_ButtonEndPressed";
    public const string kPause_ButtonRestartPressed = "Pause_ButtonRestartPressed";
    public const string kPause_ButtonResumePressed = "Pause_ButtonResumePressed";
    public const string kPause_ButtonOptionsPressed = "Pause_ButtonOptionsPressed";
    public const string kPause_ButtonQuitConfirmPressed = "Pause_ButtonQuitConfirmPressed";
    public const string kPause_ButtonQuitCancelPressed = "Pause_ButtonQuitCancelPressed";
    public const string kPause_OptionsCancel = "Pause_OptionsCancel";

    /// <summary>
    /// Profile select has three separate selection strings, for created, generic and new profiles,
    /// besides the highlight, paging and move entries.
    /// </summary>
    public const string kProfileSelect_CreatedSelected = "ProfileSelect_CreatedSelected";
    public const string kProfileSelect_GenericSelected = "ProfileSelect_GenericSelected";
    public const string kProfileSelect_NewSelected = "ProfileSelect_NewSelected";
    public const string kProfileSelect_CellHighlighted = "ProfileSelect_CellHighlighted";
    public const string kProfileSelect_PageLeft = "ProfileSelect_PageLeft";
    public const string kProfileSelect_PageRight = "ProfileSelect_PageRight";
    public const string kProfileSelect_MoveLeft = "ProfileSelect_MoveLeft";
    public const string kProfileSelect_MoveRight = "ProfileSelect_MoveRight";

    /// <summary>
    /// The prizes group holds a single string and is kept apart from the prize room group below.
    /// </summary>
    public const string kPrizes_ShowDailyReward = "Prizes_ShowDailyReward";

    /// <summary>
    /// The prize room separates highlighting and submitting gear, submitting a gear group and
    /// submitting a game.
    /// </summary>
    public const string kPrizeRoom_ButtonHighlight = "PrizeRoom_ButtonHighlight";
    public const string kPrizeRoom_GearHighlight = "PrizeRoom_GearHighlight";
    public const string kPrizeRoom_GearSubmit = "PrizeRoom_GearSubmit";
    public const string kPrizeRoom_GearGroupSubmit = "PrizeRoom_GearGroupSubmit";
    public const string kPrizeRoom_GameSubmit = "PrizeRoom_GameSubmit";
    public const string kPrizeRoom_LeftMove = "PrizeRoom_LeftMove";
    public const string kPrizeRoom_RightMove = "PrizeRoom_RightMove";

    /// <summary>
    /// Episodes and the trophy room reuse the PageLeft and PageRight naming from other screens.
    /// Their prefixes keep the values distinct.
    /// </summary>
    public const string kEpisode_ButtonHighlight = "Episode_ButtonHighlight";
    public const string kEpisode_ButtonPressed = "Episode_ButtonPressed";
    public const string kEpisode_PageLeft = "Episode_PageLeft";
    public const string kEpisode_PageRight = "Episode_PageRight";

    public const string kTrophyRoom_PageLeft = "TrophyRoom_PageLeft";
    public const string kTrophyRoom_PageRight = "TrophyRoom_PageRight";
    public const string kTrophyRoom_ButtonSelected = "TrophyRoom_ButtonSelected";

    /// <summary>
    /// The debug strings cover clearing data, unlocking and resetting unlocks, giving money, and
    /// setting or stepping the login date by day or month in either direction.
    /// </summary>
    public const string kDebug_ClearEpisode0 = "Debug_ClearEpisode0";
    public const string kDebug_ClearProfile = "Debug_ClearProfile";
    public const string kDebug_UnlockAll = "Debug_UnlockAll";
    public const string kDebug_ResetAllUnlocks = "Debug_ResetAllUnlocks";
    public const string kDebug_GiveMoney = "Debug_GiveMoney";
    public const string kDebug_SetLoginDate = "Debug_SetLoginDate";
    public const string kDebug_IncLoginDay = "Debug_IncLoginDay";
    public const string kDebug_DecLoginDay = "Debug_DecLoginDay";
    public const string kDebug_IncLoginMonth = "Debug_IncLoginMonth";
    public const string kDebug_DecLoginMonth = "Debug_DecLoginMonth";
}
