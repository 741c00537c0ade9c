/*
 * Names three advertisement kinds, numbered explicitly one through three.
 */
namespace Api.Models;
public enum AdvertiseKind
{
    PosClientScreen = 1,
    MealsLargeSlider= 2,
    MealsSmallSlider= 3,
}
