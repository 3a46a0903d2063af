/* Stand-in of the native WaterdeepLib (not the original library): the online client, and in the same library a plain
 * game server kept in memory. No network traffic: every call is answered here, and the events the client would get
 * from the server are queued for NetworkUpdate.
 * - Accounts: a log-in with a non-empty e-mail and password is accepted; a new e-mail makes an account (user name from
 *   the create-account call, else the e-mail's part before '@'; rating 1500) that starts with a few sample games.
 * - Stand-in users (Alda, Bram, Cora, Dain, Edda) own or share those games, can be added as friends by name, have a
 *   fixed online status, and are played by the rules model's AI.
 * - Games: waiting for players (join, accept an invitation, withdraw, delete, launch), in play (the rules model, one
 *   blob per game, kept here between visits; NetworkResumeGame makes it the current game), completed (ratings: 10
 *   points for each player ranked below, minus 10 for each ranked above; forfeited players rank last).
 * - Matchmaking: PENDING at once; FAILED when fewer stand-in users than needed are within the rating range;
 *   TOO_MANY_OPEN with 6 unfinished games; else SUCCESS after 60 NetworkUpdate calls, the game seated with stand-ins.
 * - Inside the current online game its players are known by their player index: an id 1..6 given to the status,
 *   profile and friend calls names that seat, and the friend list and result data name seated players that way. */
#include <string.h>
#include "Network.h"

static const struct { const char *name; uint16_t avatar; uint32_t rating; int32_t status; } k_StandIns[STANDIN_USERS] = {
	{ "Alda", 2, 1200, WD_STATUS_ONLINE }, { "Bram", 3, 1350, WD_STATUS_ONLINE }, { "Cora", 4, 1550, WD_STATUS_AWAY },
	{ "Dain", 5, 1700, WD_STATUS_OFFLINE }, { "Edda", 6, 1850, WD_STATUS_ONLINE }
};
/* A new account's games, one letter a seat: A-E a stand-in user (a-e forfeited), M the account, I the account
 * invited, '.' an open seat; the first seat owns the game. */
static const struct { int8_t state; uint16_t type; const char *seats; } k_Samples[] = {
	{ NG_PLAYING, 0, "AM" }, { NG_PLAYING, 0, "bM" }, { NG_WAITING, 0, "MC" }, { NG_WAITING, 0, "DI" },
	{ NG_WAITING, 0, "EM." }, { NG_WAITING, 0, "A." }, { NG_WAITING, WD_GAMETYPE_UNDERMOUNTAIN, "B.." },
	{ NG_COMPLETED, 0, "CM" }
};

NetUser g_NetUsers[MAX_USERS];
int g_NetUserN;
NetGame g_NetGames[MAX_NET_GAMES];
uint32_t g_NetNextGameID;
NetUser *g_NetMe;
int g_NetConnected;
WDPlayerParameters g_NetParams;
static WDNetworkEvent s_Events[MAX_NET_EVENTS];
static int s_EventN;
static char s_Email[64], s_Password[64], s_NewName[WD_NAME_LEN];

void net_copy_text(char *dst, const char *src, int size)
{
	size_t n = src != 0 ? strnlen(src, (size_t)size - 1) : 0;
	if (n > 0) {
		memcpy(dst, src, n);
	}
	dst[n] = 0;
}

void net_push(int type, int data)
{
	if (s_EventN < MAX_NET_EVENTS) {
		s_Events[s_EventN].event_type = type;
		s_Events[s_EventN].event_data = data;
		s_EventN++;
	}
}

/* ---- Users ---- */
NetUser *net_find_user(uint32_t id)
{
	for (int i = 0; i < g_NetUserN; ++i) {
		if (id != 0 && g_NetUsers[i].id == id) {
			return &g_NetUsers[i];
		}
	}
	return 0;
}

static NetUser *user_by(const char *name, const char *email)
{
	for (int i = 0; i < g_NetUserN; ++i) {
		if ((name != 0 && strcmp(g_NetUsers[i].name, name) == 0) || (email != 0 && strcmp(g_NetUsers[i].email, email) == 0)) {
			return &g_NetUsers[i];
		}
	}
	return 0;
}

