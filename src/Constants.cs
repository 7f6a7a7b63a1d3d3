/*
 * Holds compile-time constants shared across the game: store and app identifiers, UI object names,
 * scene names, PlayerPrefs keys, coin and score amounts, mission briefing text, layer names and
 * tag names. None of these classes holds state or has methods. They give each string one spelling,
 * so callers compare against the same value, as LevelIntro does with the scene names and
 * ImgRainEffect does with the rain toggle key. C# copies const values into each place that uses
 * them at compile time, so a changed value only takes effect where that code is recompiled.
 */
using UnityEngine;

/// <summary>
/// Identity of the app build plus its store, ad, analytics and social identifiers. The id in the
/// rate-us store address repeats BundleId, so a change to one needs a matching change to the other.
/// </summary>
public class ProductInfo
{
    public const string ProductName = "Military Commando: Sniper Kill";
    public const string BundleId = "com.Dralavex.KillShotArmySoldier";
    /// <summary>
    /// The version name and the numeric version code are both held as text, so any consumer must
    /// parse them before comparing versions.
    /// </summary>
    public const string BundleVersion = "1.0.6";
    public const string BundleVersionCode = "7";

    public const string LinkMoreGames = "https://play.google.com/store/apps/developer?id=DralaVex%20Games&hl=en";
    public const string LinkRateUs = "https://play.google.com/store/apps/details?id=com.Dralavex.KillShotArmySoldier";

    public const string GoogleAnalyticsAndroidTrackingId = "UA-00000000-0";

    public const string AdmobBannerAdIdAndroid = "ca-app-pub-0000000000000000/0000000000";
    public const string AdmobInterstitialAdIdAndroid = "ca-app-pub-0000000000000000/0000000000";

    public const string AdcolonyAppId = "";
    public const string AdcolonyWatchVideo = "";
    public const string AdcolonySaveMe = "";

    public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";

    public const string Advert1 = "https://play.google.com/store/apps/details?id=com.dralavex.ModernForceWarShootingAction";
    public const string Advert2 = "https://play.google.com/store/apps/details?id=com.dralavex.elite.frontline.commando.assassin.shooter";
}
/// <summary>
/// Input axis names and UI object names. Horizontal and Vertical match the default axes of Unity's
/// Input Manager. The Pnl, Btn and Txt entries follow a prefix-underscore pattern for panels,
/// buttons and texts. A lookup by any of these names finds an object only if that object is named
/// exactly the same, including case.
/// </summary>
public class Names
{
    public const string Horizontal = "Horizontal";
    public const string Vertical = "Vertical";

    public const string PnlMainMenu = "Pnl_MainMenu";
    public const string PnlSelectLevel = "Pnl_SelectLevel";
    public const string PnlGamePlay = "Pnl_GamePlay";
    public const string PnlSettings = "Pnl_Settings";
    public const string PnlPause = "Pnl_Pause";
    public const string PnlQuit = "Pnl_Quit";
    public const string PnlSceneFader = "Pnl_SceneFader";
    public const string PnlAdLoading = "Pnl_AdLoading";
    public const string PnlMenuTop = "Pnl_MenuTop";
    public const string PnlMission = "Pnl_Mission";

    public const string BtnMainMenu = "Btn_MainMenu";
    public const string BtnSelectLevel = "Btn_SelectLevel";
    public const string BtnGamePlay = "Btn_GamePlay";
    public const string BtnSceneNext = "Btn_SceneNext";
    public const string BtnScenePrev = "Btn_ScenePrev";
    public const string BtnStartGame = "Btn_StartGame";
    public const string BtnSettings = "Btn_Settings";
    public const string BtnPause = "Btn_Pause";
    public const string BtnResume = "Btn_Resume";
    public const string BtnQuit = "Btn_Quit";

    public const string BtnMoreGames = "Btn_MoreGames";
    public const string BtnRateUs = "Btn_RateUs";
    public const string BtnSoundOn = "Btn_SoundOn";
    public const string BtnSoundOff = "Btn_SoundOff";
    public const string BtnMusicOn = "Btn_MusicOn";
    public const string BtnMusicOff = "Btn_MusicOff";

