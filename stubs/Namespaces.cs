// Stand-ins for the tweening and image-effects assets: the scripts only import their namespaces.
namespace DG.Tweening
{
}

namespace UnityStandardAssets.ImageEffects
{
}