static NetUser *add_user(uint32_t id, const char *name, uint16_t avatar, uint32_t rating, int32_t status)
{
	if (g_NetUserN >= MAX_USERS) {
		return 0;
	}
	NetUser *u = &g_NetUsers[g_NetUserN++];
	memset(u, 0, sizeof *u);
	u->id = id;
	net_copy_text(u->name, name, WD_NAME_LEN);
	u->avatar = avatar;
	u->rating = rating;
	u->status = status;
	return u;
}

/* ---- Games ---- */
NetGame *net_find_game(uint32_t id)
{
	for (int i = 0; i < MAX_NET_GAMES; ++i) {
		if (id != 0 && g_NetGames[i].state != NG_FREE && g_NetGames[i].id == id) {
			return &g_NetGames[i];
		}
	}
	return 0;
}

NetGame *net_new_game(int state, int seatN, uint16_t gameType, uint32_t timer)
{
	for (int i = 0; i < MAX_NET_GAMES; ++i) {
		NetGame *r = &g_NetGames[i];
		if (r->state == NG_FREE) {
			memset(r, 0, sizeof *r);
			r->id = g_NetNextGameID++;
			r->state = (int8_t)state;
			r->seat_n = (int8_t)seatN;
			r->game_type = gameType;
			r->timer = timer;
			return r;
		}
	}
	return 0;
}

int net_seat_of(const NetGame *r, uint32_t user)
{
	for (int s = 0; s < r->seat_n; ++s) {
		if (user != 0 && r->seats[s].user == user) {
			return s;
		}
	}
	return -1;
}

/* A faction another seat holds is replaced by the first free one. */
void net_set_seat(NetGame *r, int s, uint32_t user, int state, int faction)
{
	int taken = 0;
	for (int t = 0; t < r->seat_n; ++t) {
		taken |= (t != s && r->seats[t].user != 0) ? 1 << r->seats[t].faction : 0;
	}
	faction = faction < 0 || faction >= WD_MAX_PLAYERS ? 0 : faction;
	for (int k = 0; k < WD_MAX_PLAYERS && (taken & (1 << faction)) != 0; ++k) {
		faction = (faction + 1) % WD_MAX_PLAYERS;
	}
	r->seats[s].user = user;
	r->seats[s].state = (int8_t)(user != 0 ? state : WD_NET_SEAT_OPEN);
	r->seats[s].faction = (int8_t)faction;
}

/* The online game being played, if any. */
NetGame *net_current(void)
{
	return (g_Game.num_players > 0 && g_Game.online) ? net_find_game(g_Game.game_id) : 0;
}

/* Inside the current online game, 1..6 name its seats. */
uint32_t net_resolve(uint32_t id)
{
	NetGame *r = net_current();
	return (r != 0 && id >= 1 && id <= (uint32_t)r->seat_n) ? r->seats[id - 1].user : id;
}

static void add_chat(NetGame *r, const NetUser *u, const char *text, int length)
{
	if (r == 0 || u == 0 || r->chat_n >= MAX_CHAT) {
		return;
	}
	WDChatChannelMessageEntry *e = &r->chat[r->chat_n++];
	time_t now = time(0);
	memset(e, 0, sizeof *e);
	e->chatUserID = u->id;
	net_copy_text(e->chatUserDisplayName, u->name, WD_NAME_LEN);
	strftime(e->chatTimestamp, sizeof e->chatTimestamp, "%Y-%m-%d %H:%M", localtime(&now));
	memcpy(e->chatMessage, text, (size_t)(length < (int)sizeof e->chatMessage - 1 ? length : (int)sizeof e->chatMessage - 1));
}

