/*
 * Runs the base CloudPlatform behaviour unchanged on iOS and adds no overrides.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

using GooglePlayGames.BasicApi.SavedGame;
using UnityStoreReceipt;

public class CloudPlatformIOS : CloudPlatform {

}
