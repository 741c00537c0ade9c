/*
 * Pending is 0, so a defaulted status reads as Pending, while Canceled is -1.
 */
namespace Api.Models;

public enum OrderProductStatus
{
    Canceled = -1,
    Pending = 0,
    Submitted = 1,
    Modified = 2,
    Closed = 3,
}