/* ---- Connection and accounts ---- */
static void seed_games(NetUser *me)
{
	for (int i = 0; i < (int)(sizeof k_Samples / sizeof k_Samples[0]); ++i) {
		const char *seats = k_Samples[i].seats;
		NetGame *r = net_new_game(k_Samples[i].state, (int)strlen(seats), k_Samples[i].type, DEFAULT_TIMER);
		if (r == 0) {
			return;
		}
		for (int s = 0; seats[s] != 0; ++s) {
			char c = seats[s];
			uint32_t user = c == 'M' || c == 'I' ? me->id : c == '.' ? 0 : 1001 + (uint32_t)((c | 0x20) - 'a');
			int state = c == 'I' ? WD_NET_SEAT_INVITED : (c >= 'a' && c <= 'e') ? WD_NET_SEAT_FORFEIT : WD_NET_SEAT_JOINED;
			net_set_seat(r, s, user, state, s);
		}
		if (i == 0) {
			const char *hello = "Good luck!";
			add_chat(r, net_find_user(r->seats[0].user), hello, (int)strlen(hello));
		}
		if (r->state == NG_COMPLETED) {
			net_start_model(r);
			net_play_out(&r->game);
			net_complete(r);
		}
	}
	if (g_Game.num_players == 0) {
		ev_clear();
	}
}

static void reset(void)
{
	memset(g_NetUsers, 0, sizeof g_NetUsers);
	memset(g_NetGames, 0, sizeof g_NetGames);
	g_NetUserN = 0;
	g_NetNextGameID = 5001;
	s_EventN = 0;
	s_Email[0] = s_Password[0] = s_NewName[0] = 0;
	g_NetConnected = 0;
	g_NetMe = 0;
	for (int i = 0; i < STANDIN_USERS; ++i) {
		add_user(1001 + (uint32_t)i, k_StandIns[i].name, k_StandIns[i].avatar, k_StandIns[i].rating, k_StandIns[i].status);
	}
}

void NetworkCreate(void) { reset(); }
void NetworkDestroy(void) { reset(); }

void NetworkSetLoginPassword(const char *email, const char *password)
{
	net_copy_text(s_Email, email, sizeof s_Email);
	net_copy_text(s_Password, password, sizeof s_Password);
	s_NewName[0] = 0;
}

void NetworkSetCreateAccount(const char *email, const char *password, const char *username)
{
	NetworkSetLoginPassword(email, password);
	net_copy_text(s_NewName, username, WD_NAME_LEN);
}

void NetworkConnect(void)
{
	net_push(WD_NET_EVENT_CONNECTED_TO_SERVER, 0);
	if (s_Email[0] == 0 || s_Password[0] == 0) {
		g_NetConnected = 0;
		net_push(WD_NET_EVENT_LOGIN_FAILED, 0);
		return;
	}
	NetUser *u = user_by(0, s_Email);
	if (u == 0) {
		char name[WD_NAME_LEN];
		net_copy_text(name, s_NewName[0] != 0 ? s_NewName : s_Email, WD_NAME_LEN);
		if (s_NewName[0] == 0 && strchr(name, '@') != 0) {
			*strchr(name, '@') = 0;
		}
		u = add_user(2001 + (uint32_t)g_NetUserN, name, 1, START_RATING, WD_STATUS_ONLINE);
		if (u == 0) {
			net_push(WD_NET_EVENT_LOGIN_FAILED, 0);
			return;
		}
		net_copy_text(u->email, s_Email, sizeof u->email);
		seed_games(u);
	}
	g_NetMe = u;
	g_NetConnected = 1;
	net_push(WD_NET_EVENT_LOGIN_SUCCEEDED, (int)u->id);
}

void NetworkLogin(const char *email, const char *password)
{
	NetworkSetLoginPassword(email, password);
	NetworkConnect();
}

void NetworkCreateAccount(const char *email, const char *password, const char *username)
{
	NetworkSetCreateAccount(email, password, username);
	NetworkConnect();
}

void NetworkConnectNewsletter(const char *email, uint32_t flags) { (void)email; (void)flags; }
void NetworkSetNewsletter(const char *email, uint32_t flags) { (void)email; (void)flags; }

void NetworkDisconnect(void)
{
	if (g_NetConnected) {
		g_NetConnected = 0;
		net_push(WD_NET_EVENT_DISCONNECTED, 0);
	}
}

int NetworkIsConnectedToServer(void) { return g_NetConnected; }
int NetworkIsCreatingAccount(void) { return 0; }

