/*
 * Checks how PositionAndAccountCache turns the client's own resting orders into a best bid and
 * offer per product. It also checks that a cached order is replaced only by an update with a newer
 * transaction time. The class joins the shared collection because the cache is a process-wide
 * singleton, so orders added here stay in it for other tests.
 */
using System.Linq;
using OmmBase.RunningEnv;
using OmmModels.Models;
using OmmModels.Models.Omm;
using Xunit;

namespace OmmBase.Tests
{
    [Collection(StaticCollection.Name)]
    public class PositionAndAccountCacheTests
    {
        /// <summary>
        /// Builds an order for product MYORDER-1 whose clOrdId is the order id prefixed with "cl".
        /// Time defaults to 1, which the late-update steps below compare against.
        /// </summary>
        private static NewSingleOrder Order(string id, OrderSide side, double price, int leavesQty, long time = 1, OrderStatus status = OrderStatus.New) =>
            new NewSingleOrder
            {
                orderId = id, clOrdId = "cl" + id, productId = "MYORDER-1", side = (byte) side, price = price,
                leavesQty = leavesQty, ordStatus = (byte) status, transactionTime = time
            };

        [Fact]
        public void MyOrderGivesBestBidAndOfferWithTheirSizes()
        {
            var cache = PositionAndAccountCache.Instance;
            cache.AddOrUpdateOrderIntoCache(Order("1", OrderSide.Buy, 10.0, 3));
            cache.AddOrUpdateOrderIntoCache(Order("2", OrderSide.Buy, 10.5, 2));
            cache.AddOrUpdateOrderIntoCache(Order("3", OrderSide.Buy, 10.5, 4, status: OrderStatus.PartialFill));
            cache.AddOrUpdateOrderIntoCache(Order("4", OrderSide.Sell, 11.5, 1));
            cache.AddOrUpdateOrderIntoCache(Order("5", OrderSide.Sell, 11.0, 5));
            cache.AddOrUpdateOrderIntoCache(Order("6", OrderSide.Sell, 10.8, 5, status: (OrderStatus) 2));

            // The bids are 10.0x3, 10.5x2 and 10.5x4, so the best bid is 10.5 with size 2+4=6,
            // from orders 2 and 3. The best offer is 11.0x5, so the 10.8 order with status value 2
            // does not count.
            var mine = cache.GetMyOrder("MYORDER-1");
            Assert.Equal((10.5, 6), (mine.MyBidPrice, mine.MyBidSize));
            Assert.Equal(new[] {"2", "3"}, mine.MyBidOrders.OrderBy(c => c));
            Assert.Equal((11.0, 5), (mine.MyOfferPrice, mine.MyOfferSize));

            // a late update older than the cached order is ignored; a newer one replaces it
            cache.AddOrUpdateOrderIntoCache(Order("5", OrderSide.Sell, 11.0, 1, time: 0));
            Assert.Equal(5, cache.GetMyOrder("MYORDER-1").MyOfferSize);
            cache.AddOrUpdateOrderIntoCache(Order("5", OrderSide.Sell, 11.0, 2, time: 2));
            Assert.Equal(2, cache.GetMyOrder("MYORDER-1").MyOfferSize);

            // A product with no orders still yields an object, but with a null bid price.
            Assert.Null(cache.GetMyOrder("NO-ORDERS").MyBidPrice);
        }
    }
}
