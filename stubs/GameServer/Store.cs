// stand-in for the game's server
using System.Linq;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>Store purchases: the client reports what billing answered paid, and the server credits it.</summary>
    public partial class Server
    {
        void InitStore()
        {
            On<PURCHASE_PRODUCT_REQ>(PURCHASE_PRODUCT_REQ.Key, Link.Lobby, Purchase);
        }

        /// <summary>
        /// A pack of either store list adds its chips and gems (the new balance goes out before the
        /// answer, as the client counts up to it); a tournament's paid entry (pro_tm_&lt;tm_code&gt;)
        /// adds nothing. Any other code is refused.
        /// </summary>
        void Purchase(Session s, User user, PURCHASE_PRODUCT_REQ req)
        {
            PRODUCT_INFO product = Products(false).Concat(Products(true)).FirstOrDefault(p => p.product_code == req.product_code);
            if (product == null && !_tournaments.Exists(t => "pro_tm_" + t.tm_code == req.product_code))
            {
                s.Send(new PURCHASE_PRODUCT_RES { err = Refused });
                return;
            }
            if (product != null)
            {
                user.Chip += product.chip;
                user.Gem += (ulong)product.gem;
                s.Send(new UPDATE_USER_INFO_NOTI { err = 0, user_info = user.Info() });
            }
            s.Send(new PURCHASE_PRODUCT_RES { err = 0 });
        }
    }
}