/* The queued events; a matchmaking request that has waited long enough is seated with stand-in users. */
int NetworkUpdate(WDNetworkEvent *events, int maxEvents)
{
	for (int i = 0; i < MAX_NET_GAMES; ++i) {
		NetGame *r = &g_NetGames[i];
		if (r->state != NG_REQUEST || ++r->waited < MATCH_UPDATES) {
			continue;
		}
		uint32_t rating = net_find_user(r->seats[0].user)->rating;
		for (int k = 0, s = 1; k < STANDIN_USERS && s < r->seat_n; ++k) {
			const NetUser *u = &g_NetUsers[k];
			if (r->rating_range == 0 || (u->rating + r->rating_range >= rating && u->rating <= rating + r->rating_range)) {
				net_set_seat(r, s, u->id, WD_NET_SEAT_JOINED, s);
				s++;
			}
		}
		r->state = NG_PLAYING;
		if (g_NetConnected && r->seats[0].user == g_NetMe->id) {
			net_push(WD_NET_EVENT_MATCHMAKING_REPLY, WD_MATCHMAKING_SUCCESS);
		}
	}
	int n = 0;
	if (events != 0) {
		n = s_EventN < maxEvents ? s_EventN : maxEvents;
		memcpy(events, s_Events, sizeof(WDNetworkEvent) * (size_t)(n > 0 ? n : 0));
		memmove(s_Events, s_Events + n, sizeof(WDNetworkEvent) * (size_t)(s_EventN - n));
		s_EventN -= n;
	}
	return n;
}

/* ---- The player's own and other players' profiles, status and friends ---- */
uint32_t NetworkGetLocalID(void) { return g_NetMe != 0 ? g_NetMe->id : 0; }
uint32_t NetworkGetLocalAvatar(void) { return g_NetMe != 0 ? g_NetMe->avatar : 0; }
uint32_t NetworkGetLocalRating(void) { return g_NetMe != 0 ? g_NetMe->rating : 0; }
const char *NetworkGetLocalName(void) { return g_NetMe != 0 ? g_NetMe->name : ""; }
void NetworkSendLocalAvatarIndex(uint32_t avatarIndex) { if (g_NetMe != 0) g_NetMe->avatar = (uint16_t)avatarIndex; }

void NetworkSendPlayerParameters(void *params, uint32_t size)
{
	memset(&g_NetParams, 0, sizeof g_NetParams);
	if (params != 0) {
		memcpy(&g_NetParams, params, size < sizeof g_NetParams ? size : sizeof g_NetParams);
	}
}

static void fill_profile(const NetUser *u, uint32_t shownID, WDPlayerProfile *p)
{
	memset(p, 0, sizeof *p);
	if (u != 0) {
		p->userID = shownID;
		net_copy_text(p->displayName, u->name, WD_NAME_LEN);
		p->userAvatar = u->avatar;
		p->userGameStats.userRating = u->rating;
	}
}

void NetworkLocalPlayerProfile(void *profile)
{
	if (profile != 0) {
		fill_profile(g_NetMe, g_NetMe != 0 ? g_NetMe->id : 0, (WDPlayerProfile *)profile);
	}
}

void NetworkRemotePlayerProfile(int userID, void *profile)
{
	if (profile != 0) {
		fill_profile(net_find_user(net_resolve((uint32_t)userID)), (uint32_t)userID, (WDPlayerProfile *)profile);
	}
}

void NetworkRequestPlayerProfile(uint32_t userID)
{
	if (g_NetConnected) {
		net_push(WD_NET_EVENT_UPDATED_PLAYER_PROFILE, (int)userID);
	}
}

int NetworkGetUserOnlineStatus(uint32_t userId)
{
	const NetUser *u = net_find_user(net_resolve(userId));
	if (u == 0) {
		return WD_STATUS_UNKNOWN;
	}
	if (u->email[0] != 0) {
		return (u == g_NetMe && g_NetConnected) ? WD_STATUS_ONLINE : WD_STATUS_OFFLINE;
	}
	return u->status;
}

