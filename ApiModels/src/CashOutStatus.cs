/*
 * Pending is 0, so a defaulted CashOutStatus reads as Pending, while Canceled is -1.
 */
namespace Api.Models;

public enum CashOutStatus
{
    Canceled = -1,
    Pending = 0,
    Confirmed = 1
}
