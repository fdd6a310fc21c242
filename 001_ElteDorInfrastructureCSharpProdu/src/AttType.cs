/*
 * Internal enum of two kinds: time is pinned to zero, date follows as one.
 */
namespace ElteDor.Infrastructure.CSharpProductFeatures
{
    enum AttType
    {
        time =0,
        date
    }
}
