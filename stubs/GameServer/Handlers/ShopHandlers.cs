// Stand-in for the game's server: shop and payment requests. No payment service stands behind it,
// so a charge is never paid.
using System.Collections.Generic;

namespace GameServer
{
    public static class ShopHandlers
    {
        public const string Unpaid = "支付未完成";

        public static void Register(Dictionary<string, Handler> handlers)
        {
            handlers["api/shop/Charge"] = call => throw new Refusal(Unpaid);
        }
    }
}
