/* Stand-in of the native WaterdeepLib (not the original library): the online server's records, shared by Network.c
 * (the client's connection, accounts, profiles, friends and chat) and NetworkGames.c (the games). */
#ifndef WD_NETWORK_H
#define WD_NETWORK_H

#include <time.h>
#include "Model.h"

#pragma GCC visibility push(hidden)

#define MAX_USERS       16
#define MAX_FRIENDS     16
#define MAX_NET_GAMES   24
#define MAX_CHAT        64
#define MAX_NET_EVENTS  64
#define STANDIN_USERS   5
#define MAX_OPEN_GAMES  6
#define MATCH_UPDATES   60
#define START_RATING    1500
#define RATING_STEP     10
#define DEFAULT_TIMER   (60 * 60 * 24)

typedef struct {
	uint32_t id;
	char name[WD_NAME_LEN];
	char email[64];             /* empty for the stand-in users */
	uint16_t avatar;
	uint32_t rating;
	int32_t status;
	uint32_t friends[MAX_FRIENDS];
	int32_t friend_n;
} NetUser;

enum { NG_FREE, NG_REQUEST, NG_WAITING, NG_PLAYING, NG_COMPLETED };
typedef struct { uint32_t user; int8_t state, faction; } NetSeat;
typedef struct {
	uint32_t id;
	int8_t state, seat_n, started;
	uint16_t game_type;
	uint32_t timer, rating_range;
	int32_t waited;             /* a request's NetworkUpdate calls so far */
	NetSeat seats[WD_MAX_PLAYERS];
	int32_t turn_player;        /* whose turn clock runs, since turn_start */
	time_t turn_start;
	WDNetworkGameResultData result;
	uint32_t chat_n, chat_pos;
	WDChatChannelMessageEntry chat[MAX_CHAT];
	WDGame game;
} NetGame;

extern NetUser g_NetUsers[MAX_USERS];
extern int g_NetUserN;
extern NetGame g_NetGames[MAX_NET_GAMES];
extern uint32_t g_NetNextGameID;
extern NetUser *g_NetMe;                /* the logged-in account */
extern int g_NetConnected;
extern WDPlayerParameters g_NetParams;  /* the last NetworkSendPlayerParameters */

/* Network.c */
void net_copy_text(char *dst, const char *src, int size);
void net_push(int type, int data);
NetUser *net_find_user(uint32_t id);
NetGame *net_find_game(uint32_t id);
NetGame *net_new_game(int state, int seatN, uint16_t gameType, uint32_t timer);
int net_seat_of(const NetGame *r, uint32_t user);
void net_set_seat(NetGame *r, int s, uint32_t user, int state, int faction);
NetGame *net_current(void);
uint32_t net_resolve(uint32_t id);
/* NetworkGames.c */
int net_open_games(void);
void net_start_model(NetGame *r);
void net_play_out(WDGame *g);
void net_complete(NetGame *r);

#pragma GCC visibility pop

#endif
