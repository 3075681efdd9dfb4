/*
 * Wraps a titled list of orders: the list is filled from the orders given and the title is set
 * once.
 */
using System.Collections.Generic;
using Mivolin.App;

namespace CustomerApp.Models
{
    public class OrderHistoryGroup : List<Order>
    {
        public string Title { get; private set; }

        public OrderHistoryGroup(string title, List<Order> orders) : base(orders)
        {
            Title = title;
        }
    }
}
