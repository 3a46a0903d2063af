/* Stand-in of the native WaterdeepLib (not the original library): the online API with plain offline answers.
 * Not connected, no games, friends, chat or matchmaking; unknown online status; forfeiting does nothing and
 * succeeds. Nothing here writes into the caller's buffers. */
#include <stdint.h>
#include "WaterdeepLib.h"

static const char s_LocalName[WD_NAME_LEN] = "";

void NetworkCreate(void) {}
void NetworkLogin(const char *email, const char *password) { (void)email; (void)password; }
void NetworkCreateAccount(const char *email, const char *password, const char *username) { (void)email; (void)password; (void)username; }
void NetworkConnectNewsletter(const char *email, uint32_t flags) { (void)email; (void)flags; }
void NetworkSetLoginPassword(const char *email, const char *password) { (void)email; (void)password; }
void NetworkSetCreateAccount(const char *email, const char *password, const char *username) { (void)email; (void)password; (void)username; }
void NetworkSetNewsletter(const char *email, uint32_t flags) { (void)email; (void)flags; }
void NetworkConnect(void) {}
int NetworkUpdate(WDNetworkEvent *events, int maxEvents) { (void)events; (void)maxEvents; return 0; }
void NetworkDisconnect(void) {}
void NetworkDestroy(void) {}

void NetworkResumeGame(int gameIndex) { (void)gameIndex; }
void NetworkGameFinished(void) {}
int NetworkGetCurrentGameFinished(void) { return 0; }

int NetworkGetActiveGames(void *games, int maxGames) { (void)games; (void)maxGames; return 0; }
int NetworkGetActiveGameWithID(void *games, int maxGames, uint32_t gameID) { (void)games; (void)maxGames; (void)gameID; return 0; }
int NetworkGetCompletedGames(void *games, int maxGames) { (void)games; (void)maxGames; return 0; }
int NetworkGetGamePlayerTimers(uint32_t gameID, void *timers) { (void)gameID; (void)timers; return 0; }
int NetworkGetGameResultData(uint32_t gameID, void *data, int maxDataSize) { (void)gameID; (void)data; (void)maxDataSize; return 0; }

void NetworkRefreshAvailableGames(void) {}
int NetworkGetAvailableGames(void *games, int maxGames) { (void)games; (void)maxGames; return 0; }
void NetworkJoinGame(int gameIndex) { (void)gameIndex; }
int NetworkCreateGame(uint32_t maxPlayerCount, void *invitationIds, uint32_t startPlayerTime, void *params, int paramSize)
{
	(void)maxPlayerCount; (void)invitationIds; (void)startPlayerTime; (void)params; (void)paramSize;
	return 0;
}

void NetworkSetNotifyDeviceId(void *id, int idLen) { (void)id; (void)idLen; }
void NetworkSendLocalAvatarIndex(uint32_t avatarIndex) { (void)avatarIndex; }

int NetworkGetFriendsList(void *friends, int maxFriends) { (void)friends; (void)maxFriends; return 0; }
int NetworkAddFriendFromUserId(uint32_t friendID) { (void)friendID; return 0; }
int NetworkAddFriendFromUsername(const char *userName) { (void)userName; return 0; }
int NetworkRemoveFriendWithUserId(uint32_t exFriendID) { (void)exFriendID; return 0; }
void NetworkAddFriendFromEmail(const char *email) { (void)email; }

int NetworkGetUserOnlineStatus(uint32_t userId) { (void)userId; return WD_STATUS_UNKNOWN; }
void NetworkRequestUsersOnlineStatus(void *users, int numUsers) { (void)users; (void)numUsers; }

uint32_t NetworkGetLocalID(void) { return 0; }
uint32_t NetworkGetLocalAvatar(void) { return 0; }
uint32_t NetworkGetLocalRating(void) { return 0; }
const char *NetworkGetLocalName(void) { return s_LocalName; }
void NetworkRemotePlayerProfile(int userID, void *profile) { (void)userID; (void)profile; }
void NetworkLocalPlayerProfile(void *profile) { (void)profile; }
void NetworkRequestPlayerProfile(uint32_t userID) { (void)userID; }

int NetworkGetGameFriends(void *friends, int maxFriends) { (void)friends; (void)maxFriends; return 0; }
int NetworkGetNumGameFriends(void) { return 0; }

int NetworkGetMatchmakingGames(void *games, int maxGames) { (void)games; (void)maxGames; return 0; }
int NetworkDeleteMatchmakingGame(uint32_t requestID) { (void)requestID; return 0; }
int NetworkRequestMatchmaking(uint32_t numPlayers, uint32_t startPlayerTimer, uint32_t maxRatingRange, uint32_t maxWaitTime, void *params, uint32_t paramSize)
{
	(void)numPlayers; (void)startPlayerTimer; (void)maxRatingRange; (void)maxWaitTime; (void)params; (void)paramSize;
	return 0;
}

int NetworkForfeitGame(uint32_t gameID, int lastPlayer) { (void)gameID; (void)lastPlayer; return 1; }

void NetworkSetMonitorGame(uint32_t gameID) { (void)gameID; }
void NetworkClearMonitorGame(void) {}
void NetworkRequestGameMonitor(uint32_t gameID) { (void)gameID; }

int NetworkDeleteGame(uint32_t gameID) { (void)gameID; return 0; }
int NetworkWithdrawFromGame(uint32_t gameID) { (void)gameID; return 0; }
int NetworkLaunchGame(uint32_t gameID) { (void)gameID; return 0; }
int NetworkAcceptGameInvite(uint32_t gameID) { (void)gameID; return 0; }

uint32_t NetworkGetChatChannelMessageCount(uint32_t channelID) { (void)channelID; return 0; }
uint32_t NetworkGetChatChannelMessageList(uint32_t channelID, uint32_t first, uint32_t maxCount, void *data, int maxDataSize)
{
	(void)channelID; (void)first; (void)maxCount; (void)data; (void)maxDataSize;
	return 0;
}
void NetworkSubmitChatMessage(uint32_t channelID, uint32_t length, const uint8_t *message) { (void)channelID; (void)length; (void)message; }
void NetworkSubmitChatPosition(uint32_t channelID, uint32_t position) { (void)channelID; (void)position; }
uint32_t NetworkGetChatPosition(uint32_t channelID) { (void)channelID; return 0; }
uint32_t NetworkGetLastChatMessageIndex(uint32_t channelID) { (void)channelID; return 0; }

int NetworkGetGameWaitingCount(void) { return 0; }
uint32_t NetworkGetNextActiveGameID(uint32_t scenarioFlags, uint32_t cardFlags) { (void)scenarioFlags; (void)cardFlags; return 0; }
void NetworkRematchGame(uint32_t gameID) { (void)gameID; }
void NetworkSendPlayerParameters(void *params, uint32_t size) { (void)params; (void)size; }

int NetworkIsConnectedToServer(void) { return 0; }
int NetworkIsCreatingAccount(void) { return 0; }
int NetworkIsRetreiveAvailableGameList(void) { return 0; }

int NetworkGetNotificationSetting(void *params, int index) { (void)params; (void)index; return 0; }
int NetworkSetNotificationSetting(int index, int enabled) { (void)index; (void)enabled; return 0; }
