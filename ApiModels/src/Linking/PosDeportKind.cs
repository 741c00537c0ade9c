/*
 * Order is 0, so an unset PosDeportKind reads as Order.
 */
namespace Api.Models.Linking;

public enum PosDeportKind
{
    Order = 0,
    Purchase = 1
}