void NetworkRequestUsersOnlineStatus(void *users, int numUsers)
{
	for (int i = 0; users != 0 && g_NetConnected && i < numUsers; ++i) {
		net_push(WD_NET_EVENT_UPDATED_ONLINE_STATUS, (int)((const uint32_t *)users)[i]);
	}
}

int NetworkGetFriendsList(void *friends, int maxFriends)
{
	NetGame *r = net_current();
	int n = 0;
	for (int i = 0; g_NetMe != 0 && friends != 0 && i < g_NetMe->friend_n && n < maxFriends; ++i) {
		const NetUser *u = net_find_user(g_NetMe->friends[i]);
		WDFriendInfo *f = &((WDFriendInfo *)friends)[n++];
		int seat = r != 0 ? net_seat_of(r, u->id) : -1;
		memset(f, 0, sizeof *f);
		f->userID = seat >= 0 ? (uint32_t)(seat + 1) : u->id;
		f->userAvatar = u->avatar;
		f->userRating = u->rating;
		net_copy_text(f->displayName, u->name, WD_NAME_LEN);
	}
	return n;
}

static int add_friend(const NetUser *u)
{
	if (g_NetMe == 0 || u == 0 || u == g_NetMe || g_NetMe->friend_n >= MAX_FRIENDS) {
		return 0;
	}
	for (int i = 0; i < g_NetMe->friend_n; ++i) {
		if (g_NetMe->friends[i] == u->id) {
			return 1;
		}
	}
	g_NetMe->friends[g_NetMe->friend_n++] = u->id;
	return 1;
}

int NetworkAddFriendFromUserId(uint32_t friendID) { return add_friend(net_find_user(net_resolve(friendID))); }
int NetworkAddFriendFromUsername(const char *userName) { return add_friend(user_by(userName, 0)); }
void NetworkAddFriendFromEmail(const char *email) { add_friend(email != 0 && email[0] != 0 ? user_by(0, email) : 0); }

int NetworkRemoveFriendWithUserId(uint32_t exFriendID)
{
	uint32_t id = net_resolve(exFriendID);
	for (int i = 0; g_NetMe != 0 && i < g_NetMe->friend_n; ++i) {
		if (g_NetMe->friends[i] == id) {
			g_NetMe->friends[i] = g_NetMe->friends[--g_NetMe->friend_n];
			return 1;
		}
	}
	return 0;
}

int NetworkGetGameFriends(void *friends, int maxFriends) { (void)friends; (void)maxFriends; return 0; }
int NetworkGetNumGameFriends(void) { return 0; }

/* ---- Chat: one channel per game, its id the game's ---- */
uint32_t NetworkGetChatChannelMessageCount(uint32_t channelID)
{
	NetGame *r = net_find_game(channelID);
	return r != 0 ? r->chat_n : 0;
}

uint32_t NetworkGetChatChannelMessageList(uint32_t channelID, uint32_t first, uint32_t maxCount, void *data, int maxDataSize)
{
	NetGame *r = net_find_game(channelID);
	uint32_t n = 0;
	while (r != 0 && data != 0 && first + n < r->chat_n && n < maxCount && (int)((n + 1) * sizeof r->chat[0]) <= maxDataSize) {
		((WDChatChannelMessageEntry *)data)[n] = r->chat[first + n];
		n++;
	}
	return n;
}

void NetworkSubmitChatMessage(uint32_t channelID, uint32_t length, const uint8_t *message)
{
	if (g_NetConnected && message != 0) {
		add_chat(net_find_game(channelID), g_NetMe, (const char *)message, (int)length);
	}
}

void NetworkSubmitChatPosition(uint32_t channelID, uint32_t position)
{
	NetGame *r = net_find_game(channelID);
	if (r != 0) {
		r->chat_pos = position;
	}
}

uint32_t NetworkGetChatPosition(uint32_t channelID)
{
	NetGame *r = net_find_game(channelID);
	return r != 0 ? r->chat_pos : 0;
}

uint32_t NetworkGetLastChatMessageIndex(uint32_t channelID) { return NetworkGetChatChannelMessageCount(channelID); }