    public const string BtnQuitYes = "Btn_QuitYes";
    public const string BtnQuitNo = "Btn_QuitNo";
    public const string BtnNext = "Btn_Next";
    public const string BtnPrev = "Btn_Prev";
    public const string BtnBack = "Btn_Back";
    public const string BtnAccel = "Btn_Accel";
    public const string BtnReverse = "Btn_Reverse";
    public const string BtnSteerRight = "Btn_SteerRight";
    public const string BtnSteerLeft = "Btn_SteerLeft";

    public const string TxtMissionTime = "Txt_MissionTime";
    public const string TxtMoneyValue = "Txt_MoneyValue";
    public const string TxtTimeSavedValue = "Txt_TimeSavedValue";
    public const string TxtTotalRewardValue = "Txt_TotalRewardValue";
}
/// <summary>
/// Scene names compared with SceneManager.GetActiveScene().name in LevelIntro. Each must match a
/// scene in the build by exact name. Scene1, Scene2 and Scene3 map, in that order, to LevelIntro's
/// three mission intro arrays.
/// </summary>
public class Scenes
{
    public const string MainMenu = "S1_MainMenu";
    public const string SelectLevel = "S2_SelectLevel";
    public const string Scene1 = "S3_Island";
    public const string Scene2 = "S4_Jail";
    public const string Scene3 = "S5_Downtown";
}
/// <summary>
/// Coin amounts rise by denomination: 10, 50 and 100. The headshot score is a separate constant,
/// worth half the kill score.
/// </summary>
public class Values
{
    public const int CoinBronze = 10;
    public const int CoinSilver = 50;
    public const int CoinGold = 100;

    public const int ScoreEnemyKill = 100;
    public const int ScoreEnemyHeadShot = 50;
}
/// <summary>
/// Keys for PlayerPrefs. The stored key is the string value, not the field name. Changing a string
/// leaves saved data under the old key, and reads under the new key return the default. For
/// example, GetInt(TglRain) returns 0 until something stores 1, which keeps ImgRainEffect's rain
/// off.
/// </summary>
public class Prefs
{
    public const string FirstGameRun = "FirstGameRun";
    public const string MoneyInBank = "MoneyInBank";
    public const string CurrentMoney = "CurrentMoney";
    public const string MissionId = "MissionId";
    public const string LevelId = "LevelId";
    public const string TotalLevelsUnlocked = "TotalLevelsUnlocked";
    public const string SdrTouchPadSenitivityVal = "SdrTouchPadSenitivityVal";
    public const string SdrSfxVal = "SdrSfxVal";
    public const string SdrMusicVal = "SdrMusicVal";
    public const string SdrVignetteVal = "SdrVignetteVal";
    public const string SdrColorSatVal = "SdrColorSatVal";
    public const string TglRain = "TglRain";
}
/// <summary>
/// Briefing text for ten levels in each of three missions, Msn1 to Msn3 and Lvl1 to Lvl10.
/// LevelIntro's GetLevelIntros editor command writes the same thirty strings into its arrays from
/// its own literals rather than from these constants, so an edit here does not reach those arrays.
/// </summary>
public class LevelDetails
{
    public const string Msn1_Lvl1 = "You have infiltrated the island occupied by enemy troops. Kill the guard near " +
                                    "the entrance.";
    public const string Msn1_Lvl2 = "A few guards have heard the gunshot. They are looking for the shooter. " +
                                    "Kill or be killed.";
    public const string Msn1_Lvl3 = "Kill the soldiers near the tents so you can make your way towards the main building.";
    public const string Msn1_Lvl4 = "More soldiers have arrived to guard the main building. Clear the area.";
    public const string Msn1_Lvl5 = "You are close to the main building. Kill the nearby soldier to move forward.";
    public const string Msn1_Lvl6 = "I don't think these guys are ready to quit. Teach them a lesson by killing " +
                                    "the newly arrived soldiers.";
    public const string Msn1_Lvl7 = "We hacked the enemy communication. New troops have arrive at the far side of the " +
                                    "island. Use the tower to your advantage.";
    public const string Msn1_Lvl8 = "Fall back. The enemies have taken the hold the main building again.";
    public const string Msn1_Lvl9 = "You have a good spot now. Clear the area and move towards the main builing.";
    public const string Msn1_Lvl10 = "Ok! We have acquired the files we needed but you have to fight your way out. Good luck!";

