/*
 * Order states run from Pending at 0 up to Closed at 6, and Canceled alone is negative.
 */
namespace Api.Models;

public enum OrderStatus
{
    Canceled = -1,
    Pending = 0,
    Confirmed = 1,
    Accepted = 2,
    Submitted = 3,
    OutForDelivery = 4,
    Delivered = 5,
    Closed = 6,    
}
