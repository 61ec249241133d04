// stand-in for the game's server
using System.Collections.Generic;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>Friends and gifts: the lists the client loads after sign-in.</summary>
    public partial class Server
    {
        void InitFriends()
        {
            On<GET_FRIEND_LIST_REQ>(GET_FRIEND_LIST_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new GET_FRIEND_LIST_RES { err = 0, friends = new List<FRIEND_INFO>(user.Friends) }));
            On<GET_GIFT_LIST_REQ>(GET_GIFT_LIST_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new GET_GIFT_LIST_RES { err = 0, gifts = new List<GIFT_INFO>(user.Gifts) }));
        }
    }
}
