// Stand-in for the DOTween plugin: the scripts only write `using DG.Tweening;`, so the namespace
// needs one type and no members. Unity does not run here.

namespace DG.Tweening
{
    internal static class DOTween
    {
    }
}