    public const string Msn2_Lvl1 = "According to the intel we gathered there is some more data regarding our target in this abandoned prison. Take down the soldier to move in.";
    public const string Msn2_Lvl2 = "Take down the soldier guarding the control room and the tower.";
    public const string Msn2_Lvl3 = "This place in infected with thugs and mercenaries. Keep killing.";
    public const string Msn2_Lvl4 = "We are close to the control room. Kill the far off enemies who may target you.";
    public const string Msn2_Lvl5 = "It was a good decision to fall back and take a good sniping spot. Our intel suggested that more soldiers were arriving to guard the control room.";
    public const string Msn2_Lvl6 = "You are close to the control room. Try to buy us some time so we can download the required data.";
    public const string Msn2_Lvl7 = "Good! We acquired the needed information. Try to fight your way out but I must warn you that more soldiers are being transferred to the prison.";
    public const string Msn2_Lvl8 = "Keep killing, its not the last of them.";
    public const string Msn2_Lvl9 = "I hope we are close. I never taught there would be so many thugs out here.";
    public const string Msn2_Lvl10 = "That's the last of them. Kill them and come home, we need you for the next assignment.";

    public const string Msn3_Lvl1 = "Based on the intel our target is hiding in this deserted downtown. Kill the goon to declare the war.";
    public const string Msn3_Lvl2 = "A couple of soldiers a trying to target you. Show them how kill your target.";
    public const string Msn3_Lvl3 = "This city is full of rodents. Cleanse this dump.";
    public const string Msn3_Lvl4 = "These goons are easy, you kill one and the other start shooting aimlessly.";
    public const string Msn3_Lvl5 = "Now they are showing some fight. Kill them before they get you.";
    public const string Msn3_Lvl6 = "Some more soldiers have arrived. Show them who is the hitman around here.";
    public const string Msn3_Lvl7 = "Keep going, we are close to our target.";
    public const string Msn3_Lvl8 = "Our delta team is moving in. Kill the enemy soldiers to clear their path.";
    public const string Msn3_Lvl9 = "Nice work. Our team is in, all you have to do now is to keep the enemy thugs at bay.";
    public const string Msn3_Lvl10 = "Good work soldier. Our delta team has completed their mission. You are free to come home but don't forget to cleanup the remaining thugs.";
}
/// <summary>
/// Layer names. The first five are Unity's built-in layers, and the string "Ignore Raycast"
/// contains a space that the field name lacks. The rest must be defined in the project's layer
/// settings, because LayerMask.NameToLayer returns -1 for a name that is not defined.
/// </summary>
public class Layers
{
    public const string Default = "Default";
    public const string TransparentFX = "TransparentFX";
    public const string IgnoreRaycast = "Ignore Raycast";
    public const string Water = "Water";
    public const string UI = "UI";

    public const string Gun = "Gun";
    public const string Player = "Player";
    public const string Enemy = "Enemy";
    public const string EnemyBody = "EnemyBody";
    public const string EnemyEyeSight = "EnemyEyeSight";
    public const string PlayerBullet = "PlayerBullet";
    public const string EnemyBullet = "EnemyBullet";
    public const string PlayerRagdoll = "PlayerRagdoll";
    public const string EnemyRagdoll = "EnemyRagdoll";
    public const string RagdollBodyParts = "RagdollBodyParts";

    public const string Ground = "Ground";
    public const string Environment = "Environment";
    public const string Boundry = "Boundry";
}
/// <summary>
/// Tag names. MainCamera, Player and GameController are Unity's built-in tags, and Camera.main
/// finds its camera by the MainCamera tag. The others must be defined in the project before objects
/// can carry them.
/// </summary>
public class Tags
{
    public const string GameController = "GameController";
    public const string MainCamera = "MainCamera";
    public const string Player = "Player";
    public const string Enemy = "Enemy";
    public const string GameBgMusic = "GameBgMusic";
    public const string Ground = "Ground";
    public const string FpsCamera = "FpsCamera";
    public const string RtsCamera = "RtsCamera";
    public const string IntroCamera = "IntroCamera";
    public const string PlayerDeadCamera = "PlayerDeadCamera";
    public const string BulletPlayer = "BulletPlayer";
    public const string BulletEnemy = "BulletEnemy";
    public const string BulletActionCamera = "BulletActionCamera";
    public const string CoverPoint = "CoverPoint";
    public const string TxtMoneyInBank = "TxtMoneyInBank";
}
